// Stand-ins for the web-view plug-ins (WebViewObject and UniWebView): services that are not rebuilt.
// Nothing is shown; a web view keeps what it was asked (the page it loads, its margins, whether it
// is visible) for a caller to read.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	/// <summary>The page last asked for.</summary>
	public string Url { get; private set; }

	/// <summary>Whether the view was last asked to show.</summary>
	public bool Visible { get; private set; }

	/// <summary>Margins in pixels: left, top, right, bottom.</summary>
	public int[] Margins { get; private set; } = new int[4];

	public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
	{
	}

	public void SetMargins(int left, int top, int right, int bottom) { Margins = new[] { left, top, right, bottom }; }

	public void SetVisibility(bool v) { Visible = v; }

	public void LoadURLWithData(string url) { Url = url; }
}

public class UniWebView : MonoBehaviour
{
}

public struct UniWebViewEdgeInsets
{
}
