/*
 * Checks each ending scene and the stage 21 interlude. Each scene is built by hand in a builder
 * lambda from Ui and Scene helpers, with private fields filled by name through Set. The shared
 * fields trigger, result, skip, popup and labels are assigned inside that lambda and read once
 * Ui.Load returns. Tests then tap or call handlers and let game time run through Engine.
 * Afterwards they check the seen keys in PlayerPrefs, Server.Posts, Engine.OpenedURLs, the scene
 * reached and an empty Engine.Errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>The endings and the stage 21 interlude: each plays its slides to the end, remembers
	/// that it was seen and leaves the way its buttons take.</summary>
	public class EndingTests : GameTest
	{
		/// <summary>
		/// Stored as the reviewurl pref before a review handler runs, so the URL it opens can be
		/// compared exactly.
		/// </summary>
		const string ReviewUrl = "https://review.example/escape";

		/// <summary>
		/// These fields are filled by whichever build lambda runs last and are only valid for the
		/// current test's scene.
		/// </summary>
		UI2DSprite trigger;
		TweenAlpha result;
		GameObject skip, popup, buttons, howwas, review, report;
		List<GameObject> labels;
		Transform pages;

		/// <summary>The ending scene of stage 25's exit door: pages that fade in turn, then the
		/// "how was it" popup or the buttons.</summary>
		Ending BuildEnding()
		{
			// Three pages hang under one parent so their activity can be read in order afterwards.
			pages = Scene.Object("Pages").transform;
			for (int i = 0; i < 3; i++) Scene.Add<UI2DSprite>("Page" + i, pages.gameObject);
			popup = Ui.Hidden("Popup");
			buttons = Ui.Hidden("Buttons");
			// Popup is a non-public type nested in Ending, so it is reached by reflection and its
			// fields filled by name. Its how-was part starts shown, while review and report start
			// hidden.
			var body = Ui.New(typeof(Ending).GetNestedType("Popup", System.Reflection.BindingFlags.NonPublic), ("body", popup),
				("popupobj", howwas = Scene.Object("HowWas", popup)), ("reviewobj", review = Ui.Hidden("Review", popup)), ("reportobj", report = Ui.Hidden("Report", popup)));
			return Scene.Add<Ending>("Ending").Set("pageobj", pages).Set("ani_curve", new AnimationCurve()).Set("popup", body).Set("buttons", buttons);
		}

		[Fact]
		public void ExitDoorOfStage25FadesIntoTheEnding()
		{
			// One hook serves both loads, keyed on the scene name. Stage25 only gets the fade, and
			// Ending gets the full build.
			Engine.SceneBuilder = name =>
			{
				if (name == "Stage25") Ui.Fade();
				if (name == "Ending") BuildEnding();
			};
			Engine.LoadScene("Stage25");
			Engine.Step();
			// Hides the fade first, and the assert confirms this starting state before LoadLevel
			// runs.
			FadeManager.SetActive(false);
			Assert.False(FadeManager.Instance.NGUISprite.gameObject.activeSelf);

			Singleton<FadeManager>.Instance.LoadLevel("Ending", 1f, 1f);

			Assert.True(Ui.Reaches("Ending"));
			// Waits up to 3 seconds of game time for the first page to be fully faded in.
			Assert.True(Engine.RunUntil(() => pages.GetChild(0).GetComponent<UIWidget>().alpha == 1f, 3f));
			Assert.Empty(Engine.Errors);
		}

		Ending PlayEnding()
		{
			var ending = default(Ending);
			Ui.Load("Ending", () => ending = BuildEnding());
			// Waits up to 20 seconds of game time for the pages to finish, ending on either the
			// popup or the buttons.
			Assert.True(Engine.RunUntil(() => popup.activeSelf || buttons.activeSelf, 20f));
			// Once the pages are done, only the last of the three is left active.
			Assert.Equal(new[] { false, false, true }, pages.Cast<Transform>().Select(p => p.gameObject.activeSelf));
			return ending;
		}

		[Fact]
		public void EndingAsksHowItWasThenReviewIsPostedAndTheStoreOpens()
		{
			PlayerPrefs.SetString("reviewurl", ReviewUrl);
			var ending = PlayEnding();
			Assert.True(popup.activeSelf);
			// Counting posts here lets Skip(posts).Single() isolate the one post made by the
			// review answer.
			int posts = Server.Posts.Count;

			ending.OnHowWas("Yes");
			// Answering yes hides the how-was part and shows the review part, while the report
			// part stays hidden.
			Assert.Equal(new[] { false, true, false }, new[] { howwas, review, report }.Select(o => o.activeSelf));
			ending.OnReview("Yes");
			// Runs 0.3 seconds of game time so the handler can post and open its URL before the
			// checks.
			Engine.Run(0.3f);

			Assert.Equal("1", Server.Posts.Skip(posts).Single().fields["review"]);
			Assert.Equal(ReviewUrl, Engine.OpenedURLs.Single());
			// 感想 set to 1 records that the popup was answered; the test with that key preset shows
			// the buttons come straight up.
			Assert.Equal(1, PlayerPrefs.GetInt("感想"));
			Assert.False(popup.activeSelf);
			Assert.True(buttons.activeSelf);

			ending.OnTitle();
			Assert.True(Ui.Reaches("Title"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EndingReportOpensAMailToTheStudio()
		{
			var ending = PlayEnding();
			int posts = Server.Posts.Count;

			ending.OnHowWas("No");
			Assert.True(report.activeSelf);
			ending.OnReport("Yes");
			Engine.Run(0.3f);

			Assert.Equal("1", Server.Posts.Skip(posts).Single().fields["report"]);
			// The opened URL is escaped, so it is unescaped to compare the subject in plain form.
			Assert.Equal("mailto:feedback@studio.example?subject=ゲームの改善点など", Uri.UnescapeDataString(Engine.OpenedURLs.Single()));
			Assert.True(buttons.activeSelf);
		}

		[Fact]
		public void EndingOnceAnsweredShowsTheButtons()
		{
			PlayerPrefs.SetInt("感想", 1);

			PlayEnding();

			Assert.True(buttons.activeSelf);
			Assert.False(popup.activeSelf);
		}

		PSIEnding LoadPSIEnding()
		{
			var ending = default(PSIEnding);
			Ui.Load("Ending", () =>
			{
				trigger = Ui.Trigger();
				result = Ui.Fader("Result");
				var slide = Ui.Fader("Slide");
				skip = Ui.Hidden("Skip");
				ending = Scene.Add<PSIEnding>("PSIEnding").Set("labels", labels = Ui.Labels("Label", 3)).Set("trigger", trigger)
					.Set("tweenslide", slide).Set("resultPanel", result).Set("skipButton", skip.AddComponent<UILabel>());
				// SlideTweenEnd is hooked by name to the slide tween's end, as the scene itself
				// would do.
				slide.onFinished.Add(new EventDelegate(ending, "SlideTweenEnd"));
			});
			return ending;
		}

		[Fact]
		public void PSIEndingTapsThroughItsLabelsToTheResultThenGoesHome()
		{
			var ending = LoadPSIEnding();
			Assert.False(skip.activeSelf);

			// One tap per label: after three taps the third label is active.
			for (int i = 0; i < 3; i++) Ui.Tap(trigger, ending.OnTrigger);
			Assert.True(labels[2].activeSelf);
			Assert.True(Engine.RunUntil(() => Ui.Shown(result), 2f));
			Assert.Equal(1, PlayerPrefs.GetInt("一度EDみてるぅ"));

			ending.GoHome();
			Assert.True(Ui.Reaches("Title"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PSIEndingSkipShowsOnceSeenAndGoesToTheResult()
		{
			// With the seen key already set, the skip button starts visible.
			PlayerPrefs.SetInt("一度EDみてるぅ", 1);
			var ending = LoadPSIEnding();
			Assert.True(skip.activeSelf);

			ending.SkipButton();

			Assert.True(Engine.RunUntil(() => Ui.Shown(result), 1f));
		}

		[Theory]
		[InlineData("OnReview", "review", ReviewUrl)]
		[InlineData("OnReport", "report", "mailto:feedback@mail.example?subject=ゲームの改善点など")]
		public void PSIEndingReviewAndReportArePostedAndOpened(string handler, string field, string url)
		{
			PlayerPrefs.SetString("reviewurl", ReviewUrl);
			var ending = LoadPSIEnding();
			int posts = Server.Posts.Count;

			// The handler is looked up by its public name and called with no arguments. Each one
			// must post its field as "1" and open its own URL.
			typeof(PSIEnding).GetMethod(handler).Invoke(ending, null);
			Engine.Run(0.3f);

			Assert.Equal("1", Server.Posts.Skip(posts).Single().fields[field]);
			Assert.Equal(url, Uri.UnescapeDataString(Engine.OpenedURLs.Single()));
		}

		/// <summary>Slides of a story, the first shown and holding a TweenAlpha.</summary>
		static List<GameObject> Slides(int count)
		{
			var slides = Ui.Objects("Slide", count, 1);
			// The first slide's tween starts disabled.
			slides[0].AddComponent<TweenAlpha>().enabled = false;
			return slides;
		}

		/// <summary>Taps the story through, sees the result fade in and the seen key saved, then
		/// takes the exit button to the next scene.</summary>
		void PlayToTheExit(int taps, Action onTrigger, string key, Action exit, string scene)
		{
			// Skip starts hidden because the seen key is not set yet.
			Assert.False(skip.activeSelf);
			for (int i = 0; i < taps; i++) Ui.Tap(trigger, onTrigger);
			// A null result, as in the stage 21 interlude, skips the wait for a result panel.
			if (result != null) Assert.True(Engine.RunUntil(() => Ui.Shown(result), 10f));
			exit();
			Assert.True(Ui.Reaches(scene));
			Assert.Equal(1, PlayerPrefs.GetInt(key));
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Sets up the parts every ending shares. The skip object gets a UI2DSprite because the
		/// endings take their skip button as one.
		/// </summary>
		void Build(string scene, bool fade, Action build)
		{
			Ui.Load(scene, () =>
			{
				if (fade) Ui.Fade();
				trigger = Ui.Trigger();
				result = Ui.Fader("Result");
				skip = Ui.Hidden("Skip");
				skip.AddComponent<UI2DSprite>();
				build();
			});
		}

		[Fact]
		public void Ending01PlaysItsSerifsAndPicturesToTheResult()
		{
			Ending01 ending = null;
			UILabel label = null;
			Build("Ending01", true, () =>
			{
				var picture = Ui.Fader("Picture");
				label = Scene.Add<UILabel>("Serif");
				label.gameObject.AddComponent<TweenAlpha>().duration = 0.2f;
				ending = Scene.Add<Ending01>("Ending01").Set("duration", 0.2f).Set("trigger", trigger).Set("result", result)
					.Set("picture", picture.GetComponent<UI2DSprite>()).Set("label", label).Set("skipButton", skip.GetComponent<UI2DSprite>())
					.Set("sprite", Enumerable.Repeat<Sprite>(null, 4).ToList()).Set("serifs", new List<string> { "s0", "s1", "s2", "s3" })
					.Set("flushBack", Enumerable.Range(0, 5).Select(i => Ui.Fader("Flush" + i)).ToList());
			});

			// Eight taps go through the four serifs, and the last one, "s3", is left on the label.
			PlayToTheExit(8, () => ending.OnTrigger(), "一度ED1みてるぅ", ending.GoToHome, "Title");
			Assert.Equal("s3", label.text);
		}

		[Fact]
		public void Ending02GrowsTheTreeAndPlaysItsSlidesToTheResult()
		{
			Ending02 ending = null;
			Build("Ending02", true, () =>
			{
				var container = Scene.Object("Slides");
				// The "d2" format names them Slide00 to Slide27, and 28 taps are used to play them
				// through.
				for (int i = 0; i < 28; i++) Ui.Fader("Slide" + i.ToString("d2"), container);
				ending = Scene.Add<Ending02>("Ending02").Set("resultPanel", result).Set("slideContainer", container.transform)
					.Set("trees", Enumerable.Range(0, 3).Select(i => Ui.Fader("Tree" + i)).ToList())
					.Set("blackScale", new List<TweenScale> { Disabled<TweenScale>("Black") })
					.Set("gradationTween", new List<TweenPosition> { Disabled<TweenPosition>("Top"), Disabled<TweenPosition>("Bottom") })
					.Set("trigger", trigger).Set("skipButton", skip.GetComponent<UI2DSprite>());
			});

			PlayToTheExit(28, () => ending.OnTrigger(), "一度ED2みてるぅ", ending.GoToHome, "Title");
		}

		/// <summary>
		/// Puts the tween on a sprite object and disables it.
		/// </summary>
		static T Disabled<T>(string name) where T : UITweener
		{
			var tween = Scene.Add<UI2DSprite>(name).gameObject.AddComponent<T>();
			tween.enabled = false;
			return tween;
		}

		[Fact]
		public void Ending_01PlaysItsSlidesToTheResult()
		{
			Ending_01 ending = null;
			Build("Ending_01", true, () => ending = Scene.Add<Ending_01>("Ending_01").Set("trigger", trigger).Set("resultPanel", result)
				.Set("slides", Slides(5)).Set("labels3", Ui.Labels("Label3_", 2)).Set("skipButton", skip.GetComponent<UI2DSprite>()));

			PlayToTheExit(6, () => ending.OnTrigger(), "一度ED1みてるぅ", ending.GoToHome, "Title");
		}

		[Fact]
		public void Ending_02PlaysItsSlidesToTheResult()
		{
			Ending_02 ending = null;
			Build("Ending_02", true, () => ending = Scene.Add<Ending_02>("Ending_02").Set("trigger", trigger).Set("resultPanel", result)
				.Set("slides", Slides(6)).Set("skipButton", skip.GetComponent<UI2DSprite>()));

			PlayToTheExit(6, () => ending.OnTrigger(), "一度ED2みてるぅ", ending.GoToHome, "Title");
		}

		[Fact]
		public void Ending_03ShowsTheBraceletAndPlaysItsSlidesToTheResult()
		{
			Ending_03 ending = null;
			TweenAlpha bracelet = null;
			Build("Ending_03", true, () => ending = Scene.Add<Ending_03>("Ending_03").Set("trigger", trigger).Set("resultPanel", result)
				.Set("slides", Slides(4)).Set("labels4", Ui.Labels("Label4_", 7)).Set("bracelet", bracelet = Ui.Fader("Bracelet"))
				.Set("skipButton", skip.GetComponent<UI2DSprite>()));

			PlayToTheExit(12, () => ending.OnTrigger(), "一度ED3みてるぅ", ending.GoToHome, "Title");
			Assert.True(Ui.Shown(bracelet));
		}

		[Fact]
		public void BurrowEndingShowsTheBannersAndPlaysItsSlidesToTheResult()
		{
			// The webview banner mode and the ad setup come before the build, so both banners are
			// up once the scene loads.
			PlayerPrefs.SetString("bannermode", "webview");
			Scene.AppliAd();
			BurrowEnding ending = null;
			Build("BurrowEnding", false, () =>
			{
				ending = Scene.Add<BurrowEnding>("BurrowEnding");
				var slide = Ui.Fader("Slide");
				slide.onFinished.Add(new EventDelegate(ending, "SlideTweenEnd"));
				ending.Set("buttontrigger", trigger).Set("skipButton", skip.GetComponent<UI2DSprite>()).Set("tweenslide", slide).Set("resultPanel", result)
					.Set("slidesobj", Ui.Objects("Slide", 3)).Set("characters", Ui.Objects("Character", 2))
					.Set("slideTween", new List<TweenAlpha> { Ui.Fader("SlideTween0"), Ui.Fader("SlideTween1") }).Set("labels", Ui.Labels("Label", 12));
			});
			// The visible banner names are sorted so the check does not depend on the order
			// objects are found in.
			Assert.Equal(new[] { "上段バナー", "下段バナー" }, UnityEngine.Object.FindObjectsOfType<WebViewObject>().Where(w => w.Visible).Select(w => w.name).OrderBy(n => n));

			PlayToTheExit(14, () => ending.OnTrigger(), "一度EDみてるぅ", ending.GoHome, "Title");
		}

		[Fact]
		public void St21StoryPlaysItsSlidesThenStage21Starts()
		{
			St21_Story story = null;
			List<GameObject> labels2 = null;
			Build("St21_Story", true, () =>
			{
				// The interlude has no result panel, so result is cleared and PlayToTheExit skips
				// that wait.
				result = null;
				story = Scene.Add<St21_Story>("St21_Story");
				var slides = Ui.Objects("Slide", 3, 1);
				// Slide i's tween calls SlideiTweenEnd when it finishes: Slide0TweenEnd,
				// Slide1TweenEnd and Slide2TweenEnd.
				for (int i = 0; i < 3; i++) slides[i].AddComponent<TweenAlpha>().onFinished.Add(new EventDelegate(story, "Slide" + i + "TweenEnd"));
				story.Set("trigger", trigger).Set("slides", slides).Set("skipButton", skip.GetComponent<UI2DSprite>())
					.Set("labels1", Ui.Labels("Label1_", 1)).Set("labels2", labels2 = Ui.Labels("Label2_", 2)).Set("labels3", Ui.Labels("Label3_", 20));
			});

			// The 23 taps match the 1 + 2 + 20 labels built above, and one more OnTrigger takes
			// the way out to Stage21.
			PlayToTheExit(23, () => story.OnTrigger(), "一度St21みてるぅ", story.OnTrigger, "Stage21");
			Assert.Equal(new[] { "Label2_0", "Label2_1" }, labels2.Select(l => l.GetComponent<UILabel>().text));
		}
	}
}
