/*
 * Drives the game's services outside the stages through the test engine and checks what they show
 * or send: web-view pages and their URLs, screenshot capture and sharing, push setup, the language
 * popup, launch-count requests and downloaded stage data. Most tests build only the objects they
 * need through Load. Server, GrowthPush and ClipBoardHelper keep a record of what the game sends,
 * so a test counts the entries first and looks only at the ones added after that.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>The services beside the stages: promotion and hint pages, screenshot and share, push, language, analytics and data files.</summary>
	public class ServiceTests : GameTest
	{
		/// <summary>
		/// The builder ignores the scene name, so "Stage05" only gives LoadScene something to load.
		/// The single Step lets the new objects run before the test looks at them; the push test
		/// reads GrowthPush straight after Load and depends on this.
		/// </summary>
		static void Load(Action build)
		{
			Engine.SceneBuilder = name => build();
			Engine.LoadScene("Stage05");
			Engine.Step();
		}

		[Fact]
		public void PromotionShowsItsPageAndClosesToTheEscapeBanner()
		{
			// These saved values are set before the title scene loads. RunUntil then waits up to 5
			// seconds for the promotion to report ViewStat as true.
			PlayerPrefs.SetString("getSettingXmlTime", DateTime.Now.ToString());
			PlayerPrefs.SetInt("actadRate", 10);
			PlayerPrefs.SetString("actadPackage", "com.example.escape2");
			Engine.BuildScenes.AddRange(TitleScene.BuildOrder());
			Engine.SceneBuilder = name =>
			{
				TitleScene.Build();
				// The escape banner is hidden as soon as the title is built. The test checks that
				// it stays hidden while the promotion is up and comes back only after
				// OnActPackageClose.
				UnityEngine.Object.FindObjectOfType<AdEscapeBaner>().Hide();
			};
			Engine.LoadScene("Title");
			ActPackage act = null;
			Assert.True(Engine.RunUntil(() => (act = UnityEngine.Object.FindObjectOfType<ActPackage>())?.ViewStat == true, 5f));

			var web = act.GetComponent<WebViewObject>();
			Assert.True(web.Visible);
			Assert.Equal("http://game-server.example/psi/adview.php?os=android&version=100", web.Url);
			Assert.True(act.ViewStat);
			var title = UnityEngine.Object.FindObjectOfType<TitleManager>();
			var escape = (AdEscapeBaner)title.Get("escape");
			Assert.False(escape.gameObject.activeSelf);
			title.OnActPackageClose();
			Assert.False(web.Visible);
			Assert.False(act.ViewStat);
			Assert.True(escape.gameObject.activeSelf);
			// Once the ad switch is saved as adoff, EnableDisplay must return false.
			PlayerPrefs.SetString("adenable", "adoff");
			Assert.False(act.EnableDisplay());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void HintPageIsLoadedForTheStage()
		{
			HintWebView hint = null;
			Load(() =>
			{
				Scene.Add<Camera>("UICamera").gameObject.tag = "UICamera";
				hint = Scene.Add<HintWebView>("HintWebView");
			});

			// Init's argument becomes the stage field of the URL: 5 gives stage=5. The two checks
			// below split the URL into the server base and the query.
			hint.Init(5);

			string url = hint.GetComponent<WebViewObject>().Url;
			Assert.StartsWith(ServerExamination.BaseURL, url);
			Assert.EndsWith("/hint.php?os=android&stage=5&adenable=adon&answer=on", url);
		}

		[Fact]
		public void ScreenshotIsShownAndSharedWithTheServersText()
		{
			Share share = null;
			UIInfo.ShareInfo info = null;
			GameObject shot = null, sharepanel = null, coll = null;
			Load(() =>
			{
				var fade = Scene.Object("FadeManager");
				Scene.Object("Boy", fade);
				fade.AddComponent<FadeManager>().Set("ngui", Scene.Add<UI2DSprite>("Fade", fade)).Set("nowloading_label", Scene.Add<UILabel>("NowLoading", fade));
				shot = Scene.Object("ScreenShot");
				sharepanel = Scene.Object("SharePanel");
				coll = Scene.Object("UIColl");
				share = Scene.Add<Share>("Share").Set("uicoll", coll).Set("shareobj", new Share.ShareObj().Set("shareobj", sharepanel))
					.Set("screenshot", new Share.ScreenShotObj().Set("obj", shot).Set("screenshot", Scene.Add<UI2DSprite>("Shot", shot)));
				info = Scene.Add<UIInfo.ShareInfo>("ShareInfo", sharepanel).Set("obj", sharepanel).Set("screenshot", Scene.Add<UITexture>("Texture", sharepanel))
					.Set("button", new UIInfo.ShareInfo.ShareButton { android = Scene.Object("Android", sharepanel) }).Set("android_label", Scene.Add<UIInput>("Text", sharepanel));
			});
			// Posts are counted before any sharing, so Skip(posts) below sees only the request
			// this test makes.
			int posts = Server.Posts.Count;

			share.OnScreenShot();
			// After half a second the screenshot object is shown, the PNG is on disk under
			// DataPath and its sprite is 580 pixels high.
			Engine.Run(0.5f);
			Assert.True(shot.activeSelf);
			Assert.True(File.Exists(Path.Combine(DataPath, "Screenshot.png")));
			Assert.Equal(580, shot.GetComponentInChildren<UI2DSprite>().sprite2D.texture.height);
			// OnSNS, Init and one Step must fill the label with the expected line and send exactly
			// one share-text post whose com field is "0".
			share.OnSNS();
			info.Init();
			Engine.Step();

			Assert.Equal("脱出ゲームをクリアしたよ！", ((UIInput)info.Get("android_label")).value.Trim());
			Assert.Equal("0", Server.Posts.Skip(posts).Single(p => p.path == "/psi/share/str.php").fields["com"]);
			info.OnShare();
			Assert.Equal(580, ((UITexture)info.Get("screenshot")).mainTexture.height);
			share.OnClipBoardCopy();
			Assert.Equal("テスト1", ClipBoardHelper.ClipBoard);
			share.OnClose();
			Assert.False(shot.activeSelf || sharepanel.activeSelf || coll.activeSelf);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PushIsSetUpAtLaunchOnlyWithItsApplicationId()
		{
			// The first load gives the string id "20002", which must be stored as the number 20002
			// and add exactly one Launch event. The second load's Param has no id, so the count
			// must stay at launches + 1.
			int launches = GrowthPush.TrackedEvents.Count;
			Load(() => Scene.Add<GPush>("GPush").Set("account", new GPush.Account { android = new GPush.Param { applicationId = "20002", secret = "push" } }));

			Assert.Equal(20002, GrowthPush.ApplicationId);
			Assert.Equal("Launch", GrowthPush.TrackedEvents.Skip(launches).Single());
			Assert.True(GrowthPush.DeviceTagsSet);
			Assert.True(GrowthPush.BadgeCleared);
			Load(() => Scene.Add<GPush>("GPush").Set("account", new GPush.Account { android = new GPush.Param() }));
			Assert.Equal(launches + 1, GrowthPush.TrackedEvents.Count);
		}

		[Fact]
		public void LanguagePopupSetsTheLanguage()
		{
			UIPopupList popup = null;
			Load(() => popup = Scene.Add<LanguageSelection>("Language").GetComponent<UIPopupList>());

			popup.value = "English";

			Assert.Equal("English", Localization.language);
		}

		[Fact]
		public void LaunchCountIsSentAsAGet()
		{
			const string url = "http://game-server.example/psi/header.php";
			Load(() => Scene.Add<AppliDataTransmission>("AppliDataTransmission").URL = url);

			// Of the two calls, first true and then false, exactly one request may match: count 1,
			// with today's date written as eight digits, year, month and day, as the key.
			AppliDataTransmission.DataTransmission(DataType.起動回数, true);
			Engine.Step();
			AppliDataTransmission.DataTransmission(DataType.起動回数, false);
			Engine.Step();

			Assert.Single(Server.Requests, url + "?mode=login&key=" + DateTime.Today.ToString("yyyyMMdd") + "&count=1");
		}

		[Fact]
		public void StageDataIsDownloadedAndLoaded()
		{
			var host = Scene.Add<DataFile>("DataFile");

			// The download runs as a coroutine on the DataFile host. After one Step, DataLoad must
			// give two entries, and stagecount must be 25.
			host.StartCoroutine(DataFile.StageDownLoad(ServerExamination.BaseURL + "StageData.txt"));
			Engine.Step();
			DataFile.DataLoad();

			Assert.Equal("25", DataFile.GetData("stagecount"));
			Assert.Equal(2, DataFile.GetDataCount());
		}
	}
}
