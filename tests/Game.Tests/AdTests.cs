/*
 * Checks the ad slots on the title screen. StartTitle stores the ad prefs, makes the scene builder
 * add the ad setup and an ad-frame object, then loads Title and runs one frame. Each test calls
 * AdManager's banner methods and reads WebViewObject visibility and whether the ad frame is
 * active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class AdTests : GameTest
	{
		GameObject adenableobject;

		void StartTitle(string adenable)
		{
			// The prefs are written before the load, so the scene starts with them already in the
			// store.
			PlayerPrefs.SetString("adenable", adenable);
			PlayerPrefs.SetString("bannermode", "webview");
			Engine.SceneBuilder = name =>
			{
				Scene.AppliAd();
				adenableobject = Scene.Add<AdEnableObject>("広告枠").gameObject;
			};
			Engine.LoadScene("Title");
			Engine.Step();
		}

		static WebViewObject WebView(string placement)
		{
			return Object.FindObjectsOfType<WebViewObject>().Single(w => w.name == placement);
		}

		[Fact]
		public void BannerPlacementIsShownAndHiddenThroughTheWebView()
		{
			StartTitle("adon");

			AdManager.Instance.BannerShow("上段バナー");

			Assert.True(WebView("上段バナー").Visible);
			Assert.StartsWith("http://game-server.example/psi/webview/banner/header.php?os=android", WebView("上段バナー").Url);
			Assert.False(WebView("下段バナー").Visible);
			Assert.True(adenableobject.activeSelf);

			AdManager.Instance.BannerHide("上段バナー");

			Assert.False(WebView("上段バナー").Visible);
		}

		[Fact]
		public void NothingIsShownWhenAdsAreOff()
		{
			StartTitle("adoff");

			AdManager.Instance.BannerShow("上段バナー");

			Assert.False(WebView("上段バナー").Visible);
			Assert.False(adenableobject.activeSelf);
		}
	}
}
