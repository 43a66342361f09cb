/*
 * Builds a Stage scene out of plain GameObjects for tests and drives it. Load fills the
 * build-scene list from SceneData and sets the ad modes in PlayerPrefs. It then hooks
 * Engine.SceneBuilder so that loading "StageNN" calls Build, and runs frames until the camera fade
 * ends and the manager has its UI. Build creates the camera, the UI root with its toolbar, menu,
 * text window, item boxes, PSI parts, fade and clear screens, and the rooms and up-screen prefabs
 * parsed from the spec strings. It adds the manager T last. The public fields keep what Build
 * made, and the playing helpers call into the manager and UI through them, running frames after
 * each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EscapeSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>What a "StageNN" scene holds, as the stage's code looks it up: the shared stage UI, the
	/// rooms with their stage objects, the up-screen prefabs with their objects, and GameManagerNN.
	/// Specs are "Name: object object; Name2: object" lists; "object+Type" adds a component.</summary>
	public class StageScene
	{
		/// <summary>
		/// Layer of everything under the UI root; 5 is Unity's built-in UI layer.
		/// </summary>
		public const int UILayer = 5;
		/// <summary>
		/// These fields are filled by Build while the scene loads, so they stay null until the
		/// scene builder has run.
		/// </summary>
		public BaseGameManager Manager;
		public UIManager UI;
		public ToolBar ToolBar;
		public Menu Menu;
		public TextWindow Text;
		public ItemManager Items;
		/// <summary>
		/// The six item boxes in creation order; Select searches them by item name.
		/// </summary>
		public List<ItemBox> Boxes = new List<ItemBox>();
		public PSIUI Psi;
		public GaugeManager Gauge;
		public UI.UIHintView HintView;
		public StageClear Clear;
		public UpScreenGroup Up;
		public StageGroup Stages;
		public Camera MainCamera;
		public Tutorial Tutorial;

		/// <summary>Every item sprite the stages put in an item box.</summary>
		static readonly string[] ItemSprites = Enumerable.Range(1, 25).SelectMany(n => new[] { "case_on", "wire", "wire_key", "bluetube", "handle", "can", "code", "cloth", "spray", "paper", "match", "key", "case", "light_bulb", "up_box", "weight_15", "weight_25", "weight_35", "knife", "bear", "egg", "lamp", "eraser", "card", "lemon", "lemon_cut", "testtube", "testtube_blue", "usb", "parts", "parts_1", "parts_2", "ice", "capsule", "memo", "trump", "key_in", "light", "exit" }.Select(i => "st" + n + "_item_" + i)).ToArray();

		/// <summary>Registers the scene and loads it as "StageNN"; runs until the stage has faded in.</summary>
		public static StageScene Load<T>(int stage, string rooms, string upscreens) where T : BaseGameManager
		{
			// Created before the builder lambda so the lambda fills this same instance, which Load
			// returns.
			var scene = new StageScene();
			// Cleared first so only the scenes listed in SceneData count as build scenes, without
			// names left over from an earlier test.
			Engine.BuildScenes.Clear();
			Engine.BuildScenes.AddRange(Resources.Load<SceneData>("SceneData").SceneInfos.Select(i => i.name));
			// The three ad placement modes are set before the load so they are in place when the
			// stage starts.
			PlayerPrefs.SetString("bannermode", "webview");
			PlayerPrefs.SetString("rectanglemode", "webview");
			PlayerPrefs.SetString("iconadmode", "webview");
			// "d2" pads to two digits: stage 1 gives "Stage01", stage 12 gives "Stage12".
			string name = "Stage" + stage.ToString("d2");
			Engine.SceneBuilder = s =>
			{
				// Only this stage's name is built; any other scene loaded later, such as Title
				// after leaving the stage, gets no objects from here.
				if (s == name) scene.Build<T>(stage, rooms, upscreens);
			};
			Engine.LoadScene(name);
			// Fails the test if, within 10 seconds, the fade is still on or the manager has no UI
			// yet.
			Assert.True(Engine.RunUntil(() => !CameraFade.IsActive && scene.Manager.GetUI != null, 10f));
			Engine.Run(0.5f);
			return scene;
		}

		/// <summary>
		/// A null parent puts the object at the scene root; the layer defaults to 0, which the
		/// stage objects keep.
		/// </summary>
		static GameObject Make(string name, GameObject parent = null, int layer = 0)
		{
			var go = Scene.Object(name, parent);
			go.layer = layer;
			return go;
		}

		/// <summary>
		/// The child takes its parent's layer, so parent must not be null.
		/// </summary>
		static T Add<T>(string name, GameObject parent) where T : Component
		{
			return Make(name, parent, parent.layer).AddComponent<T>();
		}

		/// <summary>"Name: a b+Type; Name2: c" as (name, objects).</summary>
		static IEnumerable<(string name, string[] objects)> Parse(string spec)
		{
			// Example: "Room01: Box Key+UISprite; Room02:" gives ("Room01", ["Box",
			// "Key+UISprite"]) and ("Room02", []). Empty parts are dropped, and a part without a
			// colon has no objects.
			return spec.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(part => part.Split(':'))
				.Select(p => (p[0].Trim(), p.Length > 1 ? p[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0]));
		}

		/// <summary>An object named before the first '+', with the components named after it.</summary>
		static GameObject Object(string spec, GameObject parent, params Type[] always)
		{
			// Example: "Key+UISprite" makes an object named "Key", adds the always types first,
			// and then adds UISprite.
			var parts = spec.Split('+');
			var go = Make(parts[0], parent, parent.layer);
			foreach (var t in always) go.AddComponent(t);
			foreach (var t in parts.Skip(1))
			{
				// A type name is looked up in the game's assembly, then in UILabel's assembly,
				// then in UnityEngine's assembly with the "UnityEngine." prefix.
				var type = typeof(BaseGameManager).Assembly.GetType(t) ?? typeof(UILabel).Assembly.GetType(t) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + t);
				var c = go.AddComponent(type);
				// Tweens are disabled so they do not play on their own when the scene starts.
				if (c is UITweener tween) tween.enabled = false;
			}
			return go;
		}

		/// <summary>
		/// Order matters: the rooms exist before StageGroup.Init gathers them, the PSI component
		/// exists before the hand tweens point at it, and the manager is added last, after every
		/// object it can look up.
		/// </summary>
		void Build<T>(int stage, string rooms, string upscreens) where T : BaseGameManager
		{
			var cameraobj = Make("Main Camera");
			cameraobj.tag = "MainCamera";
			cameraobj.transform.position = new Vector3(0, 0, -10);
			MainCamera = cameraobj.AddComponent<Camera>();
			Scene.AppliAd();
			Scene.Add<SceneMerge>("SceneMerge").Set("scenedata", Resources.Load<SceneData>("SceneData"));
			var pool = Scene.Add<ObjectPool>("ObjectPool");

			var root = Make("UI Root", null, UILayer);
			// The UI root sits 1000 units away from the stage objects at the origin.
			root.transform.position = new Vector3(1000, 0, 0);
			// GetComponent finds the Camera that adding UICamera brings with it.
			var uicamera = Add<UICamera>("Camera", root).GetComponent<Camera>();
			uicamera.transform.localPosition = new Vector3(0, 0, -10);

			// stage objects: rooms at 最深部 with their objects, and the blocker that stops stage taps
			var stagesobj = Make("StageGroup");
			// A 20 by 20 collider at z = -1, in front of the rooms, tagged "ObjColl".
			var blocker = Make("ObjColl", stagesobj);
			blocker.tag = "ObjColl";
			blocker.transform.localScale = new Vector3(20, 20, 1);
			blocker.transform.position = new Vector3(0, 0, -1);
			blocker.AddComponent<BoxCollider2D>();
			// The recovery object is put only into the first room: "Room01: Box" with stage 1
			// becomes "Room01: 回復St01 Box". The first room's spec therefore needs a colon.
			foreach (var (room, objects) in Parse(rooms.Insert(rooms.IndexOf(':') + 1, " 回復St" + stage.ToString("d2"))))
			{
				// Each room's location is 最深部, and its tag is the room name.
				var group = Add<StageEventGroup>(room, stagesobj).Set("_location", "最深部").Set("_tag", room);
				var bg = Make("BackGround", group.gameObject);
				bg.AddComponent<SpriteRenderer>();
				group.Set("background", bg.transform);
				// Every stage object gets StageObjEvent and SpriteRenderer before any component
				// named in its spec.
				foreach (var o in objects) Object(o, group.gameObject, typeof(StageObjEvent), typeof(SpriteRenderer));
			}
			Stages = stagesobj.AddComponent<StageGroup>();
			// Init is called here because the StageGroup is added only after its rooms exist.
			Stages.Init();

			// up-screens: the prefabs, and the screen background with its close button
			var upobj = Make("UpScreenGroup", root, UILayer);
			var upbg = Make("UpScreenBg", upobj, UILayer);
			upbg.tag = "UpScreenBg";
			Make("UpCloseButton", upbg, UILayer).AddComponent<BoxCollider2D>();
			var prefabs = Make("Prefabs", root, UILayer);
			// Kept inactive, as prefabs are, so the up-screen objects under it do not run in
			// place.
			prefabs.SetActive(false);
			var events = new List<UpScreenGroup.UpObjEvent>();
			// The MovieAd screen is always appended; with an empty upscreens the leading empty
			// part is dropped, leaving just MovieAd.
			foreach (var (screen, objects) in Parse(upscreens + "; MovieAd: MovieAdCheck"))
			{
				// For example, the screen "WallBoxRoom02St01" becomes the prefab
				// "UpWallBoxRoom02St01", the name NowUpScreenName reports.
				var prefab = Make("Up" + screen, prefabs, UILayer);
				foreach (var o in objects) Object(o, prefab, typeof(UIEventTrigger), typeof(BoxCollider2D));
				events.Add(new UpScreenGroup.UpObjEvent { prefabs = prefab });
			}
			// The list keeps the spec's order, with MovieAd last.
			Up = upobj.AddComponent<UpScreenGroup>().Set("upobjevent", events);

			// toolbar and menu
			var uiobj = Make("UIManager", root, UILayer);
			ToolBar = uiobj.AddComponent<ToolBar>();
			var top = new ToolBar.Top().Set("obj", Make("Top", uiobj, UILayer)).Set("menu_button", Make("MenuButton", uiobj, UILayer))
				.Set("stage_label", Add<UILabel>("StageLabel", uiobj)).Set("ticketcount_label", Add<UILabel>("Ticket", uiobj));
			var bottomobj = Make("Bottom", uiobj, UILayer);
			bottomobj.AddComponent<UIAnchor>();
			var bottom = new ToolBar.Bottom().Set("obj", bottomobj).Set("leftarrow", Add<UISprite>("Left", bottomobj))
				.Set("rightarrow", Add<UISprite>("Right", bottomobj)).Set("backarrow", Add<UISprite>("Back", bottomobj));
			ToolBar.Set("rocationName", Add<UILabel>("Location", uiobj)).Set("top", top).Set("bottom", bottom).Set("addcolection", Make("AddCollection", uiobj));
			var menuobj = Add<UISprite>("Menu", uiobj).gameObject;
			// The menu's three tweens start disabled and run for 0.3 seconds each.
			foreach (var tween in new UITweener[] { menuobj.AddComponent<TweenAlpha>(), menuobj.AddComponent<TweenWidth>(), menuobj.AddComponent<TweenHeight>() })
			{
				tween.enabled = false;
				tween.duration = 0.3f;
			}
			Menu = uiobj.AddComponent<Menu>().Set("menuobj", menuobj).Set("menubgcoll", Make("MenuBg", uiobj)).Set("closebutton", Make("MenuClose", uiobj))
				.Set("stage_label", Enumerable.Range(1, 25).Select(i => Make("Label" + i, menuobj)).ToList());
			UI = uiobj.AddComponent<UIManager>().Set("camera", uicamera).Set("toolbar", ToolBar).Set("menu", Menu);

			// text window
			var textobj = Make("TextWindow", root, UILayer);
			var frame = Make("Frame", textobj, UILayer);
			frame.AddComponent<BoxCollider2D>();
			var closebtn = Make("CloseButton", textobj, UILayer);
			Add<UILabel>("Label", closebtn);
			Text = textobj.AddComponent<TextWindow>().Set("textwindow", frame).Set("character", Make("Character", textobj))
				.Set("characters", Enumerable.Range(0, 6).Select(i => Make("Face" + i, textobj)).ToList())
				.Set("textlabel", Add<UILabel>("Text", frame)).Set("closebtn", closebtn).Set("sendbtn", Make("Send", textobj))
				.Set("ui_collbg", Make("UICollBg", textobj)).Set("next", Make("Next", textobj));

			// items
			var itemsobj = Make("ItemManager", root, UILayer);
			var boxes = Make("Boxes", itemsobj, UILayer);
			var atlas = Make("Atlas", itemsobj).AddComponent<UIAtlas>();
			// ItemSprites holds 25 × 39 = 975 names such as "st1_item_case_on", with unpadded
			// stage numbers, so the atlas has a sprite for any item a box is given.
			atlas.spriteList = ItemSprites.Select(n => new UISpriteData { name = n }).ToList();
			// Six boxes, ItemBox1 to ItemBox6, each with a collider, an item sprite on this atlas
			// and a frame.
			for (int i = 1; i <= 6; i++)
			{
				var box = Add<ItemBox>("ItemBox" + i, boxes);
				box.gameObject.AddComponent<BoxCollider2D>();
				var sprite = Add<UISprite>("Item", box.gameObject);
				sprite.atlas = atlas;
				Boxes.Add(box.Set("item", sprite).Set("active_frame", Add<UISprite>("Frame", box.gameObject)));
			}
			// ItemManager is pointed at the parent of the six boxes.
			Items = itemsobj.AddComponent<ItemManager>().Set("itembox_obj", boxes.transform);

			// psychic powers, gauge and hints
			var psiobj = Make("PSIUI", root, UILayer);
			Gauge = Add<GaugeManager>("Gauge", psiobj);
			Gauge.psipoint = Add<UILabel>("Point", psiobj);
			Gauge.psigauge = Make("GaugeBar", psiobj);
			var hintobj = Make("HintView", psiobj, UILayer);
			var scroll = Add<UIScrollView>("Scroll", hintobj);
			scroll.gameObject.AddComponent<UIPanel>();
			// Hint text is split at each newline.
			var dl = Add<HintTextDL>("HintTextDL", hintobj).Set("splittags", new List<string> { "\n" });
			HintView = hintobj.AddComponent<UI.UIHintView>().Set("editor_button", Add<UIButton>("Editor", hintobj)).Set("body", Make("Body", hintobj))
				.Set("scrollview", scroll).Set("center", Add<UICenterOnChild>("Center", hintobj)).Set("textlabel", Add<UILabel>("HintText", hintobj))
				.Set("hinttextdl", dl);
			Psi = psiobj.AddComponent<PSIUI>();
			// Makes a PSI part on the UI layer; any tween added to it is disabled and given 0.3
			// seconds, like the menu's tweens.
			GameObject Part(string n, params Type[] types)
			{
				var go = Make(n, psiobj, UILayer);
				foreach (var t in types)
					if (go.AddComponent(t) is UITweener tw)
					{
						tw.enabled = false;
						tw.duration = 0.3f;
					}
				return go;
			}
			var hands = Enumerable.Range(0, 3).Select(i => Part("Hand" + i, typeof(UI2DSprite), typeof(TweenPosition))).ToList();
			// When each hand's position tween finishes, it calls HandTweenEnd on Psi, which is why
			// Psi is added before the hands.
			hands.ForEach(h => h.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(Psi, "HandTweenEnd")));
			// This gives 4 menu entries, 4 selects, 3 + 3 hint labels, 3 hands and 3 effects. The
			// field names are set as they stand.
			Psi.Set("psis", Part("Psis")).Set("helps", Part("Help")).Set("hints", Part("Hints")).Set("hintwindow", Part("HintWindow"))
				.Set("psimenu", Enumerable.Range(0, 4).Select(i => Part("PsiMenu" + i, typeof(BoxCollider2D), typeof(TweenPosition))).ToList())
				.Set("psiselects", Enumerable.Range(0, 4).Select(i => Part("PsiSelect" + i, typeof(BoxCollider2D))).ToList())
				.Set("hintlanels", Enumerable.Range(0, 3).Select(i => Part("HintLabel" + i, typeof(UI2DSprite), typeof(BoxCollider2D), typeof(TweenPosition))).ToList())
				.Set("hintlanels2", Enumerable.Range(0, 3).Select(i => Part("HintLabel2" + i, typeof(UI2DSprite))).ToList())
				.Set("psihand", hands)
				.Set("psieffect", new List<GameObject> { Part("Effect0", typeof(UI2DSprite), typeof(TweenAlpha), typeof(TweenScale)), Part("Effect1", typeof(UI2DSprite), typeof(Animator)), Part("Effect2", typeof(UI2DSprite), typeof(TweenAlpha)) })
				.Set("path", new List<string> { "hint" }).Set("gaugemana", Gauge).Set("canamount", Add<UILabel>("Cans", psiobj))
				.Set("menubtn", Part("MenuButton", typeof(BoxCollider2D))).Set("hintview", HintView).Set("toolbar", ToolBar);

			// fade and clear screen
			var fadeobj = Make("FadeManager", root, UILayer);
			Make("Boy", fadeobj);
			fadeobj.AddComponent<FadeManager>().Set("ngui", Add<UI2DSprite>("Fade", fadeobj)).Set("nowloading_label", Add<UILabel>("NowLoading", fadeobj));
			var clearobj = Make("StageClear", root, UILayer);
			var clearbody = Make("Clear", clearobj, UILayer);
			var clearbutton = Add<UI2DSprite>("ClearButton", clearbody);
			clearbutton.gameObject.AddComponent<BoxCollider2D>();
			// The clear screen's body holds its background and its collider button; there are 25
			// stage labels, ClearLabel1 to ClearLabel25.
			Clear = clearobj.AddComponent<StageClear>()
				.Set("clearobj", new StageClear.ClearObj { obj = clearbody, bg = Add<UI2DSprite>("ClearBg", clearbody).gameObject, button = clearbutton })
				.Set("bgcoll", Make("ClearBgColl", clearobj)).Set("jointobj", Make("Joint", clearobj))
				.Set("stage_label", Enumerable.Range(1, 25).Select(i => Make("ClearLabel" + i, clearobj)).ToList());

			// the stage's manager, with the input, background effect and common room events under it
			var managerobj = Make(typeof(T).Name);
			// The tap effect lives under the inactive Prefabs object, as the up-screen prefabs do.
			var tapprefab = Make("TapEffect", prefabs);
			tapprefab.AddComponent<AnimatorCompleted2DToPool>();
			// Taps are checked only against the single layer named "StageObj"; the mask is 1
			// shifted by that layer's index.
			Add<InputEventTrigger>("Input", managerobj).Set("taplayers", new LayerMask { value = 1 << LayerMask.NameToLayer("StageObj") }).Set("tapprefab", tapprefab);
			Add<BackGroundEffect>("BackGroundEffect", managerobj).Set("haze", new[] { Make("HazeTop").transform, Make("HazeBottom").transform });
			var common = Add<CommonMethod>("CommonMethod", managerobj).gameObject;
			// Each CommonTags entry adds the EscapeSystem class of that name, found by reflection,
			// with one Options per tag. A name with no such class gives no type.
			foreach (var (bg, tags) in CommonTags)
				((BaseBgMethod)common.AddComponent(typeof(BaseBgMethod).Assembly.GetType("EscapeSystem." + bg))).Set("eventtags", tags.Select(t => new BaseBgMethod.Options(t)).ToList());
			Manager = managerobj.AddComponent<T>();
			// DeclaredOnly takes only T's own fields. Each non-public GameObject field marked
			// SerializeField gets an inactive placeholder of the same name under the UI root.
			foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.FieldType == typeof(GameObject) && f.GetCustomAttribute<SerializeField>() != null)
				{
					var placeholder = Make(f.Name, root, UILayer);
					placeholder.SetActive(false);
					f.SetValue(Manager, placeholder);
				}
			// Only stage 1's manager gets a tutorial. It is built on the placeholder in its
			// tutorial_page field, with three pages.
			if (typeof(T) == typeof(GameManager01))
			{
				var page = (GameObject)Manager.Get("tutorial_page");
				Tutorial = page.AddComponent<Tutorial>().Set("tutorial", page).Set("pageobj", page).Set("next_button", Make("Next", page))
					.Set("prev_button", Make("Prev", page)).Set("close_button", Make("Close", page)).Set("pagelist", Enumerable.Range(0, 3).Select(i => Make("Page" + i, page)).ToList());
			}
		}

		/// <summary>The room event tags each EscapeSystem method class fires.</summary>
		static readonly (string bg, string[] tags)[] CommonTags =
		{
			("Bg01Method", new[] { "自動販売機Room01", "ゴミ箱Room01", "掲示板Room01", "箱Room01" }),
			("Bg02Method", new[] { "棚壁Room02", "ケースRoom02", "棚高Room02", "棚高閉Room02", "棚高開Room02", "ベンチRoom02" }),
			("Bg03Method", new[] { "机Room03", "キャビネットRoom03", "キャビネット閉Room03", "キャビネット開Room03", "Room04へ移動", "Room05へ移動", "ロック部屋" }),
			("Bg04Method", new[] { "スクリーンRoom04", "机左Room04", "机左閉Room04", "机左開Room04", "机右Room04", "机右閉Room04", "机右開Room04" }),
			("Bg05Method", new[] { "張り紙Room05", "箱Room05", "棚Room05", "Room06移動" }),
			("Bg06Method", new[] { "机Room06", "机閉めRoom06", "机開けRoom06", "通気口Room06", "通気口閉めRoom06", "通気口開けRoom06", "Room7移動" }),
			("Bg07Method", new[] { "ダンボールRoom07", "窓Room07", "通気口Room07", "通気口閉めRoom07", "通気口開けRoom07" }),
			("Bg08Method", new[] { "ベンチRoom08", "壁収納Room08", "壁収納閉めRoom08", "壁収納開けRoom08" }),
		};

		#region playing
		/// <summary>Runs frames for a while, as the player waits.</summary>
		public void Wait(float seconds = 0.5f) { Engine.Run(seconds); }

		/// <summary>Calls a public handler of the stage's manager, as a scene's EventDelegate does, and runs frames.</summary>
		public StageScene Tap(string handler, float wait = 0.5f)
		{
			// Execute returns false when the handler cannot be called; the handler's name becomes
			// the failure message.
			Assert.True(new EventDelegate(Manager, handler).Execute(), handler);
			Wait(wait);
			return this;
		}

		/// <summary>The text the window shows now.</summary>
		public string Said { get { return Text.TextLabel; } }

		/// <summary>Reads the text shown and closes the window.</summary>
		public string Read()
		{
			// The text is taken before the taps, which may change or close the window.
			string text = Said;
			Text.OnTextWindowFrame();
			Wait(0.2f);
			// The close button is pressed only if tapping the frame brought it up.
			if (Text.IsCloseButtonActive) Text.OnTextWindowClose();
			Wait(0.2f);
			return text;
		}

		/// <summary>Chooses a power in the PSI menu: 0 none, 1 clairvoyance, 2 psychokinesis, 3 electricity.</summary>
		public void Power(int power)
		{
			// Opens the PSI menu first. Then 0 to 3 picks the handler from the array, and any
			// other value throws IndexOutOfRangeException.
			Psi.onpsi();
			new[] { (Action)Psi.onnonpsi, Psi.onclairvoyance, Psi.onpsychokinesis, Psi.onelekinesis }[power]();
			Wait(0.5f);
		}

		/// <summary>Selects the item in its box (the first tap on the box).</summary>
		public void Select(string item)
		{
			// First throws InvalidOperationException when no box holds the item.
			var box = Boxes.First(b => b.ItemName == item);
			box.OnItem();
			Wait(0.2f);
		}

		/// <summary>Taps a handler the given number of times, as on a dial.</summary>
		public StageScene Taps(string handler, int count, float wait = 0.1f)
		{
			// Each tap runs its own wait; a count of 0 taps nothing.
			for (int i = 0; i < count; i++) Tap(handler, wait);
			return this;
		}

		public GameObject UpObject(string name) { return UpScreenGroup.GetUpObject(name); }

		/// <summary>Hides up-objects the scene holds hidden until the stage shows them.</summary>
		public StageScene Hide(params string[] upobjects)
		{
			foreach (var name in upobjects) UpObject(name).SetActive(false);
			return this;
		}

		/// <summary>A dial tenkey's objects: per dial its Btn0NUp/Btn0NUnder buttons and its digits Tenkey0N_00..09.</summary>
		public static string Tenkey(int dials)
		{
			// Tenkey(1) gives "Btn01Up Btn01Under Tenkey01_00 … Tenkey01_09", which is 12 names
			// per dial.
			return string.Join(" ", Enumerable.Range(1, dials).SelectMany(i => new[] { "Btn0" + i + "Up", "Btn0" + i + "Under" }
				.Concat(Enumerable.Range(0, 10).Select(d => "Tenkey0" + i + "_0" + d))));
		}

		/// <summary>Closes the open up-screen with its close button, and runs until the stage's clear screen shows when asked.</summary>
		public void CloseUp()
		{
			Up.OnUpScreenClose();
			Wait(0.5f);
		}

		/// <summary>The stage's clear: the clear screen shows and the keys and the server log are saved.</summary>
		public void AssertCleared(int stage, int postsbefore)
		{
			// Example for stage 3: the clear screen shows within 10 seconds, "ステージ4_解放" and
			// "ステージ3_クリア" are 1, and "クリア" is 3.
			Assert.True(Engine.RunUntil(() => Clear.IsActive, 10f), "clear screen");
			Assert.Equal(1, PlayerPrefs.GetInt("ステージ" + (stage + 1) + "_解放"));
			Assert.Equal(1, PlayerPrefs.GetInt("ステージ" + stage + "_クリア"));
			Assert.Equal(stage, PlayerPrefs.GetInt("クリア"));
			Wait(0.2f);
			// Only posts sent after the first postsbefore are counted, and Single requires exactly
			// one clear_update post among them.
			var post = GameTest.Server.Posts.Skip(postsbefore).Single(p => p.path == "/psi/clear_update.php");
			Assert.Equal(stage.ToString(), post.fields["clearstage"]);
		}
		#endregion
	}
}
