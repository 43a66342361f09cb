/*
 * Tests the stage UI on scenes built by StageScene: a touch reaching a stage object's handler, the
 * toolbar arrows moving between rooms, the menu's ad placements, and the buttons that leave the
 * stage.
 */
using System;
using System.Linq;
using Ad.Zucks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class StageUITests : GameTest
	{
		static bool Shown(string placement)
		{
			// Single throws unless exactly one web view has that name.
			return UnityEngine.Object.FindObjectsOfType<WebViewObject>().Single(w => w.name == placement).Visible;
		}

		[Fact]
		public void TouchOnAStageObjectRunsItsHandler()
		{
			var s = Stage01Tests.Start("WallBox");
			var wallbox = StageGroup.GetStageObject("WallBox");
			// The box is moved in front of the main camera, and the touch is sent at its screen
			// point.
			wallbox.transform.position = new Vector3(2, 2, 0);
			wallbox.GetComponent<StageObjEvent>().upevent.Add(new EventDelegate(s.Manager, "TapWallBoxRoom02St01"));
			Vector2 at = s.MainCamera.WorldToScreenPoint(wallbox.transform.position);

			// A tap is a Began touch, one frame, then an Ended touch.
			Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
			Engine.Step();
			Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
			s.Wait();

			Assert.Equal("UpWallBoxRoom02St01", s.Up.NowUpScreenName);
			Assert.Equal("ケース", s.Said);
		}

		[Fact]
		public void ToolbarArrowSwitchesTheRoom()
		{
			var s = Stage01Tests.Start();
			var rooms = s.Stages.GroupList;

			// Left from the first room shows the second room and brings up the right arrow; right
			// goes back and hides it again.
			s.ToolBar.OnArrow(s.ToolBar.GetBottom.LeftTransform);

			Assert.False(rooms[0].gameObject.activeSelf);
			Assert.True(rooms[1].gameObject.activeSelf);
			Assert.True(s.ToolBar.GetBottom.IsRightArrowActive);

			s.ToolBar.OnArrow(s.ToolBar.GetBottom.RightTransform);

			Assert.True(rooms[0].gameObject.activeSelf);
			Assert.False(s.ToolBar.GetBottom.IsRightArrowActive);

			var number = (UILabel)s.ToolBar.Get("rocationName");
			// With Loop set, the location label reads "2" after left and "1" after right.
			s.ToolBar.Set("behaviortype", ToolBar.BehaviorType.Loop);
			s.ToolBar.OnArrow(s.ToolBar.GetBottom.LeftTransform);
			Assert.Equal("2", number.text);
			s.ToolBar.OnArrow(s.ToolBar.GetBottom.RightTransform);
			Assert.Equal("1", number.text);
		}

		[Fact]
		public void MenuOpensWithTheRectangleAndClosesWithAnInterstitial()
		{
			PlayerPrefs.SetString("interstitialmode", "zucks");
			var s = Stage01Tests.Start();

			s.UI.OnMenu();
			s.Wait();

			Assert.True(s.Menu.IsMenu);
			Assert.False(s.ToolBar.GetBottom.IsActive);
			Assert.False(s.ToolBar.GetTop.IsActive);
			Assert.True(Shown("レクタングル"));

			s.UI.OnMenuClose();
			s.Wait();

			Assert.False(s.Menu.IsMenu);
			Assert.True(s.ToolBar.GetBottom.IsActive);
			Assert.False(Shown("レクタングル"));
			Assert.True(UnityEngine.Object.FindObjectOfType<ZucksAdInterstitial>().Shown);

			// With the up-screen group and text window destroyed, opening and closing the menu
			// must still restore both bars and log no errors.
			UnityEngine.Object.Destroy(s.Up.gameObject);
			UnityEngine.Object.Destroy(s.Text.gameObject);
			s.Wait();
			s.UI.OnMenu();
			s.Wait();
			s.UI.OnMenuClose();
			s.Wait();
			Assert.True(s.ToolBar.GetTop.IsActive && s.ToolBar.GetBottom.IsActive);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MenuAndClearScreenButtonsLeaveTheStage()
		{
			PlayerPrefs.SetString("reviewurl", "https://review.example/escape");
			// Each entry pairs a button with the scene it must load; each one gets a freshly
			// loaded stage.
			var leave = new (Action<StageScene> press, string scene)[]
			{
				(s => s.Menu.OnTitle(), "Title"),
				(s => s.Menu.OnStageSelect(), "StageSelect"),
				(s => s.Clear.OnNext(), "Stage02"),
				(s => s.Clear.OnRetry(), "Stage01"),
				(s => s.Clear.OnStageSelect(), "StageSelect"),
				(s => s.Clear.OnHome(), "Title"),
			};
			foreach (var (press, scene) in leave)
			{
				var s = StageScene.Load<GameManager01>(1, "Room01:", "");
				var manager = s.Manager;
				press(s);
				// The old manager compares equal to null once Unity has destroyed it with the
				// stage.
				Assert.True(Engine.RunUntil(() => manager == null, 5f));
				Assert.Equal(scene, SceneManager.GetActiveScene().name);
			}

			var stage = StageScene.Load<GameManager01>(1, "Room01:", "");
			stage.Clear.OnReview();
			stage.Clear.OnReport();
			// OpenedURLs keeps the order of the two calls.
			Assert.Equal("https://review.example/escape", Engine.OpenedURLs[0]);
			Assert.StartsWith("mailto:support@mail.example?subject=android%201.0.0%20", Engine.OpenedURLs[1]);
			Assert.True(AdManager.IsExclusion);
		}
	}
}
