/*
 * Bundles one serializable settings block per ad network and hands each out through a read-only
 * property. Whenever Unity enables the asset, OnEnable calls Init, which forces the test mode of
 * every nend and i-mobile placement to OFF.
 */
using UnityEngine;
using AdSettings.Nend;
using AdSettings.Imobile;
using AdSettings.WebView;
using AdSettings.Zucks;
using AdSettings.Five;

public class AdSetting : ScriptableObject
{
	[SerializeField] private AdNendSettings nend;
	[SerializeField] private AdImobileSettings imobile;
	[SerializeField] private AdWebViewSettings webview;
	[SerializeField] private AdZucksSettings zucks;
	[SerializeField] private AdFiveSettings five;
	public AdNendSettings GetNendInfo { get { return nend; } }
	public AdImobileSettings GetImobileInfo { get { return imobile; } }
	public AdWebViewSettings GetWebViewInfo { get { return webview; } }
	public AdZucksSettings GetZucksInfo { get { return zucks; } }
	public AdFiveSettings GetFiveInfo { get { return five; } }

	private void OnEnable()
	{
		Init();
	}

	/// <summary>
	/// Only the nend and imobile blocks are reset; webview, zucks and five keep their serialized
	/// values, and both reset blocks must be non-null.
	/// </summary>
	private void Init()
	{
		nend.EditorInit();
		imobile.EditorInit();
	}
}
