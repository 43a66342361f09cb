/*
 * Acts as the scene-wide game controller for an escape game: it caches the UI, text, fade, item
 * and stage singletons, plays dialog text as coroutines, and answers named tap events with zoomed
 * views ("up screens"), sounds and text. Start fixes the order: gather components and singletons,
 * SetText, GameInit (register tap handlers), the Init coroutine, GetUI.Init, IFade, then release
 * the camera fade lock. Each text sequence is an enumerator stored by tag in textsend; every
 * AddToStart call first stops all stored ones, so a new sequence never runs over an older stored
 * one. uptext remembers which text to replay when an up screen closes, and OnUpScreenClose reads
 * it back. Virtual hooks with empty or false defaults are left for subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EscapeSystem;
using static TextData;
using static TextData.Data;
using static TextData.Data.Content;
using System;

public class BaseGameManager : Singleton<BaseGameManager>
{
	public PointManager pointManager;
	#region MonoBehaviour
	/// <summary>
	/// input, stagefade and bgeffect are found among this object's children in Start, so
	/// OnBackGround called before Start runs has no input to use.
	/// </summary>
	protected InputEventTrigger input;
	protected BackGroundEffect bgeffect;
	protected StageFade stagefade;
	/// <summary>
	/// Maps a text tag to the enumerator of its send coroutine, so it can be stopped or started
	/// again by tag. Entries are overwritten or kept but never removed. Starting a stored
	/// enumerator again continues from where it stopped rather than from its first line.
	/// </summary>
	protected Dictionary<string, IEnumerator> textsend = new Dictionary<string, IEnumerator>();
	/// <summary>
	/// Maps "Up" plus an object name to the text tag to replay when that up screen closes.
	/// Common-table tags carry a "_common" suffix, e.g. obj_name "Box" with common tag "箱" stores
	/// "UpBox" → "箱_common".
	/// </summary>
	protected Dictionary<string, string> uptext = new Dictionary<string, string>();
	#endregion
	#region Property
	/// <summary>
	/// Every property in this region is assigned in Start and is null until then.
	/// </summary>
	public UIManager GetUI { get; private set; }
	public TextWindow GetTextWindow { get; private set; }
	public TextData GetCommonText { get; private set; }
	public TextData GetStageText { get; private set; }
	public FadeManager GetFade { get; private set; }
	public ItemManager GetItem { get; private set; }
	public StageGroup GetStageGroup { get; private set; }
	public UpScreenGroup GetUpScreen { get; private set; }
	public StageClear GetStageClear { get; private set; }
	public PSIUI GetPsi { get; private set; }
	#endregion
	#region Pause
	public bool IsPause { get; protected set; }
	/// <summary>
	/// A resume only shows a full-screen ad when a pause was recorded first, so repeated resume
	/// calls without a pause between them show nothing. The ad is skipped when no AdManager
	/// instance exists.
	/// </summary>
	protected virtual void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			if (!IsPause)
			{
				IsPause = true;
			}
		}
		else
		{
			if (IsPause)
			{
				IsPause = false;
				if (Singleton<AdManager>.Instance != null)
				{
					Singleton<AdManager>.Instance.FullScreenAdShow();
				}
			}
		}
	}
	#endregion
	#region Tween風移動設定
	/// <summary>
	/// Bundles a GameObject's transform with its sprite and tween components; a component the
	/// object lacks leaves its field null.
	/// </summary>
	[Serializable]
	protected struct TweenObj
	{
		public Transform transform;
		public SpriteRenderer render;
		public TweenPosition pos;
		public TweenColor color;
	}
	protected TweenObj GetTweenObj(GameObject obj)
	{
		return new TweenObj { transform = obj.transform, render = obj.GetComponent<SpriteRenderer>(), pos = obj.GetComponent<TweenPosition>(), color = obj.GetComponent<TweenColor>() };
	}
	#endregion
	#region テキスト設定
	/// <summary>
	/// Returns the enumerator from TextWindow.TextSend without starting it here; the AddToStart
	/// methods hand it to StartCoroutine.
	/// </summary>
	protected IEnumerator GetStageTextSend(List<Line> data, float sendtime = 0, bool isend_uicoll = false,bool is_closebutton = true ,Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		return GetTextWindow.TextSend(data, sendtime, isend_uicoll,is_closebutton, startmethod, endmethod);
	}
	protected IEnumerator GetStageTextSend(string texttag, float sendtime = 0, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		var data = GetStageText.GetText(texttag);
		return GetStageTextSend(data, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod);
	}
	/// <summary>
	/// Behaves the same as the list overload of GetStageTextSend. Only the string overloads differ,
	/// in which table they read.
	/// </summary>
	protected IEnumerator GetCommonTextSend(List<Line> data, float sendtime = 0, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		return GetTextWindow.TextSend(data, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod);
	}
	protected IEnumerator GetCommonTextSend(string texttag, float sendtime = 0, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		// The common table is read through a two-argument GetText with a leading 0, unlike the
		// single-argument stage lookup.
		var data = GetCommonText.GetText(0, texttag);
		return GetCommonTextSend(data, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod);
	}
	#region MethodControll
	/// <summary>
	/// Adds the tag if new. Otherwise it replaces the stored enumerator only when the two
	/// GetHashCode values differ, so an enumerator with an equal hash leaves the stored one in
	/// place.
	/// </summary>
	protected void AddTextSend(string texttag, IEnumerator sendmethod)
	{
		if (!textsend.ContainsKey(texttag))
		{
			textsend.Add(texttag, sendmethod);
		}
		else
		{
			if (textsend[texttag].GetHashCode() != sendmethod.GetHashCode())
			{
				textsend[texttag] = sendmethod;
			}
		}
	}
	/// <summary>
	/// Each AddToStart overload follows the same order: stop every stored sequence, store the new
	/// enumerator, then start it from the dictionary and return the Coroutine. Stopping first
	/// matters because AddTextSend may replace the old enumerator, which would then be out of the
	/// dictionary and out of reach of AllStopSendMethod. The tag-only overloads default sendtime to
	/// 0.
	/// </summary>
	protected Coroutine AddToStartStageTextSend(string texttag, float sendtime = 0, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		AllStopSendMethod();
		AddTextSend(texttag, GetStageTextSend(texttag, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod));
		return StartCoroutine(textsend[texttag]);
	}
	/// <summary>
	/// Unlike the tag-only stage overload, this overload and the obj_name stage overloads default
	/// sendtime to 0.02f.
	/// </summary>
	protected Coroutine AddToStartStageTextSend(List<Line> data, string texttag, float sendtime = 0.02f, bool isend_uicoll = false,bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		AllStopSendMethod();
		AddTextSend(texttag, GetStageTextSend(data, sendtime, isend_uicoll, is_closebutton , startmethod, endmethod));
		return StartCoroutine(textsend[texttag]);
	}
	/// <summary>
	/// When obj_name is non-empty, the stage tag is also recorded bare under "Up"+obj_name, so
	/// closing that up screen replays it. A null or empty obj_name records nothing.
	/// </summary>
	protected Coroutine AddToStartStageTextSend(string obj_name, string texttag, float sendtime = 0.02f, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		AllStopSendMethod();
		if (!string.IsNullOrEmpty(obj_name))
		{
			string key = string.Format("Up{0}",obj_name);
			if (!uptext.ContainsKey(key))
			{
				uptext.Add(key, texttag);
			}
			else
			{
				uptext[key] = texttag;
			}
		}
		AddTextSend(texttag, GetStageTextSend(texttag, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod));
		return StartCoroutine(textsend[texttag]);
	}
	protected Coroutine AddToStartStageTextSend(List<Line> data,string obj_name, string texttag, float sendtime = 0.02f, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		AllStopSendMethod();
		if (!string.IsNullOrEmpty(obj_name))
		{
			string key = string.Format("Up{0}",obj_name);
			if (!uptext.ContainsKey(key))
			{
				uptext.Add(key, texttag);
			}
			else
			{
				uptext[key] = texttag;
			}
		}
		AddTextSend(texttag, GetStageTextSend(data, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod));
		return StartCoroutine(textsend[texttag]);
	}
	protected Coroutine AddToStartCommonTextSend(string texttag, float sendtime = 0, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		AllStopSendMethod();
		AddTextSend(texttag, GetCommonTextSend(texttag, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod));
		return StartCoroutine(textsend[texttag]);
	}
	protected Coroutine AddToStartCommonTextSend(List<Line> data, string texttag, float sendtime = 0, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		AllStopSendMethod();
		AddTextSend(texttag, GetCommonTextSend(data, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod));
		return StartCoroutine(textsend[texttag]);
	}
	/// <summary>
	/// Records the tag with "_common" appended, e.g. tag "棚" becomes "棚_common". OnUpScreenClose
	/// uses the suffix to pick the common table. Common-text sendtime defaults to 0 in all four
	/// overloads.
	/// </summary>
	protected Coroutine AddToStartCommonTextSend(string obj_name, string texttag, float sendtime = 0, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		AllStopSendMethod();
		if (!string.IsNullOrEmpty(obj_name))
		{
			string key = string.Format("Up{0}",obj_name);
			if (!uptext.ContainsKey(key))
			{
				uptext.Add(key, string.Format("{0}_common",texttag));
			}
			else
			{
				uptext[key] = string.Format("{0}_common",texttag);
			}
		}
		AddTextSend(texttag, GetCommonTextSend(texttag, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod));
		return StartCoroutine(textsend[texttag]);
	}
	protected Coroutine AddToStartCommonTextSend(List<Line> data,string obj_name, string texttag, float sendtime = 0, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
	{
		AllStopSendMethod();
		if (!string.IsNullOrEmpty(obj_name))
		{
			string key = string.Format("Up{0}",obj_name);
			if (!uptext.ContainsKey(key))
			{
				uptext.Add(key, string.Format("{0}_common",texttag));
			}
			else
			{
				uptext[key] = string.Format("{0}_common",texttag);
			}
		}
		AddTextSend(texttag, GetCommonTextSend(data, sendtime, isend_uicoll, is_closebutton, startmethod, endmethod));
		return StartCoroutine(textsend[texttag]);
	}
	/// <summary>
	/// Always stops all stored sequences first. An unknown tag therefore leaves nothing running.
	/// </summary>
	protected void StartSendMethod(string texttag)
	{
		AllStopSendMethod();
		if (textsend.ContainsKey(texttag))
		{
			StartCoroutine(textsend[texttag]);
		}
	}
	protected void StopSendMethod(string texttag)
	{
		if (textsend.ContainsKey(texttag))
		{
			StopCoroutine(textsend[texttag]);
		}
	}
	/// <summary>
	/// Iterates over a ToList copy of the dictionary and calls StopCoroutine on every stored
	/// enumerator, running or not. The entries themselves stay.
	/// </summary>
	protected void AllStopSendMethod()
	{
		textsend.ToList().ForEach(method => StopCoroutine(method.Value));
	}
	#endregion
	#endregion
	#region Stage
	/// <summary>
	/// カーソルが左側面にある時の処理
	/// </summary>
	public virtual void OnStageMoveed()
	{

	}
	/// <summary>
	/// 左側面を押下したときの処理
	/// </summary>
	/// <returns></returns>
	public virtual bool OnLeftMove()
	{
		return false;
	}
	/// <summary>
	/// 右側面を押下した時の処理
	/// </summary>
	/// <returns></returns>
	public virtual bool OnRightMove()
	{
		return false;
	}
	/// <summary>
	/// The base implementation handles nothing and returns false, like the other move hooks above.
	/// </summary>
	public virtual bool OnBackMove()
	{
		return false;
	}
	/// <summary>
	/// Sets the location and active stage, resets the toolbar, and sets IsObjColl true before the
	/// 1.5-second fade coroutine starts.
	/// </summary>
	private void MoveStage(string locationname, string stagetag, Action action = null, Action endaction = null)
	{
		GetStageGroup.SetLocation(locationname);
		GetStageGroup.ActiveStage(stagetag);
		GetUI.GetToolBar.Init();
		GetStageGroup.IsObjColl = true;
		StartCoroutine(IMoveStage(1.5f, action, endaction));
	}
	/// <summary>
	/// Waits for the black fade to finish. If endaction is supplied, it runs instead of clearing
	/// IsObjColl, so that action is then responsible for resetting it.
	/// </summary>
	private IEnumerator IMoveStage(float wait, Action action, Action endaction)
	{
		yield return StartCoroutine(GetFade.TransFade(wait, action, Color.black, 0));
		if (endaction != null)
		{
			endaction();
		}
		else
		{
			GetStageGroup.IsObjColl = false;
		}
	}
	protected void Cache()
	{
		var transform = base.transform;
	}
	#endregion
	#region UIManager
	/// <summary>
	/// Stores the item's frame state in Session under the item's name.
	/// </summary>
	public virtual void OnItem(ItemBox itembox)
	{
		Session.SetBoolean(itembox.ItemName, itembox.IsActiveFrame);
	}
	/// <summary>
	/// The itembox argument is not read; only the item counts are reinitialised.
	/// </summary>
	public virtual void ItemUpScreen(ItemBox itembox)
	{
		GetItem.ItemCountInit();
	}
	/// <summary>
	/// UpScreenGroupのStackCloseメソッドの中で継承させる
	/// </summary>
	/// <param name="upscreen_name"></param>
	public virtual void OnUpScreenClose(string upscreen_name)
	{
		// upscreen_name is looked up as given, so it has to match a stored key in "Up"+obj_name
		// form. Contains matches "_common" anywhere in the tag, and Replace removes every
		// occurrence: "箱_common" replays common tag "箱", while a bare tag replays from the stage
		// table. Replaying goes through the tag-only overloads, so it records nothing new in
		// uptext.
		if (uptext.ContainsKey(upscreen_name))
		{
			var isCommon = uptext[upscreen_name].Contains("_common");
			if (isCommon)
			{
				AddToStartCommonTextSend(uptext[upscreen_name].Replace("_common",string.Empty));
			}
			else
			{
				AddToStartStageTextSend(uptext[upscreen_name]);
			}
		}
	}
	public virtual void TutorialFinish()
	{

	}
	#endregion
	#region Active
	/// <summary>
	/// Swaps which of the two objects is active. Default active → default off, new on. Default
	/// inactive and new active → swapped back. Both inactive → unchanged. Both active → only the
	/// default is turned off.
	/// </summary>
	protected void ActiveChange(GameObject defaultobj, GameObject newobj)
	{
		if (defaultobj.activeSelf)
		{
			defaultobj.SetActive(false);
			newobj.SetActive(true);
		}
		else
		{
			if (newobj.activeSelf)
			{
				defaultobj.SetActive(true);
				newobj.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Toggles visibility of the sprite without touching its GameObject.
	/// </summary>
	protected void RenderChange(SpriteRenderer sprite)
	{
		sprite.enabled = !sprite.enabled;
	}
	public virtual void OnBackGround()
	{
		input.TapEffect();
	}
	#endregion
	#region Escape
	/// <summary>
	/// 逃げるアイコンを押下した際の行動
	/// </summary>
	public virtual void EscapeIconClose()
	{

	}
	#endregion
	#region 脱出ゲーム追加関数
	#region 変数系
	public Variable variable { get; private set; }
	#endregion
	#region Method
	protected CommonMethod commonMethod { get; private set; }
	/// <summary>
	/// Must run after the singletons are cached in Start, because the handlers it registers use
	/// GetUpScreen, GetUI and GetStageGroup. Each string is the key that SetEvent pairs with its
	/// handler. Two keys can share one behaviour, e.g. both box taps open "All_Box".
	/// </summary>
	private void GameInit()
	{
		variable = GetComponentInChildren<Variable>();
		commonMethod = GetComponentInChildren<CommonMethod>();
		commonMethod.Init(Singleton<BaseGameManager>.Instance);
		// Room moves pass true, so the bottom toolbar is shown after arriving.
		commonMethod.SetEvent("Room04へ移動", () => Movecontroller("2階", "Room04", true));
		commonMethod.SetEvent("Room05へ移動", () => Movecontroller("倉庫", "Room05", true));
		commonMethod.SetEvent("Room06移動", () => Movecontroller("独房", "Room06", true));
		commonMethod.SetEvent("Room7移動", () => Movecontroller("出口", "Room07", true));
		commonMethod.SetEvent("自動販売機Room01", TapEnergyDrinkRoom01);
		commonMethod.SetEvent("ゴミ箱Room01", TapDustBoxRoom01);
		commonMethod.SetEvent("掲示板Room01", TapSignBoardRoom01);
		commonMethod.SetEvent("箱Room01", TapBoxRoom01);
		commonMethod.SetEvent("棚壁Room02", TapShelfWallRoom02);
		commonMethod.SetEvent("ケースRoom02", TapCaseRoom02);
		commonMethod.SetEvent("棚高Room02", TapShelfHighRoom02);
		commonMethod.SetEvent("棚高閉Room02", TapUpShelfHighRoom02);
		commonMethod.SetEvent("棚高開Room02", TapUpShelfHighOpenRoom02);
		commonMethod.SetEvent("ベンチRoom02", TapBenchRoom02);
		commonMethod.SetEvent("机Room03", TapDeskRoom03);
		commonMethod.SetEvent("キャビネットRoom03", TapShelfRoom03);
		commonMethod.SetEvent("キャビネット閉Room03", TapUpShelfRoom03);
		commonMethod.SetEvent("キャビネット開Room03", TapUpShelfOpenRoom03);
		commonMethod.SetEvent("ロック部屋", TapLockRoom);
		commonMethod.SetEvent("スクリーンRoom04", TapScreenRoom04);
		commonMethod.SetEvent("机左Room04", TapDeskShelfLeftRoom04);
		commonMethod.SetEvent("机左閉Room04", TapUpDeskShelfLeftRoom04);
		commonMethod.SetEvent("机左開Room04", TapUpDeskShelfLeftOpenRoom04);
		commonMethod.SetEvent("机右Room04", TapDeskShelfRightRoom04);
		commonMethod.SetEvent("机右閉Room04", TapUpDeskShelfRightRoom04);
		commonMethod.SetEvent("机右開Room04", TapUpDeskShelfRightOpenRoom04);
		commonMethod.SetEvent("張り紙Room05", TapPaperRoom5);
		commonMethod.SetEvent("箱Room05", TapBoxRoom05);
		commonMethod.SetEvent("棚Room05", TapShelfRoom05);
		commonMethod.SetEvent("机Room06", TapDeskRoom06);
		commonMethod.SetEvent("机閉めRoom06", TapUpDeskRoom06);
		commonMethod.SetEvent("机開けRoom06", TapUpDeskOpenRoom06);
		commonMethod.SetEvent("通気口Room06", TapDrawerRoom06);
		commonMethod.SetEvent("通気口閉めRoom06", TapUpDrawerRoom06);
		commonMethod.SetEvent("通気口開けRoom06", TapUpDrawerOpenRoom06);
		commonMethod.SetEvent("ダンボールRoom07", TapCardboardRoom07);
		commonMethod.SetEvent("窓Room07", TapWindowRoom07);
		commonMethod.SetEvent("通気口Room07", TapDrawerRoom07);
		commonMethod.SetEvent("通気口閉めRoom07", TapUpDrawerRoom07);
		commonMethod.SetEvent("通気口開けRoom07", TapUpDrawerOpenRoom07);
		commonMethod.SetEvent("ベンチRoom08", TapBenchRoom08);
		commonMethod.SetEvent("壁収納Room08", TapWallShelfRoom08);
		commonMethod.SetEvent("壁収納閉めRoom08", TapUpWallShelfRoom08);
		commonMethod.SetEvent("壁収納開けRoom08", TapUpWallShelfOpenRoom08);
	}
	#region Room01
	private void TapEnergyDrinkRoom01()
	{
		// Opens the up screen, then starts common text through the tag-only overload. Nothing is
		// stored in uptext, so closing this screen replays no text.
		GetUpScreen.OnUpScreen("Room01_Recovery", true);
		AddToStartCommonTextSend("自販機");
	}
	private void TapDustBoxRoom01()
	{
		GetUpScreen.OnUpScreen("Room01_Trash_Can", true);
		AddToStartCommonTextSend("ゴミ箱");
	}
	private void TapSignBoardRoom01()
	{
		GetUpScreen.OnUpScreen("Room01_Paper", true);
		AddToStartCommonTextSend("掲示板");
	}
	private void TapBoxRoom01()
	{
		GetUpScreen.OnUpScreen("All_Box", true);
		AddToStartCommonTextSend("箱");
	}
	#endregion
	#region Room02
	private void TapShelfWallRoom02()
	{
		GetUpScreen.OnUpScreen("WallShelfRoom02", true);
		AddToStartCommonTextSend("壁棚");
	}
	private void TapCaseRoom02()
	{
		GetUpScreen.OnUpScreen("WallBoxRoom02", true);
		AddToStartCommonTextSend("壁箱");
	}
	private void TapShelfHighRoom02()
	{
		GetUpScreen.OnUpScreen("HighShelfRoom02", true);
		AddToStartCommonTextSend("高棚");
	}
	/// <summary>
	/// Plays the shelf sound, then calls SelectUpScreenClose and OnUpScreen with the same screen
	/// name, in that order. No text is started.
	/// </summary>
	private void TapUpShelfHighRoom02()
	{
		AudioController.Play("shelf");
		GetUpScreen.SelectUpScreenClose("HighShelfOpenRoom02");
		GetUpScreen.OnUpScreen("HighShelfOpenRoom02", true);
	}
	/// <summary>
	/// Same sequence as the handler above but for "HighShelfRoom02"; the two handlers are
	/// registered under the closed and open event keys.
	/// </summary>
	private void TapUpShelfHighOpenRoom02()
	{
		AudioController.Play("shelf");
		GetUpScreen.SelectUpScreenClose("HighShelfRoom02");
		GetUpScreen.OnUpScreen("HighShelfRoom02", true);
	}

	private void TapBenchRoom02()
	{
		GetUpScreen.OnUpScreen("AllBench", true);
		AddToStartCommonTextSend("ベンチ");
	}
	#endregion
	#region Room03
	private void TapDeskRoom03()
	{
		GetUpScreen.OnUpScreen("DeskRoom03", true);
		AddToStartCommonTextSend("机03");
	}
	private void TapShelfRoom03()
	{
		GetUpScreen.OnUpScreen("DrawerCloseRoom03", true);
		AddToStartCommonTextSend("チェスト");
	}
	private void TapUpShelfRoom03()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03");
		GetUpScreen.OnUpScreen("DrawerOpenRoom03", true);
	}
	private void TapUpShelfOpenRoom03()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DrawerCloseRoom03");
		GetUpScreen.OnUpScreen("DrawerCloseRoom03", true);
	}
	/// <summary>
	/// Shows text only; no up screen is opened.
	/// </summary>
	private void TapLockRoom()
	{
		AddToStartCommonTextSend("ロック");
	}
	#endregion
	#region Room04
	private void TapScreenRoom04()
	{
		GetUpScreen.OnUpScreen("ScreenRoom04", true);
		AddToStartCommonTextSend("壁スクリーン");
	}
	private void TapDeskShelfLeftRoom04()
	{
		GetUpScreen.OnUpScreen("DeskLeftRoom04", true);
		AddToStartCommonTextSend("机04");
	}
	private void TapUpDeskShelfLeftRoom04()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskLeftRoom04");
		GetUpScreen.OnUpScreen("DeskLeftRoom04", true);
	}
	private void TapUpDeskShelfLeftOpenRoom04()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskLeftOpenRoom04");
		GetUpScreen.OnUpScreen("DeskLeftOpenRoom04", true);
	}
	private void TapDeskShelfRightRoom04()
	{
		GetUpScreen.OnUpScreen("DeskRightRoom04", true);
		AddToStartCommonTextSend("机04");
	}
	private void TapUpDeskShelfRightRoom04()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskRightRoom04");
		GetUpScreen.OnUpScreen("DeskRightRoom04", true);
	}
	private void TapUpDeskShelfRightOpenRoom04()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskRightOpenRoom04");
		GetUpScreen.OnUpScreen("DeskRightOpenRoom04", true);
	}
	#endregion
	#region Room05
	private void TapPaperRoom5()
	{
		GetUpScreen.OnUpScreen("PaperRoom05", true);
		AddToStartCommonTextSend("張り紙");
	}
	private void TapBoxRoom05()
	{
		GetUpScreen.OnUpScreen("All_Box", true);
		AddToStartCommonTextSend("箱");
	}
	private void TapShelfRoom05()
	{
		GetUpScreen.OnUpScreen("ShelfRoom05", true);
		AddToStartCommonTextSend("棚");
	}
	#endregion
	#region Room06
	private void TapDeskRoom06()
	{
		GetUpScreen.OnUpScreen("DeskRoom06", true);
		AddToStartCommonTextSend("机06");
	}
	private void TapUpDeskRoom06()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskRoom06");
		GetUpScreen.OnUpScreen("DeskRoom06", true);
	}
	private void TapUpDeskOpenRoom06()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskOpenRoom06");
		GetUpScreen.OnUpScreen("DeskOpenRoom06", true);
	}
	/// <summary>
	/// Opens the vent view with no sound and no text.
	/// </summary>
	private void TapDrawerRoom06()
	{
		GetUpScreen.OnUpScreen("VentRoom06", true);
	}
	/// <summary>
	/// Unlike the drawer and shelf pairs, the vent toggles play no sound.
	/// </summary>
	private void TapUpDrawerRoom06()
	{
		GetUpScreen.SelectUpScreenClose("VentRoom06");
		GetUpScreen.OnUpScreen("VentRoom06", true);
	}
	private void TapUpDrawerOpenRoom06()
	{
		GetUpScreen.SelectUpScreenClose("VentOpenRoom06");
		GetUpScreen.OnUpScreen("VentOpenRoom06", true);
	}
	#endregion
	#region Romm7
	private void TapCardboardRoom07()
	{
		GetUpScreen.OnUpScreen("CardboardRoom07", true);
		AddToStartCommonTextSend("ダンボール");
	}
	private void TapWindowRoom07()
	{
		GetUpScreen.OnUpScreen("WindowRoom07", true);
		AddToStartCommonTextSend("ガラス");
	}
	private void TapDrawerRoom07()
	{
		GetUpScreen.OnUpScreen("VentRoom07", true);
	}
	private void TapUpDrawerRoom07()
	{
		GetUpScreen.SelectUpScreenClose("VentRoom07");
		GetUpScreen.OnUpScreen("VentRoom07", true);
	}
	private void TapUpDrawerOpenRoom07()
	{
		GetUpScreen.SelectUpScreenClose("VentOpenRoom07");
		GetUpScreen.OnUpScreen("VentOpenRoom07", true);
	}
	#endregion
	#region Room08
	private void TapBenchRoom08()
	{
		GetUpScreen.OnUpScreen("AllBench", true);
		AddToStartCommonTextSend("ベンチ");
	}
	private void TapWallShelfRoom08()
	{
		GetUpScreen.OnUpScreen("ShelfRoom08", true);
		AddToStartCommonTextSend("ドア横壁");
	}
	private void TapUpWallShelfRoom08()
	{
		AudioController.Play("shelf");
		GetUpScreen.SelectUpScreenClose("ShelfRoom08");
		GetUpScreen.OnUpScreen("ShelfRoom08", true);
	}
	private void TapUpWallShelfOpenRoom08()
	{
		AudioController.Play("shelf");
		GetUpScreen.SelectUpScreenClose("ShelfOpenRoom08");
		GetUpScreen.OnUpScreen("ShelfOpenRoom08", true);
	}
	#endregion
	#endregion
	#region UpScreen
	/// <summary>
	/// Only shows the bottom toolbar; no up screen is closed here.
	/// </summary>
	public void HideUpScreen()
	{
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
	}
	#endregion
	#region Psi
	/// <summary>
	/// 結果を受け取って判定を反映するメソッド
	/// </summary>
	/// <param name="_result"></param>
	public virtual void ReceiveResult(bool _result)
	{

	}
	#endregion
	#region MoveController
	/// <summary>
	/// Sets the location and active stage, then resets the toolbar. The bottom toolbar is shown
	/// when toolbar is true and hidden when false; false is the default.
	/// </summary>
	private void Movecontroller(string key, string stagetag, bool toolbar = false)
	{
		GetStageGroup.SetLocation(key);
		GetStageGroup.ActiveStage(stagetag);
		GetUI.GetToolBar.Init();
		if (!toolbar )
		{
			GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		}
		else
		{
			GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
		}
	}
	#endregion
	#endregion
	#region その他
	/// <summary>
	/// Hook called in Start before GameInit. The base version does nothing.
	/// </summary>
	protected virtual void SetText()
	{

	}
	/// <summary>
	/// Runs before Start, which afterwards reads the common and stage text tables from
	/// GameDataExtension.Data.
	/// </summary>
	protected virtual void Awake()
	{
		GameDataExtension.LoadSetting();
	}
	/// <summary>
	/// Session is cleared before the "オープニング" flag is set, so that flag is the one value left
	/// behind. Stored text sequences are then stopped.
	/// </summary>
	protected virtual void OnDestroy()
	{
		Session.AllDelete();
		Session.SetBoolean("オープニング", true);
		AllStopSendMethod();
	}
	#endregion
	#region 共通UI処理
	public void ObjActive(GameObject obj)
	{
		obj.SetActive(true);
	}
	public void ObjInActive(GameObject obj)
	{
		obj.SetActive(false);
	}
	#endregion
	/// <summary>
	/// 最初のメソッドの指定
	/// </summary>
	/// <returns></returns>
	private IEnumerator Start()
	{
		input = GetComponentInChildren<InputEventTrigger>();
		stagefade = GetComponentInChildren<StageFade>();
		bgeffect = GetComponentInChildren<BackGroundEffect>();
		GetUI = Singleton<UIManager>.Instance;
		GetTextWindow = Singleton<TextWindow>.Instance;
		GetItem = Singleton<ItemManager>.Instance;
		GetPsi = Singleton<PSIUI>.Instance;
		GetCommonText = GameDataExtension.Data.CommonText;
		GetStageText = GameDataExtension.Data.StageText;
		GetFade = Singleton<FadeManager>.Instance;
		GetStageGroup = Singleton<StageGroup>.Instance;
		GetStageGroup.IsObjColl = true;
		// Requires StageGroup to hold at least one group; the first group's background sprite is
		// handed to the background effect.
		bgeffect.SetPoint(GetStageGroup.GroupList[0].BackGroundSprite);
		GetUpScreen = Singleton<UpScreenGroup>.Instance;
		GetStageClear = Singleton<StageClear>.Instance;
		SetText();
		GameInit();
		// A subclass Init runs after the tap events are registered and before the UI is
		// initialised.
		yield return StartCoroutine(Init());

		GetUI.Init();
		yield return StartCoroutine(IFade());
		// Clears the lock again after IFade, in case an override did not, then waits until the
		// camera fade is no longer active.
		CameraFade.IsFadeLock = false;
		yield return new WaitWhile(() => CameraFade.IsActive);
	}
	/// <summary>
	/// The default waits a single frame.
	/// </summary>
	protected virtual IEnumerator Init()
	{
		yield return null;
	}
	/// <summary>
	/// The default unlocks the camera fade and waits for it to end; overrides can add their own
	/// intro before returning.
	/// </summary>
	protected virtual IEnumerator IFade()
	{
		CameraFade.IsFadeLock = false;
		yield return new WaitWhile(() => CameraFade.IsActive);
	}
}
