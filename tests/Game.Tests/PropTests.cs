/*
 * Tests scene components of the game one at a time outside any real stage. Each test either adds
 * the component directly or builds it in the scene builder given to Load. It then moves time on
 * with Engine.Run or Step and checks active states, fields and PlayerPrefs. Some components act at
 * once on a call, such as the wall and machine switches, the collision forwarder and the text
 * sender. Others act over time, such as the lamp, mole, bird, repeat button, drag, swipe, line
 * mover, scene merge, overlay and point marks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>Scene props that no stage of this game uses, each on its own as a scene would hold it.</summary>
	public class PropTests : GameTest
	{
		/// <summary>
		/// The build runs inside the scene load, so the components see the test's objects when they
		/// start. The extra Step lets one frame pass before the test acts.
		/// </summary>
		static void Load(System.Action build)
		{
			Engine.SceneBuilder = name => build();
			Engine.LoadScene("Stage01");
			Engine.Step();
		}

		static GameObject MainCamera()
		{
			// The MainCamera tag is what Camera.main looks for; z -10 puts the camera in front of
			// objects at z 0.
			var camera = Scene.Object("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 0, -10);
			camera.AddComponent<Camera>();
			return camera;
		}

		/// <summary>Receives what a CollisionBase forwards.</summary>
		class Target : MonoBehaviour
		{
			public readonly List<string> Got = new List<string>();
			/// <summary>
			/// These methods are reached by message name. Each call adds one word, so Got keeps the
			/// order in which messages were forwarded.
			/// </summary>
			void TriggerEnterReceiver2D(Collider2D other) { Got.Add("enter"); }
			void TriggerStayReceiver2D(Collider2D other) { Got.Add("stay"); }
			void TriggerExitReceiver2D(Collider2D other) { Got.Add("exit"); }
		}

		[Fact]
		public void SwitchesToggleTheirObjects()
		{
			var walls = new List<GameObject> { Scene.Object("WallA"), Scene.Object("WallB") };
			var door = Scene.Add<WallDoor>("WallDoor");
			door.wallObjs = walls;
			// Passing "WallB" leaves WallA shown and WallB hidden; the call without a name then
			// swaps both.
			door.WallDoorChange("WallB");
			Assert.Equal(new[] { true, false }, walls.Select(w => w.activeSelf));
			door.WallDoorChange();
			Assert.Equal(new[] { false, true }, walls.Select(w => w.activeSelf));

			var water = Scene.Add<Water>("Water");
			water.tapWaters = new List<GameObject> { Scene.Object("Tap") };
			water.WaterAct();
			Assert.False(water.tapWaters[0].activeSelf);
			var machine = Scene.Add<MachineDoor>("MachineDoor");
			machine.machineDoor = Scene.Object("Door");
			// Each MachineAct flips the door: the first call hides it, the second shows it again.
			machine.MachineAct();
			Assert.False(machine.machineDoor.activeSelf);
			machine.MachineAct();
			Assert.True(machine.machineDoor.activeSelf);
		}

		[Fact]
		public void DecoAnswerLightsTheLampOfTheResultForAMoment()
		{
			var decos = new List<UISprite> { Scene.Add<UISprite>("Wrong"), Scene.Add<UISprite>("Right") };
			decos.ForEach(d => d.spriteName = d.name + "_off");
			DecoAnswer deco = null;
			Load(() => deco = Scene.Add<DecoAnswer>("DecoAnswer").Set("decos", decos));

			// Play(true) lights the second lamp by switching its sprite to the "_on" name, and
			// both read "_off" 0.3 s later. Play(false) lights the first.
			deco.Play(true);
			Assert.Equal(new[] { "Wrong_off", "Right_on" }, decos.Select(d => d.spriteName));
			Engine.Run(0.3f);
			Assert.Equal(new[] { "Wrong_off", "Right_off" }, decos.Select(d => d.spriteName));
			deco.Play(false);
			Assert.Equal(new[] { "Wrong_on", "Right_off" }, decos.Select(d => d.spriteName));
		}

		[Fact]
		public void OneMoleAtATimeUntilItsAnimationEnds()
		{
			var moles = Enumerable.Range(0, 5).Select(i => Scene.Object("Mole" + i)).ToList();
			moles.ForEach(m => { m.AddComponent<Animator>(); m.AddComponent<AddEventDelegate>(); m.SetActive(false); });
			Load(() => Scene.Add<MoleHole>("MoleHole").Set("molelist", moles));

			// After half a second exactly one mole is up. Ending its animation through StartEvent
			// hides it at once, and the next mole shows only after another frame.
			Engine.Run(0.5f);
			var mole = moles.Single(m => m.activeSelf);
			mole.GetComponent<AddEventDelegate>().StartEvent();
			Assert.DoesNotContain(moles, m => m.activeSelf);
			Engine.Step();
			Assert.Single(moles, m => m.activeSelf);
		}

		[Fact]
		public void BlueBirdFliesAfterTheSetWaitAndHidesWhenDone()
		{
			// A birdupdate of 1 s is the wait before the bird shows: at 0.8 s its body is still
			// hidden, and by 1.2 s both body and sparkle are on.
			PlayerPrefs.SetFloat("birdupdate", 1f);
			BlueBird bird = null;
			GameObject sparkle = null;
			Transform background = null;
			Load(() =>
			{
				var stages = Scene.Object("StageGroup");
				var room = Scene.Add<StageEventGroup>("Room01", stages).Set("_location", "最深部");
				background = Scene.Object("BackGround", room.gameObject).transform;
				room.Set("background", background);
				// Init runs after Room01 and its BackGround exist, so the bird's Init can move
				// itself under that background.
				stages.AddComponent<StageGroup>().Init();
				bird = Scene.Add<BlueBird>("Bird");
				bird.gameObject.AddComponent<SpriteRenderer>();
				sparkle = Scene.Object("Sparkle", bird.gameObject);
				bird.Set("anima", bird.gameObject.AddComponent<Animator>()).Set("kirakira", sparkle.AddComponent<ParticleSystem>());
			});
			var body = bird.GetComponent<Renderer>();

			bird.Init();
			Assert.Same(background, bird.transform.parent);
			Engine.Run(0.8f);
			Assert.False(body.enabled);
			Engine.Run(0.4f);
			Assert.True(body.enabled && sparkle.activeSelf);
			bird.CompletedDestroy();
			Assert.False(body.enabled || sparkle.activeSelf);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void RepeatButtonRepeatsWhileHeldUnlessLocked()
		{
			int presses = 0;
			UIEventTrigger button = null;
			var locked = Scene.Object("Lock");
			locked.SetActive(false);
			Load(() =>
			{
				button = Scene.Add<UIEventTrigger>("Up");
				button.onPress.Add(new EventDelegate(() => presses++));
				button.gameObject.AddComponent<RepeatButton>().lock_button = locked;
			});

			// Traced: the first press plus its repeats during a 0.9 s hold come to 4, and the 0.5
			// s after release adds none. With the lock object active, a new 0.9 s hold adds just
			// 1, for 5.
			button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Engine.Run(0.9f);
			button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			Engine.Run(0.5f);
			Assert.Equal(4, presses);
			locked.SetActive(true);
			button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Engine.Run(0.9f);
			Assert.Equal(5, presses);
		}

		[Fact]
		public void DraggedPieceFollowsThePointerWithinItsLimits()
		{
			Drug piece = null;
			Camera camera = null;
			Load(() =>
			{
				camera = MainCamera().GetComponent<Camera>();
				piece = Scene.Add<Drug>("Piece", Scene.Object("Tile"));
				piece.limit_on = true;
				piece.limit_min = new Vector2(-1, -1);
				piece.limit_max = new Vector2(1, 1);
			});
			// Projects a world point at z 0 through the camera and holds the mouse button there.
			void Pointer(float x, float y) { Engine.SetMouse(camera.WorldToScreenPoint(new Vector3(x, y, 0)), true); }

			// Traced: the press at x 0.2 keeps a 0.2 offset from the piece at the origin, so a
			// drag to (0.7, 0.5) puts it at (0.5, 0.5). A drag to (3.2, -4) would give (3, -4),
			// which the limits clamp to (1, -1).
			Pointer(0.2f, 0);
			piece.OnPress();
			Pointer(0.7f, 0.5f);
			piece.OnDrag();
			Assert.Equal(new Vector2(0.5f, 0.5f), (Vector2)piece.transform.localPosition);
			Pointer(3.2f, -4f);
			piece.OnDrag();
			Assert.Equal(new Vector2(1, -1), (Vector2)piece.transform.localPosition);
		}

		[Fact]
		public void SwipeFadesTheBubbleOnlyPastFiftyPixels()
		{
			SpriteRenderer bubble = null;
			Load(() =>
			{
				MainCamera();
				var manager = Scene.Object("GameManager02");
				// Kept inactive, so adding GameManager02 here does not wake it; SwipeBubble just
				// holds the reference.
				manager.SetActive(false);
				bubble = Scene.Add<SpriteRenderer>("Bubble");
				bubble.gameObject.AddComponent<BoxCollider2D>();
				bubble.gameObject.AddComponent<SwipeBubble>().manager = manager.AddComponent<GameManager02>();
			});
			var at = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

			Engine.SetMouse(at, true);
			Engine.Step();
			// A 40 pixel move leaves alpha at 1, while a 200 pixel move fades it below 0.2 within
			// a second.
			Engine.SetMouse(at + new Vector3(40, 0, 0), true);
			Engine.Run(0.5f);
			Assert.Equal(1f, bubble.color.a);
			Engine.SetMouse(at + new Vector3(200, 0, 0), true);
			Engine.Run(1f);
			Assert.True(bubble.color.a < 0.2f);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void CollisionIsForwardedOnlyForItsKindAndDimension()
		{
			var target = Scene.Add<Target>("Target");
			var sensor = Scene.Add<CollisionBase>("Sensor");
			sensor.衝突送信先オブジェクト = target.transform;
			sensor.衝突検出次元 = CollisionBase.Dimension.Unity2D;
			sensor.衝突種類 = CollisionBase.Type.トリガー;
			// Enter and Exit are combined as flags, so of the three trigger messages Stay is
			// dropped. Once the kind is switched to collision, a trigger Enter is dropped too,
			// leaving "enter" and "exit".
			sensor.衝突検出 = CollisionBase.CollideType.Enter | CollisionBase.CollideType.Exit;
			var other = Scene.Add<BoxCollider2D>("Other");

			foreach (var message in new[] { "OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D" })
				sensor.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			sensor.衝突種類 = CollisionBase.Type.コリジョン;
			sensor.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);

			Assert.Equal(new[] { "enter", "exit" }, target.Got);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ObjectLinerReachesItsTargetOnTimeAndReports()
		{
			int arrived = 0;
			ObjectLiner liner = null;
			Load(() =>
			{
				var target = Scene.Object("Target").transform;
				target.position = new Vector3(4, 0, 0);
				// Traced: with a target 4 units away and a time of 1, the liner is near the middle
				// at 0.45 s. At 1.05 s it sits exactly on the target, has fired its event once and
				// has disabled itself.
				liner = Scene.Object("Liner").AddComponent<ObjectLiner>().Set("target_obj", target).Set("time", 1f);
				liner.GetComponent<AddEventDelegate>()._event.Add(new EventDelegate(() => arrived++));
			});

			Engine.Run(0.45f);
			Assert.InRange(liner.transform.position.x, 1.5f, 2.5f);
			Assert.Equal(0, arrived);
			Engine.Run(0.6f);
			Assert.Equal(new Vector3(4, 0, 0), liner.transform.position);
			Assert.Equal(1, arrived);
			Assert.False(liner.enabled);
		}

		[Fact]
		public void ScenesMergeAgainWhenTheyAreAlreadyLoaded()
		{
			SceneMerge merge = null;
			Load(() => merge = Scene.Add<SceneMerge>("SceneMerge"));
			// The list is filled after the load, and the builder is cleared, so Title and Loading
			// load empty.
			merge.loadscenes.AddRange(new[] { "Title", "Loading" });
			Engine.SceneBuilder = null;

			SceneMerge.LoadScenes();
			Engine.Run(0.5f);
			// A second LoadScenes leaves the count at 3 (Stage01, Title, Loading), so already
			// loaded scenes are not added twice.
			SceneMerge.LoadScenes();
			Engine.Run(0.5f);

			Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.sceneCount);
			Assert.Equal("Loading", SceneMerge.GetScene("Loading").name);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TextIsTypedOutAgainAfterASkip()
		{
			var label = Scene.Add<UILabel>("Text");
			var send = new BaseTextSend().Set("textwindow", Scene.Object("Window")).Set("text_label", label);
			var host = Scene.Add<Target>("Host");

			host.StartCoroutine(send.SetText("ab", true, null, 0f, 0f));
			Engine.Run(0.5f);
			// The skip shows "ab" at once. After TextLabel is emptied, a second SetText call
			// started on the same sender ends with "cd" on the label.
			send.SetTextButton(null);
			Assert.Equal("ab", label.text);
			send.TextLabel = string.Empty;
			host.StartCoroutine(send.SetText("cd", true, null, 0f, 0f, 0.05f, true));
			Engine.Run(0.5f);

			Assert.Equal("cd", label.text);
		}

		[Fact]
		public void LoadingOverlayFadesInOnTimeAcrossASceneLoad()
		{
			LoadingAnimation loading = null;
			List<AnimatedAlpha> fades = null;
			Load(() =>
			{
				loading = Scene.Add<LoadingAnimation>("Loading");
				fades = Enumerable.Range(0, 2).Select(i => Scene.Add<AnimatedAlpha>("Fade" + i, loading.gameObject)).ToList();
				loading.Set("objs", fades);
			});

			// AnimaStart(1f) starts the fade, and Stage02 loads halfway through. 1.1 s after the
			// start both alphas read 1, so the fade finished across the load.
			loading.AnimaStart(1f);
			Engine.Run(0.5f);
			Engine.SceneBuilder = null;
			Engine.LoadScene("Stage02");
			Engine.Run(0.6f);

			Assert.Equal(new[] { 1f, 1f }, fades.Select(f => f.alpha));
		}

		[Fact]
		public void PointMarksMoveOnWithTheVideoReward()
		{
			PointManager manager = null;
			Load(() =>
			{
				manager = Scene.Add<PointManager>("PointManager");
				// All three mark lists get ten hidden marks. PointManager itself shows mark 0 at
				// start, and after the rewarded ad gives 1 point only mark 1 is shown.
				foreach (var marks in new[] { manager.points, manager.menupoints, manager.answerpoints })
					marks.AddRange(Ui.Objects("Mark", 10));
			});
			Assert.True(manager.points[0].activeSelf);

			UnityAdsUtility.UnityAdsShow();
			Engine.Step();

			Assert.Equal(1, PlayerPrefs.GetInt("Point"));
			Assert.Equal(new[] { 1 }, Enumerable.Range(0, 10).Where(i => manager.points[i].activeSelf));
			Assert.Empty(Engine.Errors);
		}
	}
}
