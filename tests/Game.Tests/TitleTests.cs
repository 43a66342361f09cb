/*
 * Tests the title scene. StartTitle loads it through TitleScene and waits until two web views are
 * visible. The tests then check the launch event, the two banners, and where new game and continue
 * lead, along with what each saves.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class TitleTests : GameTest
	{
		/// <summary>Loads the title as the player starts the game and runs until it has faded in.</summary>
		internal static TitleManager StartTitle()
		{
			Engine.BuildScenes.Clear();
			Engine.BuildScenes.AddRange(TitleScene.BuildOrder());
			Engine.SceneBuilder = name =>
			{
				if (name == "Title") TitleScene.Build();
			};
			Engine.LoadScene("Title");
			// Waits up to 5 seconds for exactly two visible web views; by then the fade must be
			// over.
			Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<WebViewObject>().Count(w => w.Visible) == 2, 5f));
			Assert.False(CameraFade.IsActive);
			return Object.FindObjectOfType<TitleManager>();
		}

		static bool Shown(string banner)
		{
			return Object.FindObjectsOfType<WebViewObject>().Single(w => w.name == banner).Visible;
		}

		[Fact]
		public void TitleFadesInWithBothBanners()
		{
			var loads = new List<string>();
			// Collects only the scene-load log lines, and is unhooked afterwards so later code
			// does not feed this list.
			Engine.Log = line => { if (line.StartsWith("Scene loaded")) loads.Add(line); };
			// Events tracked before this start are skipped, so exactly one new "Launch" must
			// appear.
			int launches = GrowthPush.TrackedEvents.Count;
			StartTitle();
			Engine.Log = null;

			Assert.Equal(new[] { "Scene loaded: Title" }, loads);
			Assert.Equal("Launch", GrowthPush.TrackedEvents.Skip(launches).Single());

			Assert.True(Shown("上段バナー"));
			Assert.True(Shown("下段バナー"));
			Assert.Equal("Title", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void NewGameSavesTheStartingValuesAndPlaysTheOpening()
		{
			var title = StartTitle();

			// Without 初期起動 saved, OnStart then OnSelect leads to Opening and saves 100 points, 5
			// for 缶 and 初期起動 = 1.
			title.OnStart();
			title.OnSelect();
			Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name != "Title", 5f));

			Assert.Equal("Opening", SceneManager.GetActiveScene().name);
			Assert.Equal(100, PlayerPrefs.GetInt("Point"));
			Assert.Equal(5, PlayerPrefs.GetInt("缶"));
			Assert.Equal(1, PlayerPrefs.GetInt("初期起動"));
		}

		[Fact]
		public void ContinueKeepsThePointsAndGoesToLoading()
		{
			PlayerPrefs.SetInt("初期起動", 1);
			PlayerPrefs.SetInt("Point", 40);
			var title = StartTitle();

			// Here the order is reversed, with a short run in between, and 初期起動 is already 1; the
			// saved 40 points are kept.
			title.OnSelect();
			Engine.Run(0.05f);
			title.OnStart();
			Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name != "Title", 5f));

			Assert.Equal("Loading", SceneManager.GetActiveScene().name);
			Assert.Equal(40, PlayerPrefs.GetInt("Point"));
		}
	}
}
