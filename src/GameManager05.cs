/*
 * Runs one puzzle stage. Init looks up the stage objects by name, and IFade hides the bottom
 * toolbar during the base fade, shows the banners, then restores input through IEventStart. After
 * that, the scene's tap handlers drive the puzzles. Progress is kept in fields (a four-slot
 * direction buffer and three digit wheels) and in Session flags such as "透視した" and "箱OK". Solving
 * the box opens its cover. Setting the wheels to 8, 5 and 1 disables the wheel buttons and starts
 * IStageClear. The recovery item stores the active scene id in PlayerPrefs, which Init compares to
 * decide whether the item is still shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

/// <summary>
/// ゲームマネージャークラス
/// </summary>
public class GameManager05 : BaseGameManager
{
	[SerializeField]
	GameObject tutorial_start;

	/// <summary>
	/// Puzzle props that handlers show, hide or fade. They are filled in Init by name lookups, so
	/// any handler that runs before Init has completed sees null.
	/// </summary>
	GameObject memoobj;
	GameObject itemtesttube;
	GameObject testbefore;
	GameObject testafter;
	GameObject testafterobj;
	GameObject boxcoverobj;

	/// <summary>
	/// The six arrow buttons of the digit wheels. TenkeyCheck disables their colliders once the
	/// code matches, so the wheels stop changing.
	/// </summary>
	GameObject tenkeyleftup;
	GameObject tenkeyleftdown;
	GameObject tenkeycenterup;
	GameObject tenkeycenterdown;
	GameObject tenkeyrightup;
	GameObject tenkeyrightdown;

	/// <summary>
	/// Ten sprites per wheel. The Change methods show sprite "0(n+1)" for counter n, for n from 0
	/// to 8, and sprite "00" for counter 9. For example, counter 4 shows Left05.
	/// </summary>
	GameObject tenkeyLeft01;
	GameObject tenkeyLeft02;
	GameObject tenkeyLeft03;
	GameObject tenkeyLeft04;
	GameObject tenkeyLeft05;
	GameObject tenkeyLeft06;
	GameObject tenkeyLeft07;
	GameObject tenkeyLeft08;
	GameObject tenkeyLeft09;
	GameObject tenkeyLeft00;
	GameObject tenkeyCenter01;
	GameObject tenkeyCenter02;
	GameObject tenkeyCenter03;
	GameObject tenkeyCenter04;
	GameObject tenkeyCenter05;
	GameObject tenkeyCenter06;
	GameObject tenkeyCenter07;
	GameObject tenkeyCenter08;
	GameObject tenkeyCenter09;
	GameObject tenkeyCenter00;
	GameObject tenkeyRight01;
	GameObject tenkeyRight02;
	GameObject tenkeyRight03;
	GameObject tenkeyRight04;
	GameObject tenkeyRight05;
	GameObject tenkeyRight06;
	GameObject tenkeyRight07;
	GameObject tenkeyRight08;
	GameObject tenkeyRight09;
	GameObject tenkeyRight00;
	/// <summary>
	/// shelftap's collider is turned off during a psi attempt and turned back on by ColOn.
	/// moviecheck is the panel toggled by the charge buttons. canrecover is the recovery item in
	/// the stage.
	/// </summary>
	GameObject shelftap;
	GameObject moviecheck;
	GameObject canrecover;

	/// <summary>
	/// Wheel counters, kept in 0..9 by wrap-around in the tap handlers. Their starting value is 0,
	/// so each wheel begins on its "01" sprite until a change method runs.
	/// </summary>
	private int leftCnt;
	private int centerCnt;
	private int rightCnt;

	/// <summary>
	/// boxcnt is the index of the next free slot in boxes. BoxTenkeyCheck runs when it reaches 4,
	/// and it is reset to 0 only after a wrong combination.
	/// </summary>
	private int boxcnt;
	private string[] boxes = new string[4];

	/// <summary>
	/// Holds the scene id that TapRecoverItem writes to PlayerPrefs.
	/// </summary>
	private int stagenum;

	/// <summary>
	/// Exposes the base Cache as an inspector context-menu entry. The new modifier hides the base
	/// member, and the body simply delegates to it.
	/// </summary>
	[ContextMenu("Cache")]
	private new void Cache(){ base.Cache(); }

	/// <summary>
	/// 初期化
	/// </summary>
	protected override IEnumerator Init()
	{
		// Location and the starting room must be set before the up-screen lookups below.
		GetStageGroup.SetLocation("最深部");
		GetStageGroup.ActiveStage("Room01");

		memoobj = UpScreenGroup.GetUpObject("MemoObjSt05");
		itemtesttube = UpScreenGroup.GetUpObject("BlueTubeObjSt05");
		testbefore = UpScreenGroup.GetUpObject("TestTubeLoquidSt05");
		testafter = UpScreenGroup.GetUpObject("TestTubeLoquid02St05");
		testafterobj = UpScreenGroup.GetUpObject("OnTestTube02St05");
		boxcoverobj = UpScreenGroup.GetUpObject("BoxCoverSt05");

		tenkeyleftup = UpScreenGroup.GetUpObject("LeftBtnUp");
		tenkeyleftdown = UpScreenGroup.GetUpObject("LeftBtnUnder");
		tenkeycenterup = UpScreenGroup.GetUpObject("CenterBtnUp");
		tenkeycenterdown = UpScreenGroup.GetUpObject("CenterBtnUnder");
		tenkeyrightup = UpScreenGroup.GetUpObject("RightBtnUp");
		tenkeyrightdown = UpScreenGroup.GetUpObject("RightBtnDown");

		tenkeyLeft01 = UpScreenGroup.GetUpObject("Left01");
		tenkeyLeft02 = UpScreenGroup.GetUpObject("Left02");
		tenkeyLeft03 = UpScreenGroup.GetUpObject("Left03");
		tenkeyLeft04 = UpScreenGroup.GetUpObject("Left04");
		tenkeyLeft05 = UpScreenGroup.GetUpObject("Left05");
		tenkeyLeft06 = UpScreenGroup.GetUpObject("Left06");
		tenkeyLeft07 = UpScreenGroup.GetUpObject("Left07");
		tenkeyLeft08 = UpScreenGroup.GetUpObject("Left08");
		tenkeyLeft09 = UpScreenGroup.GetUpObject("Left09");
		tenkeyLeft00 = UpScreenGroup.GetUpObject("Left00");
		tenkeyCenter01 = UpScreenGroup.GetUpObject("Center01");
		tenkeyCenter02 = UpScreenGroup.GetUpObject("Center02");
		tenkeyCenter03 = UpScreenGroup.GetUpObject("Center03");
		tenkeyCenter04 = UpScreenGroup.GetUpObject("Center04");
		tenkeyCenter05 = UpScreenGroup.GetUpObject("Center05");
		tenkeyCenter06 = UpScreenGroup.GetUpObject("Center06");
		tenkeyCenter07 = UpScreenGroup.GetUpObject("Center07");
		tenkeyCenter08 = UpScreenGroup.GetUpObject("Center08");
		tenkeyCenter09 = UpScreenGroup.GetUpObject("Center09");
		tenkeyCenter00 = UpScreenGroup.GetUpObject("Center00");
		tenkeyRight01 = UpScreenGroup.GetUpObject("Right01");
		tenkeyRight02 = UpScreenGroup.GetUpObject("Right02");
		tenkeyRight03 = UpScreenGroup.GetUpObject("Right03");
		tenkeyRight04 = UpScreenGroup.GetUpObject("Right04");
		tenkeyRight05 = UpScreenGroup.GetUpObject("Right05");
		tenkeyRight06 = UpScreenGroup.GetUpObject("Right06");
		tenkeyRight07 = UpScreenGroup.GetUpObject("Right07");
		tenkeyRight08 = UpScreenGroup.GetUpObject("Right08");
		tenkeyRight09 = UpScreenGroup.GetUpObject("Right09");
		tenkeyRight00 = UpScreenGroup.GetUpObject("Right00");

		shelftap = UpScreenGroup.GetUpObject("HighShelfRoom02St05");
		moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
		canrecover = StageGroup.GetStageObject("回復St05");
		// The stored value is the scene id written by TapRecoverItem. When it equals 5, the item
		// is hidden on load, so it is not offered again.
		if(PlayerPrefs.GetInt("回復アイテム", 0) == 5){
			canrecover.SetActive(false);
		}

		yield return null;
	}

	protected override IEnumerator IFade()
	{
		// Input is blocked by hiding the bottom toolbar and setting IsObjColl to true while the
		// base fade runs. IEventStart undoes both afterwards.
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = true;

		yield return StartCoroutine(base.IFade());

		// Each ad call is guarded separately, so a missing AdManager skips the banners and the
		// icon without stopping the fade.
		if(AdManager.Instance != null){
			AdManager.Instance.BannerShow("上段バナー");
			AdManager.Instance.BannerShow("下段バナー");
		}

		if(AdManager.Instance != null){
			AdManager.Instance.IconHide();
		}

		yield return StartCoroutine(IEventStart());
	}

	private IEnumerator IEventStart()
	{
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = false;

		yield return null;
	}

	private IEnumerator IStageClear()
	{
		// Waits for the clear text to finish before removing the toolbar and the close buttons.
		// This prevents the player from leaving before GetStageClear.EventStart runs.
		yield return StartCoroutine(GetStageTextSend("ステージクリア",0.02f,true,true));

		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;

		GetStageClear.EventStart();
	}

	protected override void SetText()
	{
	}

	public override void OnStageMoveed()
	{
		base.OnStageMoveed();
	}

	public override void ItemUpScreen(ItemBox itembox)
	{
		base.ItemUpScreen(itembox);

		// Adds stage text only for the blue tube. Other items get just the base up-screen
		// behaviour.
		if(itembox.ItemName == "st5_item_bluetube"){
			AddToStartStageTextSend("青い試験管アップ");
		}
	}

	//-----------------------------------------------------------------------------------------------------------------
	public void TapHighShelfRoom2St05()
	{
		GetUpScreen.OnUpScreen("HighShelfRoom02St05");

		AddToStartStageTextSend("高棚");
	}

	public void TapUpHighShelfRoom2St05()
	{
		// Acts only if clairvoyance has not already succeeded and GetPsi.handon is false. With
		// points above 0, PsiUse runs: selection 1 reveals the memo and sets "透視した", while any
		// other non-zero selection plays PsiMiss. With no points and a non-zero selection, the
		// empty-gauge text is shown. In every case inside the handon check, the close button
		// returns after 2.5 s and the shelf collider after 3 s.
		if(!Session.GetBoolean("透視した",false)){
			if(!GetPsi.handon){
				if(PlayerPrefs.GetInt("Point",0)>0){
					GetPsi.PsiUse();
					if(GetPsi.selectpsi==1){
						shelftap.GetComponent<Collider2D>().enabled = false;
						GetUpScreen.IsCloseButton = false;
						memoobj.SetActive(true);

						AddToStartStageTextSend("高棚透視");

						// Setting this flag makes later taps on the shelf do nothing, so points
						// cannot be spent twice on the memo.
						Session.SetBoolean("透視した",true);
					}else if(GetPsi.selectpsi != 0){
						shelftap.GetComponent<Collider2D>().enabled = false;
						GetUpScreen.IsCloseButton = false;
						StartCoroutine(PsiMiss());
					}
				}else if(GetPsi.selectpsi != 0){
					AddToStartCommonTextSend("超能力ゲージ0");
				}
			StartCoroutine(Clairvoyance());
			StartCoroutine(ColOn());
			}
		}
	}

	private IEnumerator ColOn()
	{
		yield return new WaitForSeconds(3.0f);
		shelftap.GetComponent<Collider2D>().enabled = true;
	}
	private IEnumerator Clairvoyance()
	{
		yield return new WaitForSeconds(2.5f);
		GetUpScreen.IsCloseButton = true;
	}
	/// <summary>
	/// After 1 s, chooses the failure text by selection: 2 gives "高棚念動力" and 3 gives "高棚電気". Other
	/// values show nothing.
	/// </summary>
	private IEnumerator PsiMiss()
	{
		yield return new WaitForSeconds(1.0f);
		if(GetPsi.selectpsi==2){
			AddToStartStageTextSend("高棚念動力");
		}else if(GetPsi.selectpsi==3){
			AddToStartStageTextSend("高棚電気");
		}
	}


	public void TapMemoSt05()
	{
		GetUpScreen.SelectUpScreenClose("MemoSt05");
		GetUpScreen.OnUpScreen("MemoSt05");

		AddToStartStageTextSend("高棚透視");
	}

	public void TapBoxSt05()
	{
		GetUpScreen.OnUpScreen("All_BoxSt05");

		// Before the box is solved the stage text is shown, and after "箱OK" is set the common text
		// is shown instead.
		if(!Session.GetBoolean("箱OK",false)){
			AddToStartStageTextSend("箱");
		}else{
			AddToStartCommonTextSend("箱");
		}
	}

	public void TapUpBoxSt05()
	{
		GetUpScreen.SelectUpScreenClose("BoxLockSt05");
		GetUpScreen.OnUpScreen("BoxLockSt05");
		AddToStartCommonTextSend("入力装置");
	}

	/// <summary>
	/// Each direction tap writes one entry into the next slot. The fourth tap triggers
	/// BoxTenkeyCheck, which compares all four slots.
	/// </summary>
	public void TapBoxTenkeyUp()
	{
		AudioController.Play("btn");
		boxes[boxcnt] = "上";
		boxcnt++;

		if(boxcnt == 4){
			BoxTenkeyCheck();
		}
	}

	public void TapBoxTenkeyLeft()
	{
		AudioController.Play("btn");
		boxes[boxcnt] = "左";
		boxcnt++;

		if(boxcnt == 4){
			BoxTenkeyCheck();
		}
	}

	public void TapBoxTenkeyRight()
	{
		AudioController.Play("btn");
		boxes[boxcnt] = "右";
		boxcnt++;

		if(boxcnt == 4){
			BoxTenkeyCheck();
		}
	}

	public void TapBoxTenkeyDown()
	{
		AudioController.Play("btn");
		boxes[boxcnt] = "下";
		boxcnt++;

		if(boxcnt == 4){
			BoxTenkeyCheck();
		}
	}

	public void BoxTenkeyCheck()
	{
		// The combination is exact and ordered: 上, 右, 下, 上. For example, 上 右 上 下 fails at the
		// third slot and resets the buffer.
		if(boxes[0] == "上" && boxes[1]=="右" && boxes[2] == "下" &&boxes[3] == "上"){
			AudioController.Play("open");
			// Closing and reopening the box screen refreshes it so that it is shown with the cover
			// hidden.
			GetUpScreen.SelectUpScreenClose("All_BoxSt05");

			GetUpScreen.OnUpScreen("All_BoxSt05");

			boxcoverobj.SetActive(false);

			AddToStartCommonTextSend("入力正解");

			Session.SetBoolean("箱OK",true);

		}else{
			AudioController.Play("ng");
			// Resetting the index lets the next four taps overwrite the old entries, with no need
			// to clear the array.
			boxcnt = 0;

			AddToStartCommonTextSend("入力不正解");
		}
	}

	public void TapTestTubeSt05()
	{
		// Adds the tube to the inventory and then hides the on-screen copy, so it can be picked up
		// only through this tap.
		GetItem.OnItemGet("st5_item_bluetube","ItemBlueTubeSt05");

		GetUpScreen.SelectUpScreenClose("ItemBlueTubeSt05");
		GetUpScreen.OnUpScreen("ItemBlueTubeSt05");

		itemtesttube.SetActive(false);

		AddToStartStageTextSend("青い試験管");
	}

	public void TapWallShelfSt05()
	{
		GetUpScreen.OnUpScreen("WallShelfRoom02St05");

		AddToStartCommonTextSend("壁棚");
	}

	public void TapUpWallShelfSt05()
	{
		GetUpScreen.SelectUpScreenClose("TestTubeSt05");
		GetUpScreen.OnUpScreen("TestTubeSt05");

		AddToStartStageTextSend("試験管３本");
	}

	public void TapUpTubeSt05()
	{
		// Only works when the Session flag named after the tube item is true. Otherwise the tap
		// does nothing.
		if(Session.GetBoolean("st5_item_bluetube",false)){
			GetItem.ItemUsed("st5_item_bluetube");

			// Fades the old liquid out with its tween while the after-state objects are switched
			// on, giving a changed-liquid look.
			testbefore.GetComponent<TweenAlpha>().PlayForward();

			testafter.SetActive(true);
			testafterobj.SetActive(true);

			AddToStartStageTextSend("試験管アイテム使用");
		}
	}

	public void TapRoom4Door()
	{
		GetUpScreen.OnUpScreen("TenkeySt05");
		AddToStartCommonTextSend("入力装置");
	}

	public void TapTenkeyLeftUp()
	{
		AudioController.Play("btn");
		// Wraps upward, so 9 plus one becomes 0. The Down handler wraps 0 minus one to 9, keeping
		// the counter valid as a switch case.
		leftCnt++;
		if(leftCnt>9){
			leftCnt=0;
		}
		LeftChange();

	}
	
	public void TapTenkeyLeftDown()
	{
		AudioController.Play("btn");
		leftCnt--;
		if(leftCnt<0){
			leftCnt=9;
		}
		LeftChange();
	}
	
	public void LeftChange()
	{

		// Hides all ten sprites first so that exactly one is visible after the switch, whatever
		// was shown before.
		tenkeyLeft01.SetActive(false);
		tenkeyLeft02.SetActive(false);
		tenkeyLeft03.SetActive(false);
		tenkeyLeft04.SetActive(false);
		tenkeyLeft05.SetActive(false);
		tenkeyLeft06.SetActive(false);
		tenkeyLeft07.SetActive(false);
		tenkeyLeft08.SetActive(false);
		tenkeyLeft09.SetActive(false);
		tenkeyLeft00.SetActive(false);
		switch (leftCnt)
		{
		case 0:
			tenkeyLeft01.SetActive(true);
			break;
		case 1:
			tenkeyLeft02.SetActive(true);
			break;
		case 2:
			tenkeyLeft03.SetActive(true);
			break;
		case 3:
			tenkeyLeft04.SetActive(true);
			break;
		case 4:
			tenkeyLeft05.SetActive(true);
			break;
		case 5:
			tenkeyLeft06.SetActive(true);
			break;
		case 6:
			tenkeyLeft07.SetActive(true);
			break;
		case 7:
			tenkeyLeft08.SetActive(true);
			break;
		case 8:
			tenkeyLeft09.SetActive(true);
			break;
		case 9:
			tenkeyLeft00.SetActive(true);
			break;
		default:
			break;
		}
		// The combination is checked after every single wheel change, so the stage clears as soon
		// as the last wheel reaches its value, in any order.
		TenkeyCheck();

	}


	public void TapTenkeyCenterUp()
	{
		AudioController.Play("btn");
		centerCnt++;
		if(centerCnt>9){
			centerCnt=0;
		}
		CenterChange();
		
	}
	
	public void TapTenkeyCenterDown()
	{
		AudioController.Play("btn");
		centerCnt--;
		if(centerCnt<0){
			centerCnt=9;
		}
		CenterChange();
	}
	
	public void CenterChange()
	{
		tenkeyCenter01.SetActive(false);
		tenkeyCenter02.SetActive(false);
		tenkeyCenter03.SetActive(false);
		tenkeyCenter04.SetActive(false);
		tenkeyCenter05.SetActive(false);
		tenkeyCenter06.SetActive(false);
		tenkeyCenter07.SetActive(false);
		tenkeyCenter08.SetActive(false);
		tenkeyCenter09.SetActive(false);
		tenkeyCenter00.SetActive(false);
		switch (centerCnt)
		{
		case 0:
			tenkeyCenter01.SetActive(true);
			break;
		case 1:
			tenkeyCenter02.SetActive(true);
			break;
		case 2:
			tenkeyCenter03.SetActive(true);
			break;
		case 3:
			tenkeyCenter04.SetActive(true);
			break;
		case 4:
			tenkeyCenter05.SetActive(true);
			break;
		case 5:
			tenkeyCenter06.SetActive(true);
			break;
		case 6:
			tenkeyCenter07.SetActive(true);
			break;
		case 7:
			tenkeyCenter08.SetActive(true);
			break;
		case 8:
			tenkeyCenter09.SetActive(true);
			break;
		case 9:
			tenkeyCenter00.SetActive(true);
			break;
		default:
			break;
		}
		TenkeyCheck();
		
	}

	
	public void TapTenkeyRightUp()
	{
		AudioController.Play("btn");
		rightCnt++;
		if(rightCnt>9){
			rightCnt=0;
		}
		RightChange();
		
	}
	
	public void TapTenkeyRightDown()
	{
		AudioController.Play("btn");
		rightCnt--;
		if(rightCnt<0){
			rightCnt=9;
		}
		RightChange();
	}
	
	public void RightChange()
	{
		tenkeyRight01.SetActive(false);
		tenkeyRight02.SetActive(false);
		tenkeyRight03.SetActive(false);
		tenkeyRight04.SetActive(false);
		tenkeyRight05.SetActive(false);
		tenkeyRight06.SetActive(false);
		tenkeyRight07.SetActive(false);
		tenkeyRight08.SetActive(false);
		tenkeyRight09.SetActive(false);
		tenkeyRight00.SetActive(false);
		switch (rightCnt)
		{
		case 0:
			tenkeyRight01.SetActive(true);
			break;
		case 1:
			tenkeyRight02.SetActive(true);
			break;
		case 2:
			tenkeyRight03.SetActive(true);
			break;
		case 3:
			tenkeyRight04.SetActive(true);
			break;
		case 4:
			tenkeyRight05.SetActive(true);
			break;
		case 5:
			tenkeyRight06.SetActive(true);
			break;
		case 6:
			tenkeyRight07.SetActive(true);
			break;
		case 7:
			tenkeyRight08.SetActive(true);
			break;
		case 8:
			tenkeyRight09.SetActive(true);
			break;
		case 9:
			tenkeyRight00.SetActive(true);
			break;
		default:
			break;
		}
		TenkeyCheck();
		
	}

	public void TenkeyCheck()
	{
		// Solved at left 8, centre 5 and right 1, which show sprites Left09, Center06 and Right02.
		if(leftCnt==8 && centerCnt==5 && rightCnt== 1){
			AudioController.Play("open");
			//入力装置の処理でロックを外す
			tenkeyleftup.GetComponent<Collider2D>().enabled = false;
			tenkeyleftdown.GetComponent<Collider2D>().enabled = false;
			tenkeycenterup.GetComponent<Collider2D>().enabled = false;
			tenkeycenterdown.GetComponent<Collider2D>().enabled = false;
			tenkeyrightup.GetComponent<Collider2D>().enabled = false;
			tenkeyrightdown.GetComponent<Collider2D>().enabled = false;

			StartCoroutine(IStageClear());
		}

	}

	public void TapEnergyChageButton()
	{
		// Only opens and closes the confirmation panel. Any further action happens elsewhere.
		moviecheck.SetActive(true);
	}
	public void TapChageNo()
	{
		moviecheck.SetActive(false);
	}
	public void TapRecoverItem()
	{
		// Grants the drink through GetPsi and hides the pickup. Storing the current scene id makes
		// Init hide the item on a later load when that id is 5.
		GetPsi.EnergyDrinkGet();
		canrecover.SetActive(false);
		AddToStartCommonTextSend("回復アイテム");
		stagenum = SceneMerge.GetActiveSceneID();
		PlayerPrefs.SetInt("回復アイテム",stagenum);
	}
}
