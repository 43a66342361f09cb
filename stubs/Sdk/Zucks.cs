// Stand-in for the Zucks ad SDK: an ad service, not rebuilt. Banners and interstitials keep what
// they were asked (media ID, place, size, shown or not) for a caller to read.
using UnityEngine;

public enum BannerPosition
{
	TOP,
	BOTTOM,
	CENTER_VERTICAL,
	CENTER_HORIZONTAL,
}

public class ZucksAdNetworkBanner : MonoBehaviour
{
	public string MediaId { get; set; }

	public float Width { get; set; }

	public float Height { get; set; }

	public BannerPosition[] Position { get; set; }

	public bool Shown { get; private set; }

	public void ShowRelative() { Shown = true; }

	public virtual void Hide() { Shown = false; }
}

public class ZucksAdNetworkInterstitial : MonoBehaviour
{
	public string MediaId { get; set; }

	public bool Shown { get; private set; }

	public void ShowInterstitial(string mediaId) { Shown = true; }

	public void HideInterstitial() { Shown = false; }
}
