// Stand-in for the nend ad SDK: an ad service, not rebuilt. Gravity carries the game's own
// TOP_CENTER value; the interstitial keeps what it was asked for a caller to read.
using System;
using UnityEngine;

namespace NendUnityPlugin.Common
{
	[Flags]
	public enum Gravity
	{
		LEFT = 1,
		TOP = 2,
		RIGHT = 4,
		BOTTOM = 8,
		CENTER_VERTICAL = 16,
		CENTER_HORIZONTAL = 32,
		TOP_CENTER = TOP | CENTER_HORIZONTAL,
	}
}

namespace NendUnityPlugin.AD
{
	public class NendAdInterstitial
	{
		public static readonly NendAdInterstitial Instance = new NendAdInterstitial();

		/// <summary>The spot last shown.</summary>
		public int ShownSpotId { get; private set; }

		public void Show(string spotId) { ShownSpotId = int.Parse(spotId); }
	}
}
