/*
 * Shows a Unity Ads video and reports how it ended. Callers register up to three static callbacks
 * for failure, skip and completion, then call UnityAdsShow. When the SDK reports the outcome,
 * HandleShowResult runs the matching callback if one is set and writes a log line. Callbacks stay
 * registered across shows until they are replaced, so they should be set before showing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

// Ad Initialization.
public class UnityAdsUtility
{
	/// <summary>
	/// コールバック
	/// </summary>
	struct UnityAdsCallback
	{
		/// <summary>
		/// The struct lives in a static field, so the setters change its fields in place rather
		/// than a copy.
		/// </summary>
		public System.Action failed;                  ///< 再生失敗
		public System.Action skipped;                 ///< 途中でスキップ
		public System.Action finished;                ///< 最後まで再生
	}

	/// <summary>
	/// コールバック
	/// </summary>
	private static UnityAdsCallback unityads_callback;

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init()
	{

	}

	/// <summary>
	/// Shows the unity ad.
	/// </summary>
	public static void UnityAdsShow()
	{
		// When no ad is ready nothing is shown and no callback fires, so callers get no failure
		// signal in that case.
		if( Advertisement.IsReady() )
		{
			var options = new ShowOptions{ resultCallback = HandleShowResult };
			Advertisement.Show(null, options);
		}
	}

	/// <summary>
	/// Handles the show result.
	/// </summary>
	/// <param name="result">Result.</param>
	private static void HandleShowResult( ShowResult result )
	{
		if( result == ShowResult.Failed )
		{
			// The callback runs before the log line, so an exception thrown in it skips the log.
			if( unityads_callback.failed != null ){ unityads_callback.failed(); }
			DebugEx.AdLogWarning("再生失敗");
		}
		else if( result == ShowResult.Skipped )
		{
			if( unityads_callback.skipped != null ){ unityads_callback.skipped(); }
			DebugEx.AdLogWarning("途中でスキップした");
		}
		else if( result == ShowResult.Finished )
		{
			if( unityads_callback.finished != null ){ unityads_callback.finished(); }
			DebugEx.AdLog("最後まで再生した");
		}
	}

	/// <summary>
	/// Sets the unity ads event failed.
	/// </summary>
	/// <param name="failed">Failed.</param>
	public static void SetUnityAdsEventFailed( System.Action failed )
	{
		// Passing null clears the failure callback.
		unityads_callback.failed = failed;
	}

	/// <summary>
	/// Sets the unity ads event skipped.
	/// </summary>
	/// <param name="skipped">Skipped.</param>
	public static void SetUnityAdsEventSkipped( System.Action skipped )
	{
		unityads_callback.skipped = skipped;
	}

	/// <summary>
	/// Sets the unity ads event finished.
	/// </summary>
	/// <param name="finished">Finished.</param>
	public static void SetUnityAdsEventFinished( System.Action finished )
	{
		unityads_callback.finished = finished;
	}
}
