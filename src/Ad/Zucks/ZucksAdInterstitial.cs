using UnityEngine;
using Ad.Zucks;

namespace Ad.Zucks
{
	/// <summary>
	/// zucksのインタースティシャル広告Mono.
	/// </summary>
	public class ZucksAdInterstitial : ZucksAdNetworkInterstitial
	{
		public void Init( AdSettings.Zucks.AdZucksSettings.InterInfo data )
		{
			string id = string.Empty;

			#if UNITY_ANDROID
			id = data.android.メディアID;
			#endif
			this.MediaId = id;
			DebugEx.AdLog( "Zucks------->" + gameObject.name + "/Init/" + MediaId );
		}

		public void Show()
		{
			DebugEx.AdLog( "Zucks------->" + gameObject.name + "/Show" );
			ShowInterstitial( MediaId );
		}

		void OnDestroy()
		{
			HideInterstitial();
		}
	}
}
