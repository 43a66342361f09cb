/*
 * Runs one escape-room stage. Init looks up the scene objects by name, and IFade keeps the bottom
 * toolbar off while the base fade and banner ads run, then hands over to IEventStart. The public
 * Tap methods are called by tap events and move the puzzle forward through Session flags: spraying
 * the cloth sets "スプレーかけた", wiping the case sets "汚れ拭いた", the psychic book move sets "本動かした", and
 * the dial lock sets "ロックOK". The three dial handlers share turn counters that LockCheck compares
 * with a fixed combination, and taking the clear item starts IStageClear.
 */
using UnityEngine;
using System.Collections;

public class GameManager08 : BaseGameManager {
	[SerializeField]
	private GameObject	tutorial_start;

	/// <summary>
	/// These object references are filled only in Init, so the Tap handlers rely on Init having run
	/// first.
	/// </summary>
	private GameObject itemcloth;
	private GameObject itemspray;
	private GameObject sprayobj;
	private GameObject formobj;
	private GameObject dirtobj;
	private GameObject dirtupobj;
	private GameObject bookclose;
	private GameObject bookopen;
	private GameObject bookup;
	private GameObject starlock;
	private GameObject starbase;
	private GameObject circlelock;
	private GameObject circlebase;
	private GameObject pentagonlock;
	private GameObject pentagonbase;
	private GameObject moviecheck;
	private GameObject canrecover;

	/// <summary>
	/// Start and end angles of the last rotation tween for each dial, in degrees around z.
	/// </summary>
	private float starfrom;
	private float starto;
	private float circlefrom;
	private float circleto;
	private float pentagonfrom;
	private float pentagonto;

	/// <summary>
	/// Number of 45 degree turns each dial has made, kept in the range 0 to 7. They start at 0 as
	/// int fields.
	/// </summary>
	private int starcnt;
	private int circlecnt;
	private int pentagoncnt;

	/// <summary>
	/// Holds the scene id that TapRecoverItem saves under "回復アイテム".
	/// </summary>
	private int stagenum;

	[ContextMenu("Cache")]
	void Cache()
	{
		base.Cache();
	}

	protected override IEnumerator Init()
	{
		GetStageGroup.SetLocation("最深部");
		GetStageGroup.ActiveStage("Room01");

		// Up-screen objects come from UpScreenGroup and room objects from StageGroup, so each name
		// must be looked up in the group that owns it.
		itemcloth = UpScreenGroup.GetUpObject("ClothItemSt08");
		itemspray = StageGroup.GetStageObject("スプレーSt08");
		sprayobj = UpScreenGroup.GetUpObject("SprayObjSt08");
		formobj = UpScreenGroup.GetUpObject("ClothFoamSt08");
		dirtobj = StageGroup.GetStageObject("汚れSt08");
		dirtupobj = UpScreenGroup.GetUpObject("DirtSt08");
		bookclose = UpScreenGroup.GetUpObject("BookCloseObjSt08");
		bookopen = UpScreenGroup.GetUpObject("BookOpenObjSt08");
		bookup = UpScreenGroup.GetUpObject("BookUpObjSt08");
		starlock = UpScreenGroup.GetUpObject("StarLockSt08");
		starbase = UpScreenGroup.GetUpObject("StarLockBaseSt08");
		circlelock = UpScreenGroup.GetUpObject("CircleLockSt08");
		circlebase = UpScreenGroup.GetUpObject("CircleLockBaseSt08");
		pentagonlock = UpScreenGroup.GetUpObject("PentagonLockSt08");
		pentagonbase = UpScreenGroup.GetUpObject("PentagonLockBaseSt08");
		moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
		canrecover = StageGroup.GetStageObject("回復St08");

		//すでに回復済みの場合は非表示
		if(PlayerPrefs.GetInt("回復アイテム",0) == 8)
		{
			// TapRecoverItem saves the active scene id. The pickup is hidden only when that saved
			// value is 8; any other value, or no saved value (default 0), leaves it visible.
			canrecover.SetActive(false);
		}

		yield return null;
	}

