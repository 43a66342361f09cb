/*
 * Ui makes the blank objects that the screens between stages look up. It loads a scene with a
 * builder that fills only that scene, and it sends taps and clicks. Each test class builds one
 * screen through Ui.Load: the opening, the loading bar, stage select, the collection and the
 * title's store popup. The tests set PlayerPrefs before the screen starts, then act and follow
 * active states and saved keys until the expected scene becomes active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using SceneLabel = StageSelect.SceneLabel;

namespace Game.Tests
{
	/// <summary>The blank objects that the screens between stages look up, and the player's taps.</summary>
	static class Ui
	{
		public static GameObject Hidden(string name, GameObject parent = null)
		{
			// Made and then deactivated, so components added afterwards are not woken until the
			// screen shows the object.
			var go = Scene.Object(name, parent);
			go.SetActive(false);
			return go;
		}

		public static T Hidden<T>(string name) where T : Component
		{
			return Hidden(name).AddComponent<T>();
		}

		/// <summary>Objects name0..name{count-1}, the first 'shown' of them active.</summary>
		public static List<GameObject> Objects(string name, int count, int shown = 0, GameObject parent = null)
		{
			// For example, with count 3 and shown 1 it returns name0 active and name1 and name2
			// hidden.
			return Enumerable.Range(0, count).Select(i => i < shown ? Scene.Object(name + i, parent) : Hidden(name + i, parent)).ToList();
		}

		/// <summary>Text labels, the first shown.</summary>
		public static List<GameObject> Labels(string name, int count)
		{
			var labels = Objects(name, count, 1);
			// Each label's text is its object's name, so a test can tell which one is showing.
			labels.ForEach(l => l.AddComponent<UILabel>().text = l.name);
			return labels;
		}

		/// <summary>The full-screen sprite whose collider takes the taps that move a story on.</summary>
		public static UI2DSprite Trigger(string name = "Trigger")
		{
			var trigger = Scene.Add<UI2DSprite>(name);
			trigger.gameObject.AddComponent<BoxCollider2D>();
			return trigger;
		}

		/// <summary>A transparent widget with a TweenAlpha to fade it in, not playing.</summary>
		public static TweenAlpha Fader(string name, GameObject parent = null)
		{
			var widget = Scene.Add<UI2DSprite>(name, parent);
			// The widget starts transparent, and the tween, from 0 to 1 over 0.2 s, is disabled
			// until the screen plays it.
			widget.alpha = 0f;
			var tween = widget.gameObject.AddComponent<TweenAlpha>();
			tween.from = 0f;
			tween.to = 1f;
			tween.duration = 0.2f;
			tween.enabled = false;
			return tween;
		}

		public static bool Shown(UITweener fader)
		{
			// Exact comparison with 1, so a fade still under way reads as not shown.
			return fader.GetComponent<UIWidget>().alpha == 1f;
		}

		/// <summary>The scene's FadeManager: its first child holds the fade sprite.</summary>
		public static FadeManager Fade()
		{
			var fade = Scene.Object("FadeManager");
			var sprite = Scene.Add<UI2DSprite>("Fade", fade);
			sprite.gameObject.SetActive(false);
			return fade.AddComponent<FadeManager>().Set("ngui", sprite);
		}

		/// <summary>Taps when the trigger takes taps again (its collider on), as the player does.</summary>
		public static void Tap(Component trigger, Action handler)
		{
			// Waits up to 10 s of game time for the collider, failing the test otherwise, then
			// calls the handler directly.
			Assert.True(Engine.RunUntil(() => trigger.GetComponent<Collider2D>().enabled, 10f));
			handler();
		}

		public static Camera UICamera()
		{
			var camera = Scene.Add<UICamera>("UICamera").GetComponent<Camera>();
			camera.gameObject.layer = 5;
			return camera;
		}

		/// <summary>A finger down and up on the object, through the UI camera.</summary>
		public static void Click(GameObject target)
		{
			// Uses the first UICamera found, so the scene must hold one. Each touch phase gets its
			// own Step.
			Vector2 at = UnityEngine.Object.FindObjectOfType<UICamera>().GetComponent<Camera>().WorldToScreenPoint(target.transform.position);
			Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
			Engine.Step();
			Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
			Engine.Step();
		}

		public static bool Reaches(string scene, float seconds = 10f)
		{
			return Engine.RunUntil(() => SceneManager.GetActiveScene().name == scene, seconds);
		}

		public static void Load(string scene, Action build)
		{
			// Any other scene name is ignored, so scenes the screen loads afterwards come up
			// empty.
			Engine.SceneBuilder = name =>
			{
				if (name == scene) build();
			};
			Engine.LoadScene(scene);
			// One tenth of a second lets the screen start and report errors before the assertion.
			Engine.Run(0.1f);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>An instance of a serialized class (or struct) the inspector fills.</summary>
		public static object New(Type type, params (string field, object value)[] fields)
		{
			// Passing true lets Activator use a non-public constructor; each field is then filled
			// by name through Set.
			var o = Activator.CreateInstance(type, true);
			foreach (var f in fields) o.Set(f.field, f.value);
			return o;
		}
	}

	public class OpeningTests : GameTest
	{
		Opening opening;
		UI2DSprite trigger;
		UILabel skip;
		List<GameObject> labels;

		void Start()
		{
			Ui.Load("Opening", () =>
			{
				trigger = Ui.Trigger();
				labels = Ui.Objects("Label", 3, 1);
				skip = Ui.Hidden<UILabel>("Skip");
				opening = Scene.Add<Opening>("Opening").Set("labels", labels).Set("trigger", trigger).Set("skipButton", skip);
			});
		}

		[Fact]
		public void TapsStepThroughTheLabelsThenStage01Starts()
		{
			Start();
			Assert.False(skip.gameObject.activeSelf);

			// Each tap first waits for the trigger's collider to be on again, so taps keep the
			// screen's own pace; the third tap ends on the last label.
			Ui.Tap(trigger, opening.OnTrigger);
			Assert.Equal(new[] { false, true, false }, labels.Select(l => l.activeSelf));
			Ui.Tap(trigger, opening.OnTrigger);
			Assert.Equal(new[] { false, false, true }, labels.Select(l => l.activeSelf));
			Ui.Tap(trigger, opening.OnTrigger);

			Assert.True(Ui.Reaches("Stage01"));
			// Finishing the opening saves this key as 1, which the next test uses to show the skip
			// label.
			Assert.Equal(1, PlayerPrefs.GetInt("一度OPみてるぅ"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void SkipShowsOnceSeenAndGoesToStage01()
		{
			PlayerPrefs.SetInt("一度OPみてるぅ", 1);
			Start();
			Assert.True(skip.gameObject.activeSelf);

			opening.SkipButton();

			Assert.True(Ui.Reaches("Stage01"));
		}
	}

	public class LoadingTests : GameTest
	{
		[Theory]
		[InlineData(9, "Stage10")]
		[InlineData(null, "Stage01")]
		public void BarRunsToFullThenTheNextStageLoads(int? cleared, string next)
		{
			// Traced: 9 cleared stages lead to Stage10, and no saved value leads to Stage01.
			if (cleared != null) PlayerPrefs.SetInt("クリア", cleared.Value);
			// The "webview" mode and the ad manager make the loading screen show the rectangle
			// found below by name; it is visible while loading and hidden after.
			PlayerPrefs.SetString("rectanglemode", "webview");
			Scene.AppliAd();
			GameObject gauge = null;
			UILabel percent = null;
			Ui.Load("Loading", () =>
			{
				gauge = Scene.Object("Gauge");
				percent = Scene.Add<UILabel>("Percent");
				Scene.Add<Loading>("Loading").Set("loadgeuge", gauge).Set("loadtext", percent).Set("loadingtext", Scene.Add<UILabel>("Dots"));
			});
			var rectangle = UnityEngine.Object.FindObjectsOfType<WebViewObject>().Single(w => w.name == "レクタングル");
			Assert.True(rectangle.Visible);

			Assert.True(Engine.RunUntil(() => percent.text == "100%", 5f));
			// The gauge's x scale reaches 1, to three decimals, once the text reads "100%".
			Assert.Equal(1f, gauge.transform.localScale.x, 3);
			Assert.True(Ui.Reaches(next));
			Assert.False(rectangle.Visible);
			Assert.Empty(Engine.Errors);
		}
	}

	public class StageSelectTests : GameTest
	{
		global::StageSelect.StageSelect select;
		List<SceneLabel> stages;

		void Start()
		{
			Ui.Load("StageSelect", () =>
			{
				Scene.Add<SceneMerge>("SceneMerge").Set("scenedata", Resources.Load<SceneData>("SceneData"));
				Ui.Fade();
				Ui.UICamera();
				// Stage n sits at column (n - 1) % 5 - 2 and row 2 - (n - 1) / 5, so stage 12 is
				// at (-1, 0). It is on layer 5 like the UI camera, so Click can reach it.
				stages = Enumerable.Range(1, 25).Select(n =>
				{
					var label = Scene.Add<SceneLabel>("Stage" + n.ToString("d2"));
					label.gameObject.layer = 5;
					label.transform.localPosition = new Vector3((n - 1) % 5 - 2, 2 - (n - 1) / 5, 0);
					label.gameObject.AddComponent<BoxCollider2D>();
					label.gameObject.AddComponent<UISprite>();
					label.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(label, "OnScene"));
					// Gray is child 0 and Cleared child 1, in creation order, which Child(stage,
					// child) relies on.
					return label.Set("grayfilter", Scene.Object("Gray", label.gameObject)).Set("cleared", Scene.Object("Cleared", label.gameObject));
				}).ToList();
				select = Scene.Add<global::StageSelect.StageSelect>("StageSelect").Set("stages", stages.Select(s => s.gameObject).ToList());
			});
		}

		GameObject Child(int stage, int child) { return stages[stage - 1].transform.GetChild(child).gameObject; }

		[Fact]
		public void LabelsShowWhichStagesAreOpenAndCleared()
		{
			// Stage 1 cleared and stage 2 opened. Start also saves stage 1 as opened, and stages 1
			// and 2 take taps. Only stage 3 shows Gray and a gray sprite, and only stage 1 shows
			// Cleared.
			PlayerPrefs.SetInt("ステージ1_クリア", 1);
			PlayerPrefs.SetInt("ステージ2_解放", 1);

			Start();

			Assert.Equal(1, PlayerPrefs.GetInt("ステージ1_解放"));
			Assert.Equal(new[] { true, true, false }, stages.Take(3).Select(s => s.IsCollider));
			Assert.Equal(new[] { false, false, true }, new[] { 1, 2, 3 }.Select(n => Child(n, 0).activeSelf));
			Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(n => Child(n, 1).activeSelf));
			Assert.Equal(Color.gray, stages[2].GetComponent<UISprite>().color);
			Assert.Equal(Color.white, stages[1].GetComponent<UISprite>().color);
		}

		[Fact]
		public void TapOnAnOpenStageLoadsItAndOnALockedOneDoesNothing()
		{
			PlayerPrefs.SetInt("ステージ12_解放", 1);
			Start();

			// Stage 3 is locked and the screen stays put after a second; stage 12 was opened, so
			// its click loads it.
			Ui.Click(stages[2].gameObject);
			Engine.Run(1f);
			Assert.Equal("StageSelect", SceneManager.GetActiveScene().name);

			Ui.Click(stages[11].gameObject);
			Assert.True(Ui.Reaches("Stage12"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TitleButtonGoesToTitle()
		{
			Start();

			select.OnTitle();

			Assert.True(Ui.Reaches("Title"));
		}
	}

	public class CollectionTests : GameTest
	{
		Collection collection;
		List<CollectionButton> buttons;
		List<GameObject> buttonpages, bodies;
		GameObject normal, back, left, right;

		void Start()
		{
			Ui.Load("Collection", () =>
			{
				Scene.Add<UIRoot>("UI Root");
				Ui.Fade();
				var page = Scene.Object("Pages");
				bodies = Enumerable.Range(1, 3).Select(n =>
				{
					// Each page gets a transparent body with a fade tween; bodies keeps those
					// bodies in page order.
					var p = Scene.Add<CollectionPage>("CollectionPage0" + n, page);
					var body = Ui.Fader("Body", p.gameObject);
					body.gameObject.AddComponent<AnimatedAlpha>();
					p.Set("body", body.gameObject).Set("collbg", Scene.Add<UI2DSprite>("Bg", p.gameObject).gameObject).Set("tweenalpha", body);
					return body.gameObject;
				}).ToList();
				buttonpages = Ui.Objects("ButtonPage", 3, 1);
				buttons = buttonpages.Select((bp, i) =>
				{
					var b = Scene.Add<CollectionButton>("Collection0" + (i + 1), bp);
					b.gameObject.AddComponent<BoxCollider2D>();
					// Children are created in the order Item, New, Read, matching mark 0, 1 and 2
					// in Marks.
					return b.Set("collectinitem", Scene.Object("Item", b.gameObject)).Set("unread", Scene.Object("New", b.gameObject)).Set("alreadyread", Scene.Object("Read", b.gameObject));
				}).ToList();
				// Collection's non-public nested UIButton type is made through Ui.New and filled
				// with the four objects.
				var ui = Ui.New(typeof(Collection).GetNestedType("UIButton", System.Reflection.BindingFlags.NonPublic),
					("normal", normal = Scene.Object("Normal")), ("back", back = Scene.Object("Back")), ("left", left = Scene.Object("Left")), ("right", right = Scene.Object("Right")));
				collection = Scene.Add<Collection>("Collection").Set("uibutton", ui).Set("cb_pages", buttonpages.Select(p => p.transform).ToList()).Set("page", page.transform);
			});
		}

		/// <summary>Item (0), unread (1) or read (2) mark of each button.</summary>
		bool[] Marks(int mark) { return buttons.Select(b => b.transform.GetChild(mark).gameObject.activeSelf).ToArray(); }

		[Fact]
		public void ButtonsShowWhatIsUnlockedAndSeen()
		{
			// Item 01 is unlocked but unseen, 02 is unlocked and seen, and 03 is locked. Buttons 1
			// and 2 take taps, 1 shows New and 2 shows Read, and the list view shows Normal and
			// Right.
			PlayerPrefs.SetInt("コレクション_01", 1);
			PlayerPrefs.SetInt("コレクション_02", 1);
			PlayerPrefs.SetInt("コレクション_02_見た", 1);

			Start();

			Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.IsColl2D));
			Assert.Equal(new[] { true, true, false }, Marks(0));
			Assert.Equal(new[] { true, false, false }, Marks(1));
			Assert.Equal(new[] { false, true, false }, Marks(2));
			Assert.Equal(new[] { true, false, false, true }, new[] { normal, back, left, right }.Select(o => o.activeSelf));
		}

		[Fact]
		public void OpeningAPageMarksItSeenAndBackClosesIt()
		{
			PlayerPrefs.SetInt("コレクション_01", 1);
			Start();

			// The seen key and the mark swap happen at once, and Normal hides straight away. Back
			// and the page body follow within 2 s, and OnBack reverses this.
			buttons[0].OnCollection();

			Assert.Equal(1, PlayerPrefs.GetInt("コレクション_01_見た"));
			Assert.Equal(new[] { false, true }, new[] { Marks(1)[0], Marks(2)[0] });
			Assert.False(normal.activeSelf);
			Assert.True(Engine.RunUntil(() => back.activeSelf, 2f));
			Assert.True(bodies[0].activeSelf);

			collection.OnBack();

			Assert.False(back.activeSelf);
			Assert.True(Engine.RunUntil(() => normal.activeSelf, 2f));
			Assert.False(bodies[0].activeSelf);
		}

		[Fact]
		public void ArrowsTurnTheButtonPages()
		{
			Start();
			// Order: the three button pages, then Left, then Right. Two Right taps reach the last
			// page and hide Right, and two Left taps go back to the first and hide Left.
			bool[] Shown() { return buttonpages.Concat(new[] { left, right }).Select(o => o.activeSelf).ToArray(); }

			collection.OnArrow("RightArrow");
			Assert.Equal(new[] { false, true, false, true, true }, Shown());
			collection.OnArrow("RightArrow");
			Assert.Equal(new[] { false, false, true, true, false }, Shown());
			collection.OnArrow("LeftArrow");
			collection.OnArrow("LeftArrow");
			Assert.Equal(new[] { true, false, false, false, true }, Shown());
		}

		[Theory]
		[InlineData("OnTitle", "Title")]
		[InlineData("OnSelect", "StageSelect")]
		public void ButtonsLeaveTheCollection(string handler, string scene)
		{
			PlayerPrefs.SetInt("コレクション_01", 1);
			Start();

			// The handler is called by name; after it, button 1's collider is off although its
			// item is unlocked.
			typeof(Collection).GetMethod(handler).Invoke(collection, null);

			Assert.False(buttons[0].IsColl2D);
			Assert.True(Ui.Reaches(scene));
			Assert.Empty(Engine.Errors);
		}
	}

	public class ReviewTests : GameTest
	{
		[Fact]
		public void ReviewIsRememberedAndTheStorePageOpens()
		{
			// The store address is read from PlayerPrefs. OnReview saves its flag as 1, opens that
			// address exactly once and hides the popup.
			PlayerPrefs.SetString("reviewurl", "https://review.example/escape");
			GameObject popup = null;
			Review review = null;
			Ui.Load("Title", () =>
			{
				popup = Scene.Object("ReviewPopup");
				review = Scene.Add<Review>("Review").Set("obj", popup);
			});

			review.OnReview();

			Assert.Equal(1, PlayerPrefs.GetInt("レビュー"));
			Assert.Equal("https://review.example/escape", Engine.OpenedURLs.Single());
			Assert.False(popup.activeSelf);
		}
	}
}
