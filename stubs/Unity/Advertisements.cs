// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service, not rebuilt. An ad is always
// ready, and showing one reports Finished to the callback on the next frame.
using System;
using UnityEngine.StandIn;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed = 0,
		Skipped = 1,
		Finished = 2,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady() { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Log?.Invoke("Unity Ads: video shown");
			Engine.NextFrame(() => options?.resultCallback?.Invoke(ShowResult.Finished));
		}
	}
}