	protected override IEnumerator IFade()
	{
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		// Set true for the length of the fade; IEventStart sets it back to false once the ads are
		// handled.
		GetStageGroup.IsObjColl = true;

		yield return StartCoroutine(base.IFade());

		if(AdManager.Instance != null)
		{
			AdManager.Instance.BannerShow("上段バナー");
			AdManager.Instance.BannerShow("下段バナー");
		}


		if(AdManager.Instance != null)
		{
			AdManager.Instance.IconHide();		//画面に大型バナー出てるので消しておく
		}

		// Runs only after the base fade has finished and the banners have been shown, so the
		// toolbar comes back last.
		yield return StartCoroutine(IEventStart());
	}

	IEnumerator IEventStart()
	{
		//解説送り開始
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = false;
		yield return null;
	}

	IEnumerator IStageClear()
	{
		// The clear text must finish before both close buttons are turned off and the clear event
		// starts.
		yield return StartCoroutine(GetStageTextSend("ステージクリア", 0.02f, true, true, null, null));
		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;
		GetStageClear.EventStart(null);          
	}

	//----------------------------------------------------------------------
	//テキストデータ設定
	//----------------------------------------------------------------------
	protected override void SetText()
	{
	}

	//----------------------------------------------------------------------
	//Stage移動後処理（タップフェードがない場合など）
	//----------------------------------------------------------------------
	public override void OnStageMoveed()
	{
		base.OnStageMoveed();
	}

