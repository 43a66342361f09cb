/*
 * Checks the game's saved data. Settings come from LoadXml in a scene that holds nothing else, and
 * are read back through PlayerPrefs, both when the server answers and when Server.Failing makes it
 * fail. The clear log is checked through Server.Posts and Server.Requests, with the device hash it
 * carries. Stage text is checked through GameDataExtension.Data after loading stage scenes.
 */
using System.Linq;
using PririVan;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class DataTests : GameTest
	{
		void LoadSettings()
		{
			// The builder ignores the scene name and adds only LoadXml, so whatever ends up in
			// PlayerPrefs comes from its settings load.
			Engine.SceneBuilder = name => Scene.Add<LoadXml>("LoadXml");
			Engine.LoadScene("Title");
		}

		[Fact]
		public void RemoteSettingsAreSavedFromTheServer()
		{
			LoadSettings();

			Assert.Equal("adon", PlayerPrefs.GetString("adenable"));
			Assert.Equal("webview", PlayerPrefs.GetString("bannermode"));
			Assert.Equal("nend", PlayerPrefs.GetString("interstitialmode"));
			Assert.Equal("com.example.escape2", PlayerPrefs.GetString("actadPackage"));
			Assert.Equal("https://review.example/escape", PlayerPrefs.GetString("reviewurl"));
			// GetFloat answers only for a stored float and otherwise gives the default 0, so this
			// also proves toolpos was saved as a float.
			Assert.Equal(3.5f, PlayerPrefs.GetFloat("toolpos", 0f));
			Assert.Equal("on", PlayerPrefs.GetString("clearanima"));
			Assert.Equal("1,1.5", PlayerPrefs.GetString("fadetime"));
		}

		[Fact]
		public void DefaultsAreSavedWhenTheServerFails()
		{
			// Set before loading so LoadXml's request fails. The defaults differ from the server's
			// values: bannermode "nend" against "webview", toolpos 3.0 against 3.5.
			Server.Failing = true;

			LoadSettings();

			Assert.Equal("adon", PlayerPrefs.GetString("adenable"));
			Assert.Equal("nend", PlayerPrefs.GetString("bannermode"));
			Assert.Equal("https://review.example/app", PlayerPrefs.GetString("reviewurl"));
			Assert.Equal(3.0f, PlayerPrefs.GetFloat("toolpos", 0f));
			Assert.Equal("off", PlayerPrefs.GetString("clearanima"));
		}

		[Fact]
		public void ClearLogIsPostedWithTheDeviceHash()
		{
			var title = TitleTests.StartTitle();
			string hash = PlayerPrefs.GetString("hash");
			// Title start may post on its own, so the count taken here lets Skip(before).Single()
			// demand exactly one post from LogToServer.
			int before = Server.Posts.Count;

			title.StartCoroutine(DataTransmission.LogToServer(false, new PostData("clearstage", 3)));
			Engine.Step();

			var post = Server.Posts.Skip(before).Single();
			Assert.Equal("/psi/clear_update.php", post.path);
			Assert.Matches("^[0-9]{16}$", hash);
			Assert.Equal(hash, post.fields["hash"]);
			Assert.Equal("android", post.fields["os"]);
			Assert.Equal("3", post.fields["clearstage"]);
			// The GET to the same script must carry the same hash and os as query parameters,
			// checked on the last request.
			title.StartCoroutine(DataTransmission.IGetRequest(ServerExamination.BaseURL + "clear_update.php", false));
			Engine.Step();
			Assert.EndsWith("/psi/clear_update.php?hash=" + hash + "&os=android", Server.Requests.Last());

			// After the reset, a fresh title start must find the same hash instead of making
			// another.
			Engine.Reset();
			TitleTests.StartTitle();
			Assert.Equal(hash, PlayerPrefs.GetString("hash"));
		}

		[Fact]
		public void StageTextIsTheActiveStagesAndCommonTextIsShared()
		{
			Engine.LoadScene("Stage05");
			GameDataExtension.LoadSetting();

			var line = GameDataExtension.Data.StageText.GetText("高棚透視").Single();
			Assert.Equal("高棚透視", line.text);
			Assert.Equal("普通", line.face);
			Assert.Equal(TextPlate.PointType.Left, line.pointtype);
			Assert.Equal("超能力ゲージ0", GameDataExtension.Data.CommonText.GetText(0, "超能力ゲージ0").Single().text);

			// StageText now answers for Stage01 without another LoadSetting call.
			Engine.LoadScene("Stage01");
			Assert.Equal("ケース透視", GameDataExtension.Data.StageText.GetText("ケース透視").Single().text);
		}
	}
}
