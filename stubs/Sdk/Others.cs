// Stand-ins for the i-mobile, FIVE, GrowthPush and install-check SDKs: services that are not
// rebuilt. The push SDK keeps what it was asked for a caller to read; no other app is installed.
using System.Collections.Generic;
using UnityEngine;

namespace IMobileSdkAdsUnityPlugin
{
	public enum AdAlignPosition
	{
		LEFT,
		CENTER,
		RIGHT,
	}

	public enum AdValignPosition
	{
		TOP,
		MIDDLE,
		BOTTOM,
	}
}

public enum FiveAdFormat
{
	INTERSTITIAL_LANDSCAPE,
	INTERSTITIAL_PORTRAIT,
}

public static class GrowthPush
{
	public enum Environment
	{
		Unknown,
		Development,
		Production,
	}

	public static int ApplicationId { get; private set; }

	public static List<string> TrackedEvents { get; } = new List<string>();

	public static bool DeviceTagsSet { get; private set; }

	public static bool BadgeCleared { get; private set; }

	public static void Initialize(int applicationId, string secret, Environment environment, bool debug, string senderId)
	{
		ApplicationId = applicationId;
	}

	public static void TrackEvent(string name) { TrackedEvents.Add(name); }

	public static void SetDeviceTags() { DeviceTagsSet = true; }

	public static void ClearBadge() { BadgeCleared = true; }
}

public class InstallCheckPlugin : MonoBehaviour
{
	/// <summary>No other app is installed here.</summary>
	public bool isInstalled(string packageName) { return false; }
}