	//----------------------------------------------------------------------
	//アップスクリーンが表示されたときの処理
	//----------------------------------------------------------------------
	public override void ItemUpScreen(ItemBox itembox)
	{
		// The base handler runs first; the stage text is then queued only for the two item names
		// checked below.
		base.ItemUpScreen(itembox);

		if(itembox.ItemName == "st8_item_cloth")
		{
			AddToStartStageTextSend("布アップ");
		}

		if(itembox.ItemName == "st8_item_spray")
		{
			AddToStartStageTextSend("スプレーアップ");
		}
	}
	//----------------------------------------------------------------------
	//TapEvent呼び出し用
	//----------------------------------------------------------------------
	public void TapUpShelfLeftRoom04St08()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskLeftOpenRoom04St08");
		GetUpScreen.OnUpScreen("DeskLeftOpenRoom04St08",true);

	}

	public void TapClothSt08()
	{
		// The item is registered before the up screen is closed and reopened, and the room copy of
		// the cloth is hidden so it cannot be taken twice.
		GetItem.OnItemGet("st8_item_cloth","ItemClothSt08",true);
		GetUpScreen.SelectUpScreenClose("ItemClothSt08");
		GetUpScreen.OnUpScreen("ItemClothSt08",true);
		itemcloth.SetActive(false);
		AddToStartStageTextSend("布ゲット");
	}

	public void TapDeskRoom03St08()
	{
		GetUpScreen.OnUpScreen("DeskRoom03St08",true);
	}

	public void TapSpraySt08()
	{
		GetItem.OnItemGet("st8_item_spray","ItemSpraySt08",true);
		GetUpScreen.SelectUpScreenClose("ItemSpraySt08");
		GetUpScreen.OnUpScreen("ItemSpraySt08",true);
		// Both the room object and its up-screen copy are hidden, so the spray disappears from
		// both views.
		itemspray.SetActive(false);
		sprayobj.SetActive(false);
		AddToStartStageTextSend("スプレーゲット");
	}

	public void TapUpClothSt08()
	{
		// Does nothing unless the spray flag is set. On success it sets "スプレーかけた", which
		// TapUpCaseRoom02St08 needs.
		if(Session.GetBoolean("st8_item_spray", false) == true)
		{
			AudioController.Play("spray");
			GetItem.ItemUsed("st8_item_spray");
			GetUpScreen.SelectUpScreenClose("ItemClothSt08");
			GetUpScreen.OnUpScreen("ItemClothSt08",true);
			formobj.SetActive(true);
			AddToStartStageTextSend("スプレー使用");
			Session.SetBoolean("スプレーかけた", true);
		}
	}

	public void TapCaseRoom02St08()
	{
		GetUpScreen.OnUpScreen("WallBoxRoom02St08",true);

		// The case text depends only on whether "汚れ拭いた" is set.
		if(Session.GetBoolean("汚れ拭いた", false) == false)
		{
			AddToStartStageTextSend("ケース(汚)");
		}
		else
		{
			AddToStartStageTextSend("ケース(美)");
		}
	}

	public void TapUpCaseRoom02St08()
	{
		// Wiping needs both the cloth and a sprayed cloth. Once "汚れ拭いた" is set, later taps fall
		// through to the psychic branch below.
		if(Session.GetBoolean("st8_item_cloth", false) == true && Session.GetBoolean("スプレーかけた", false) == true)
		{
			AudioController.Play("wipe");
			GetItem.ItemUsed("st8_item_cloth");
			dirtobj.SetActive(false);
			dirtupobj.SetActive(false);
			AddToStartStageTextSend("ケース布使用");
			Session.SetBoolean("汚れ拭いた", true);
		}
		else if(Session.GetBoolean("汚れ拭いた", false) == true && Session.GetBoolean("本動かした", false) == false && GetPsi.handon == false)
		{
			//念動力
			if(PlayerPrefs.GetInt("Point",0) > 0)
			{
				// PsiUse sets the selection that is read next. A value of 2 moves the book. Any
				// other nonzero value disables the close button and shows a miss message through
				// PsiMiss. A value of 0 does neither.
				GetPsi.PsiUse();
		
				if(GetPsi.selectpsi == 2)
				{
					GetUpScreen.IsCloseButton = false;
					bookclose.GetComponent<TweenAlpha>().PlayForward();
					bookopen.SetActive(true);
					bookup.SetActive(true);
					Session.SetBoolean("本動かした", true);
					AddToStartStageTextSend("ケース念動力");
				}
				else if( GetPsi.selectpsi != 0)
				{
					GetUpScreen.IsCloseButton = false;
					StartCoroutine(PsiMiss());
				}
			}
			else if(GetPsi.selectpsi != 0)
			{
				AddToStartCommonTextSend("超能力ゲージ0");
			}
			// Starts on every pass through this branch. It turns the close button back on after
			// 2.5 s, which is later than the 1 s PsiMiss delay.
			StartCoroutine(Clairvoyance());
		}
	}

	IEnumerator ColOn()
	{
		yield return new WaitForSeconds(3.0f);
	}

	IEnumerator Clairvoyance()
	{
		yield return new WaitForSeconds(2.5f);
		GetUpScreen.IsCloseButton = true;
	}

	IEnumerator PsiMiss()
	{
		yield return new WaitForSeconds(1.0f);
		// Only selections 1 and 3 have a miss text; other values wait and show nothing.
		if(GetPsi.selectpsi == 1)
		{
			AddToStartStageTextSend("ケース透視");
		}
		else if(GetPsi.selectpsi == 3)
		{
			AddToStartStageTextSend("ケース電気");
		}
	}

	public void TapDeskShelfRightRoom04St08()
	{
		GetUpScreen.OnUpScreen("DeskRightRoom04St08",true);
	}

	public void TapUpDeskShelfRightOpenRoom04St08()
	{
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskRightRoom04St08");
		GetUpScreen.OnUpScreen("DeskRightRoom04St08",true);
	}

	public void TapUpDeskShelfRightRoom04St08()
	{
		// Until "ロックOK" is set, tapping the drawer opens the lock screen instead of the drawer.
		if(Session.GetBoolean("ロックOK", false) != true)
		{
			GetUpScreen.SelectUpScreenClose("LockSt08");
			GetUpScreen.OnUpScreen("LockSt08",true);
			AddToStartCommonTextSend("入力装置");
		}
		else
		{
			AudioController.Play("drawer");
			GetUpScreen.SelectUpScreenClose("DeskRightOpenRoom04St08");
			GetUpScreen.OnUpScreen("DeskRightOpenRoom04St08",true);
		}
	}

	public void TapLockStar()
	{
		// All three dials are blocked during the 0.5 s check so that taps cannot change the
		// counters mid-turn. LockCheck turns them back on unless the lock is solved.
		starbase.GetComponent<Collider2D>().enabled = false;
		circlebase.GetComponent<Collider2D>().enabled = false;
		pentagonbase.GetComponent<Collider2D>().enabled = false;
		// Each turn tweens from the current z angle to 45 degrees past it, so eight taps make one
		// full circle.
		starfrom = starlock.transform.localEulerAngles.z;
		starto = starfrom + 45f;
		starlock.GetComponent<TweenRotation>().from = new Vector3(0f,0f,starfrom);
		starlock.GetComponent<TweenRotation>().to = new Vector3(0f,0f,starto);
		starlock.GetComponent<TweenRotation>().ResetToBeginning();
		starlock.GetComponent<TweenRotation>().PlayForward();
		// Wraps at 8, matching the full circle. For example, 10 taps give 10 - 8 = 2, the same as
		// two turns.
		starcnt++;
		if(starcnt == 8)
			starcnt = 0;
		StartCoroutine(LockCheck());
	}

	public void TapLockCircle()
	{
		starbase.GetComponent<Collider2D>().enabled = false;
		circlebase.GetComponent<Collider2D>().enabled = false;
		pentagonbase.GetComponent<Collider2D>().enabled = false;
		// Same 45 degree step as the star dial, with its own counter.
		circlefrom = circlelock.transform.localEulerAngles.z;
		circleto = circlefrom + 45f;
		circlelock.GetComponent<TweenRotation>().from = new Vector3(0f,0f,circlefrom);
		circlelock.GetComponent<TweenRotation>().to = new Vector3(0f,0f,circleto);
		circlelock.GetComponent<TweenRotation>().ResetToBeginning();
		circlelock.GetComponent<TweenRotation>().PlayForward();
		circlecnt++;
		if(circlecnt == 8)
			circlecnt = 0;
		StartCoroutine(LockCheck());
	}

	public void TapLockPentagon()
	{
		starbase.GetComponent<Collider2D>().enabled = false;
		circlebase.GetComponent<Collider2D>().enabled = false;
		pentagonbase.GetComponent<Collider2D>().enabled = false;
		// Same 45 degree step as the other dials, with its own counter.
		pentagonfrom = pentagonlock.transform.localEulerAngles.z;
		pentagonto = pentagonfrom + 45f;
		pentagonlock.GetComponent<TweenRotation>().from = new Vector3(0f,0f,pentagonfrom);
		pentagonlock.GetComponent<TweenRotation>().to = new Vector3(0f,0f,pentagonto);
		pentagonlock.GetComponent<TweenRotation>().ResetToBeginning();
		pentagonlock.GetComponent<TweenRotation>().PlayForward();
		pentagoncnt++;
		if(pentagoncnt == 8)
			pentagoncnt = 0;
		StartCoroutine(LockCheck());
	}

	IEnumerator LockCheck()
	{
		yield return new WaitForSeconds(0.5f);
		// The solution is star 3 turns (135 degrees), circle 0 turns, and pentagon 5 turns (225
		// degrees) from the start. When it is solved, the dials stay disabled.
		if(starcnt == 3 && circlecnt == 0 && pentagoncnt == 5)
		{
			AudioController.Play("open");
			Session.SetBoolean("ロックOK", true);
			StartCoroutine(OpenDeskRight());
		}
		else
		{
			starbase.GetComponent<Collider2D>().enabled = true;
			circlebase.GetComponent<Collider2D>().enabled = true;
			pentagonbase.GetComponent<Collider2D>().enabled = true;
		}
	}

	IEnumerator OpenDeskRight()
	{
		// Waits 1 s after the open sound before switching to the open drawer screen.
		yield return new WaitForSeconds(1.0f);
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskRightOpenRoom04St08");
		GetUpScreen.OnUpScreen("DeskRightOpenRoom04St08",true);
		AddToStartCommonTextSend("入力正解");
	}

	public void TapClearItemSt08()
	{
		GetUpScreen.SelectUpScreenClose("ClearItemSt08");
		GetUpScreen.OnUpScreen("ClearItemSt08",true);

		// The clear item's up screen opens before the clear sequence starts.
		StartCoroutine(IStageClear());
	}

	public void TapEnergyChageButton()
	{
		// Shows the check object; TapChageNo hides it again.
		moviecheck.SetActive(true);
	}

	public void TapChageNo()
	{
		moviecheck.SetActive(false);
	}

	public void TapRecoverItem()
	{
		// Gives the drink and hides the pickup.
		GetPsi.EnergyDrinkGet();
		canrecover.SetActive(false);
		AddToStartCommonTextSend("回復アイテム");
		//どの画面で使ったか保存しておく
		stagenum = SceneMerge.GetActiveSceneID();
		PlayerPrefs.SetInt("回復アイテム",stagenum);
	}
}
