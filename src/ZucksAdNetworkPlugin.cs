/*
 * SetMediaId forwards the media identifier to a private helper that only writes a log line, and
 * the identifier is not stored.
 */
using UnityEngine;


public class ZucksAdNetworkPlugin : MonoBehaviour
{
	private static void FluctSDKSetBannerConfiguration( string mediaId )
	{
		DebugEx.AdLog("FluctSDKSetBannerConfiguration()");
	}

	/// <summary>
	/// メディアIDをセットする
	/// </summary>
	/// <param name="mediaId">Media identifier.</param>
	public static void SetMediaId(string mediaId)
	{
		FluctSDKSetBannerConfiguration(mediaId);
	}
}
