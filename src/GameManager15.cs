/*
 * Runs one escape-room stage. Init looks up scene objects by name and stores them in fields. Tap
 * handlers wired to scene buttons then move a puzzle chain forward and record progress as Session
 * booleans: erase the dirty notice, set three digit wheels to the code, press the revealed switch
 * to unlock the high shelf, use psi twice on the shelf to reveal and then take the card key, and
 * use the card on the door to clear the stage. Several coroutines turn GetUpScreen.IsCloseButton
 * off during effects and back on after a fixed delay, so their timings overlap on purpose. A
 * recovery item is kept across sessions through PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///ゲームマネージャー
///</summary>	
public class GameManager15 : BaseGameManager
{
	[SerializeField]
	private GameObject tutorial_start;

	/// <summary>アイテム：消しゴム</summary>
	GameObject itemeraser;
	/// <summary>アイテム：カードキー</summary>
	GameObject itemcardkey;
	/// <summary>張り紙の汚れ</summary>
	GameObject dirtobj;
	/// <summary>ボタンケースカバー</summary>
	GameObject switchboxcover;
	/// <summary>アップの汚れ</summary>
	GameObject paperdirtobj;
	/// <summary>スックィッチオブジェクト</summary>
	GameObject switchobj;

	/// <summary>高棚闭</summary>
	GameObject highshelfclose;
	/// <summary>高棚开</summary>
	GameObject highshelfopen;

	/// <summary>テンキー１上ボタン</summary>
	GameObject tenkey01up;
	/// <summary>テンキー１下ボタン</summary>
	GameObject tenkey01down;
	/// <summary>テンキー２上ボタン</summary>
	GameObject tenkey02up;
	/// <summary>テンキー２下ボタン</summary>
	GameObject tenkey02down;
	/// <summary>テンキー３上ボタン</summary>
	GameObject tenkey03up;
	/// <summary>テンキー３下ボタン</summary>
	GameObject tenkey03down;

	/// <summary>１」</summary>
	GameObject tenkey01_01;
	/// <summary>２」</summary>
	GameObject tenkey01_02;
	/// <summary>３」</summary>
	GameObject tenkey01_03;
	/// <summary>４」</summary>
	GameObject tenkey01_04;
	/// <summary>５」</summary>
	GameObject tenkey01_05;
	/// <summary>６」</summary>
	GameObject tenkey01_06;
	/// <summary>７」</summary>
	GameObject tenkey01_07;
	/// <summary>８」</summary>
	GameObject tenkey01_08;
	/// <summary>９」</summary>
	GameObject tenkey01_09;
	/// <summary>０」</summary>
	GameObject tenkey01_00;

	/// <summary>１」</summary>
	GameObject tenkey02_01;
	/// <summary>２」</summary>
	GameObject tenkey02_02;
	/// <summary>３」</summary>
	GameObject tenkey02_03;
	/// <summary>４」</summary>
	GameObject tenkey02_04;
	/// <summary>５」</summary>
	GameObject tenkey02_05;
	/// <summary>６」</summary>
	GameObject tenkey02_06;
	/// <summary>７」</summary>
	GameObject tenkey02_07;
	/// <summary>８」</summary>
	GameObject tenkey02_08;
	/// <summary>９」</summary>
	GameObject tenkey02_09;
	/// <summary>０」</summary>
	GameObject tenkey02_00;

	/// <summary>１」</summary>
	GameObject tenkey03_01;
	/// <summary>２」</summary>
	GameObject tenkey03_02;
	/// <summary>３」</summary>
	GameObject tenkey03_03;
	/// <summary>４」</summary>
	GameObject tenkey03_04;
	/// <summary>５」</summary>
	GameObject tenkey03_05;
	/// <summary>６」</summary>
	GameObject tenkey03_06;
	/// <summary>７」</summary>
	GameObject tenkey03_07;
	/// <summary>８」</summary>
	GameObject tenkey03_08;
	/// <summary>９」</summary>
	GameObject tenkey03_09;
	/// <summary>０」</summary>
	GameObject tenkey03_00;

	/// <summary>
	/// 動画看後才可以使用次道具
	/// </summary>
	private GameObject moviecheck;

	/// <summary>
	/// st7回复道具
	/// </summary>
	private GameObject canrecover;

	/// <summary>テンキー１カウント</summary>
	int tenkey01Cnt = 0;
	/// <summary>テンキー２カウント</summary>
	int tenkey02Cnt = 0;
	/// <summary>テンキー３カウント</summary>
	int tenkey03Cnt = 0;

	/// <summary>
	/// 自分stage 的id
	/// </summary>
	private int stagenum;

	/// <summary>
	/// Shows up as "Cache" in the Unity inspector's context menu, so it can be run in the editor;
	/// it only forwards to the base implementation.
	/// </summary>
	[ContextMenu("Cache")]
	private void Cache()
	{
		base.Cache();
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	protected override IEnumerator Init()
	{
		// Sets the location label and makes Room01 the first active view before any object
		// lookups.
		GetStageGroup.SetLocation("最深部");
		GetStageGroup.ActiveStage("Room01");

		// Each string must match an up-screen object name exactly. The handlers below call
		// SetActive and GetComponent on these fields with no null checks, so a renamed object
		// fails only when its handler runs.
		itemeraser = UpScreenGroup.GetUpObject("EraserObjSt15");
		itemcardkey = UpScreenGroup.GetUpObject("PsiCardObjSt15");
		dirtobj = UpScreenGroup.GetUpObject("MemoFillSt15");
		switchboxcover = UpScreenGroup.GetUpObject("ButtonCaseCoverSt15");
		paperdirtobj = UpScreenGroup.GetUpObject("MemoUpFillSt15");
		switchobj = UpScreenGroup.GetUpObject("BtnSt15");
		highshelfopen = UpScreenGroup.GetUpObject("ShelfDoorOpenRoom02St15");
		highshelfclose = UpScreenGroup.GetUpObject("ShelfDoorCloseRoom02St15");

		tenkey01up = UpScreenGroup.GetUpObject("Btn01Up");
		tenkey01down = UpScreenGroup.GetUpObject("Btn01Under");
		tenkey02up = UpScreenGroup.GetUpObject("Btn02Up");
		tenkey02down = UpScreenGroup.GetUpObject("Btn02Under");
		tenkey03up = UpScreenGroup.GetUpObject("Btn03Up");
		tenkey03down = UpScreenGroup.GetUpObject("Btn03Under");

		// Ten digit objects per wheel. The TenkeyNNChange methods hide all ten and show only the
		// one for the current count.
		tenkey01_01 = UpScreenGroup.GetUpObject("Tenkey01_01");
		tenkey01_02 = UpScreenGroup.GetUpObject("Tenkey01_02");
		tenkey01_03 = UpScreenGroup.GetUpObject("Tenkey01_03");
		tenkey01_04 = UpScreenGroup.GetUpObject("Tenkey01_04");
		tenkey01_05 = UpScreenGroup.GetUpObject("Tenkey01_05");
		tenkey01_06 = UpScreenGroup.GetUpObject("Tenkey01_06");
		tenkey01_07 = UpScreenGroup.GetUpObject("Tenkey01_07");
		tenkey01_08 = UpScreenGroup.GetUpObject("Tenkey01_08");
		tenkey01_09 = UpScreenGroup.GetUpObject("Tenkey01_09");
		tenkey01_00 = UpScreenGroup.GetUpObject("Tenkey01_00");

		tenkey02_01 = UpScreenGroup.GetUpObject("Tenkey02_01");
		tenkey02_02 = UpScreenGroup.GetUpObject("Tenkey02_02");
		tenkey02_03 = UpScreenGroup.GetUpObject("Tenkey02_03");
		tenkey02_04 = UpScreenGroup.GetUpObject("Tenkey02_04");
		tenkey02_05 = UpScreenGroup.GetUpObject("Tenkey02_05");
		tenkey02_06 = UpScreenGroup.GetUpObject("Tenkey02_06");
		tenkey02_07 = UpScreenGroup.GetUpObject("Tenkey02_07");
		tenkey02_08 = UpScreenGroup.GetUpObject("Tenkey02_08");
		tenkey02_09 = UpScreenGroup.GetUpObject("Tenkey02_09");
		tenkey02_00 = UpScreenGroup.GetUpObject("Tenkey02_00");

		tenkey03_01 = UpScreenGroup.GetUpObject("Tenkey03_01");
		tenkey03_02 = UpScreenGroup.GetUpObject("Tenkey03_02");
		tenkey03_03 = UpScreenGroup.GetUpObject("Tenkey03_03");
		tenkey03_04 = UpScreenGroup.GetUpObject("Tenkey03_04");
		tenkey03_05 = UpScreenGroup.GetUpObject("Tenkey03_05");
		tenkey03_06 = UpScreenGroup.GetUpObject("Tenkey03_06");
		tenkey03_07 = UpScreenGroup.GetUpObject("Tenkey03_07");
		tenkey03_08 = UpScreenGroup.GetUpObject("Tenkey03_08");
		tenkey03_09 = UpScreenGroup.GetUpObject("Tenkey03_09");
		tenkey03_00 = UpScreenGroup.GetUpObject("Tenkey03_00");

		// Confirmation panel shown by TapEnergyChageButton and hidden by TapChageNo.
		moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");

		//能量钱包 设置，用分散来存储，已经取得过的标记下就不会出现画面
		canrecover = StageGroup.GetStageObject("回復St15");
		// The stored value defaults to 0 when the key is absent, so the item stays visible on a
		// fresh save. It is hidden only when the value equals 15, and TapRecoverItem writes that
		// value.
		if (PlayerPrefs.GetInt("回復アイテム",0) == 15) {
			canrecover.SetActive(false);
		}

		// Waits one frame so the base class can continue after lookups are done.
		yield return null;
	}

	/// <summary>
	/// Fadein.
	/// </summary>
	protected override IEnumerator IFade()
	{
		// The bottom toolbar is hidden and IsObjColl set to true for the length of the base fade;
		// IEventStart undoes both once the fade has finished.
		GetUI.GetToolBar.IsToolBarInActive (ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = true;
		yield return StartCoroutine(base.IFade());
		// Both banner and icon calls are skipped when no AdManager singleton exists, so the stage
		// also runs without ads.
		if (Singleton<AdManager>.Instance != null) {
			Singleton<AdManager>.Instance.BannerShow("上段バナー");
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
		}
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.IconHide();
		}

		// Control stays in this coroutine until IEventStart finishes, so setup always runs after
		// the fade.
		yield return StartCoroutine (IEventStart ());
	}


	/// <summary>
	/// 各ステージ事項実行
	/// </summary>
	IEnumerator IEventStart()
	{
		//ツールバー台
		GetUI.GetToolBar.IsToolBarActive (ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = false;

		//------------------------------------------------------------------

		yield return null;
	}

	/// <summary>
	/// ステージクリア時
	/// </summary>
	IEnumerator IStageClear()
	{	
		// Waits for the clear text to finish sending before turning off the toolbar and both close
		// buttons, so the player can't leave the stage while the clear event starts.
		yield return StartCoroutine (GetStageTextSend ("ステージクリア", 0.02f, true, true));
		GetUI.GetToolBar.IsToolBarInActive (ToolBar.Type.Bottom);
		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;
		GetStageClear.EventStart (null);
	}

	/// <summary>
	/// テキストを設定する
	/// </summary>
	protected override void SetText()
	{

	}

	//==========================================================
	//
	// ここから下は直すことはないので・・・
	//
	//==========================================================

	/// <summary>
	///ステージ座標移動時
	/// </summary>
	public override void OnStageMoveed()
	{	
		base.OnStageMoveed ();
	}

	/// <summary>
	///アップ画像表示時の処理 
	/// </summary>
	public override void ItemUpScreen(ItemBox itembox)
	{
		base.ItemUpScreen(itembox);

		// The card key uses the item name "st17_item_card" on this stage too, matching OnItemGet
		// in CardAnimaEnd and the check in TapRoom06Door.
		if(itembox.ItemName == "st15_item_eraser")
		{
			AddToStartStageTextSend("消しゴムアップ");
		}

		if(itembox.ItemName == "st17_item_card")
		{
			AddToStartStageTextSend("カードキーアップ");
		}
	}

	//==========================================================
	//
	// ボタン制御
	//
	//==========================================================
	/// <summary>
	/// Taps the box room01 st15.
	/// </summary>
	public void TapBoxRoom01St15()
	{
		GetUpScreen.OnUpScreen("Room01BoxSt15",true);
	}

	/// <summary>
	/// Taps the eraser item st15.
	/// </summary>
	public void TapEraserItemSt15()
	{
		// Registers the item, closes its up-screen if it is open and then reopens it, and hides
		// the scene object so the eraser can't be picked up twice.
		GetItem.OnItemGet("st15_item_eraser","ItemEraserSt15",true);
		GetUpScreen.SelectUpScreenClose("ItemEraserSt15");
		GetUpScreen.OnUpScreen("ItemEraserSt15",true);
		itemeraser.SetActive(false);
		AddToStartStageTextSend("消しゴムゲット");
	}

	/// <summary>
	/// Taps the paper room05 st15.
	/// </summary>
	public void TapPaperRoom05St15()
	{
		GetUpScreen.OnUpScreen("PaperRoom05St15",true);
	}

	/// <summary>
	/// Taps the up paper st15.
	/// </summary>
	public void TapUpPaperSt15()
	{
		GetUpScreen.SelectUpScreenClose("MemoUpSt15");
		GetUpScreen.OnUpScreen("MemoUpSt15",true);
		// Shows a different notice text depending on whether TapPaperDirtSt15 has already cleaned
		// it.
		if(Session.GetBoolean("汚れ落した", false))
		{
			AddToStartStageTextSend("張り紙アップ");
		}
		else
		{
			AddToStartStageTextSend("張り紙アップ(黒)");
		}
	}

	/// <summary>
	/// Taps the paper dirt st15.
	/// </summary>
	public void TapPaperDirtSt15()
	{
		// Uses the Session flag named after the item, the same name passed to OnItemGet, as the
		// check that the eraser is held. Without it the tap does nothing and shows no text.
		if(Session.GetBoolean("st15_item_eraser", false)) 
		{	
			GetItem.ItemUsed("st15_item_eraser");
			dirtobj.SetActive(false);
			paperdirtobj.SetActive(false);
			// This flag switches the text chosen in TapUpPaperSt15.
			Session.SetBoolean("汚れ落した",true);
			AddToStartStageTextSend("消しゴム使用");
		}
	}

	/// <summary>
	/// Taps the button room04 st15.
	/// </summary>
	public void TapBtnRoom04St15()
	{
		GetUpScreen.OnUpScreen("ButtonSt15",true);
		// Only changes the message; the keypad can be opened whether or not it is solved.
		if(Session.GetBoolean("テンキーOK", false)) 
		{	
			AddToStartStageTextSend("ロック開いた");
		}
		else
		{
			AddToStartStageTextSend("ロック");
		}
	}

	/// <summary>
	/// Taps the up button room04 st15.
	/// </summary>
	public void TapUpBtnRoom04St15()
	{
		GetUpScreen.SelectUpScreenClose("TenkeySt15");
		GetUpScreen.OnUpScreen("TenkeySt15",true);
		AddToStartCommonTextSend("入力装置");
	}

	/// <summary>
	/// Taps the tenkey01 up.
	/// </summary>
	public void TapTenkey01Up()
	{
		AudioController.Play("btn");
		// Wraps upward: 9 becomes 10, which is reset to 0, so the wheel cycles 8, 9, 0, 1.
		tenkey01Cnt ++;
		if(tenkey01Cnt > 9)
		{
			tenkey01Cnt = 0;
		}
		Tenkey01Change();
	}
	/// <summary>
	/// Taps the tnekey01 down.
	/// </summary>
	public void TapTnekey01Down()
	{
		AudioController.Play("btn");
		// Wraps downward: 0 becomes -1, which is reset to 9, so the count always stays in 0–9.
		tenkey01Cnt --;
		if(tenkey01Cnt < 0)
		{
			tenkey01Cnt = 9;
		}
		Tenkey01Change();
	}

	/// <summary>
	/// Tenkey01 change.
	/// </summary>
	public void Tenkey01Change()
	{
		// Clearing all ten first keeps exactly one digit visible, whatever digit was shown before.
		tenkey01_01.SetActive(false);
		tenkey01_02.SetActive(false);
		tenkey01_03.SetActive(false);
		tenkey01_04.SetActive(false);
		tenkey01_05.SetActive(false);
		tenkey01_06.SetActive(false);
		tenkey01_07.SetActive(false);
		tenkey01_08.SetActive(false);
		tenkey01_09.SetActive(false);
		tenkey01_00.SetActive(false);
		

		// Counts outside 0–9 can't reach here, because both tap methods wrap before calling.
		switch(tenkey01Cnt)
		{
		case 0:
			tenkey01_00.SetActive(true);
			break;
		case 1:
			tenkey01_01.SetActive(true);
			break;			
		case 2:
			tenkey01_02.SetActive(true);
			break;			
		case 3:
			tenkey01_03.SetActive(true);
			break;			
		case 4:
			tenkey01_04.SetActive(true);
			break;			
		case 5:
			tenkey01_05.SetActive(true);
			break;			
		case 6:
			tenkey01_06.SetActive(true);
			break;			
		case 7:
			tenkey01_07.SetActive(true);
			break;			
		case 8:
			tenkey01_08.SetActive(true);
			break;			
		case 9:
			tenkey01_09.SetActive(true);
			break;		
		}
		// Each wheel change checks the full combination, so turning any wheel last can solve the
		// puzzle.
		TenkeyCheck();
	}
	/// <summary>
	/// Taps the tenkey02 up.
	/// </summary>
	public void TapTenkey02Up()
	{
		AudioController.Play("btn");
		tenkey02Cnt ++;
		if(tenkey02Cnt > 9)
		{
			tenkey02Cnt = 0;
		}
		Tenkey02Change();
	}
	/// <summary>
	/// Taps the tnekey02 down.
	/// </summary>
	public void TapTnekey02Down()
	{
		AudioController.Play("btn");
		tenkey02Cnt --;
		if(tenkey02Cnt < 0)
		{
			tenkey02Cnt = 9;
		}
		Tenkey02Change();
	}

	/// <summary>
	/// Tenkey02 change.
	/// </summary>
	public void Tenkey02Change()
	{
		tenkey02_01.SetActive(false);
		tenkey02_02.SetActive(false);
		tenkey02_03.SetActive(false);
		tenkey02_04.SetActive(false);
		tenkey02_05.SetActive(false);
		tenkey02_06.SetActive(false);
		tenkey02_07.SetActive(false);
		tenkey02_08.SetActive(false);
		tenkey02_09.SetActive(false);
		tenkey02_00.SetActive(false);
		
		
		switch(tenkey02Cnt)
		{
		case 0:
			tenkey02_00.SetActive(true);
			break;
		case 1:
			tenkey02_01.SetActive(true);
			break;			
		case 2:
			tenkey02_02.SetActive(true);
			break;			
		case 3:
			tenkey02_03.SetActive(true);
			break;			
		case 4:
			tenkey02_04.SetActive(true);
			break;			
		case 5:
			tenkey02_05.SetActive(true);
			break;			
		case 6:
			tenkey02_06.SetActive(true);
			break;			
		case 7:
			tenkey02_07.SetActive(true);
			break;			
		case 8:
			tenkey02_08.SetActive(true);
			break;			
		case 9:
			tenkey02_09.SetActive(true);
			break;		
		}
		TenkeyCheck();
	}
	/// <summary>
	/// Taps the tenkey03 up.
	/// </summary>
	public void TapTenkey03Up()
	{
		AudioController.Play("btn");
		tenkey03Cnt ++;
		if(tenkey03Cnt > 9)
		{
			tenkey03Cnt = 0;
		}
		Tenkey03Change();
	}
	/// <summary>
	/// Taps the tnekey03 down.
	/// </summary>
	public void TapTnekey03Down()
	{
		AudioController.Play("btn");
		tenkey03Cnt --;
		if(tenkey03Cnt < 0)
		{
			tenkey03Cnt = 9;
		}
		Tenkey03Change();
	}

	/// <summary>
	/// Tenkey03 change.
	/// </summary>
	public void Tenkey03Change()
	{
		tenkey03_01.SetActive(false);
		tenkey03_02.SetActive(false);
		tenkey03_03.SetActive(false);
		tenkey03_04.SetActive(false);
		tenkey03_05.SetActive(false);
		tenkey03_06.SetActive(false);
		tenkey03_07.SetActive(false);
		tenkey03_08.SetActive(false);
		tenkey03_09.SetActive(false);
		tenkey03_00.SetActive(false);
		
		
		switch(tenkey03Cnt)
		{
		case 0:
			tenkey03_00.SetActive(true);
			break;
		case 1:
			tenkey03_01.SetActive(true);
			break;			
		case 2:
			tenkey03_02.SetActive(true);
			break;			
		case 3:
			tenkey03_03.SetActive(true);
			break;			
		case 4:
			tenkey03_04.SetActive(true);
			break;			
		case 5:
			tenkey03_05.SetActive(true);
			break;			
		case 6:
			tenkey03_06.SetActive(true);
			break;			
		case 7:
			tenkey03_07.SetActive(true);
			break;			
		case 8:
			tenkey03_08.SetActive(true);
			break;			
		case 9:
			tenkey03_09.SetActive(true);
			break;		
		}
		TenkeyCheck();
	}

	/// <summary>
	/// Tenkeies the check.
	/// </summary>
	public void TenkeyCheck()
	{
		// The code is 6, 4, 5 on wheels one to three. For example, setting wheel three from 4 to 5
		// while the others already read 6 and 4 passes the check. Disabling all six arrow
		// colliders freezes the wheels, so the check can't fire a second time.
		if(tenkey01Cnt == 6 && tenkey02Cnt == 4 && tenkey03Cnt == 5)
		{
			AudioController.Play("open");
			tenkey01up.GetComponent<Collider2D>().enabled = false;
			tenkey01down.GetComponent<Collider2D>().enabled = false;
			tenkey02up.GetComponent<Collider2D>().enabled = false;
			tenkey02down.GetComponent<Collider2D>().enabled = false;
			tenkey03up.GetComponent<Collider2D>().enabled = false;
			tenkey03down.GetComponent<Collider2D>().enabled = false;
			Session.SetBoolean("テンキーOK",true);
			AddToStartCommonTextSend("入力正解");
			// TenkeyOk turns this off again at 0.5 s, and Clairvoyance turns it back on at 2.5 s,
			// so the close button stays off for about 2.5 seconds.
			GetUpScreen.IsCloseButton = false;
			StartCoroutine(TenkeyOk());
			StartCoroutine(Clairvoyance());
		}
	}

	/// <summary>
	/// 密码正确后的说明
	/// </summary>
	private IEnumerator TenkeyOk()
	{
		// The half-second delay lets the keypad text start first. Then the button view is reopened
		// and the cover's position and scale tweens play forward to reveal the switch.
		yield return new WaitForSeconds(0.5f);
		GetUpScreen.SelectUpScreenClose("ButtonSt15");
		GetUpScreen.OnUpScreen("ButtonSt15",true);
		switchboxcover.GetComponent<TweenPosition>().PlayForward();
		switchboxcover.GetComponent<TweenScale>().PlayForward();
		GetUpScreen.IsCloseButton = false;
	}
	/// <summary>
	/// Taps the switch.
	/// </summary>
	public void TapSwitch()
	{
		// Swaps the shelf door objects and disables the switch collider, so the unlock runs only
		// once.
		highshelfclose.SetActive(false);
		highshelfopen.SetActive(true);
		switchobj.GetComponent<Collider2D>().enabled = false;
		Session.SetBoolean("棚ロック解除",true);
		AddToStartStageTextSend("高棚ロック解除");
	}

	/// <summary>
	/// Taps the high shelf room02 st15.
	/// </summary>
	public void TapHighShelfRoom02St15()
	{
		GetUpScreen.OnUpScreen("HighShelfRoom02St15",true);
		if(Session.GetBoolean("棚ロック解除",false)) 
		{	
			AddToStartStageTextSend("高棚解除後");
		}
		else
		{
			AddToStartStageTextSend("高棚ロック");
		}
	}

	/// <summary>
	/// Up the high shelf room02 st15.
	/// </summary>
	public void TapUpHighShelfRoom02St15()
	{
		// There are three gates in order: keypad solved, then the reveal psi done ("透視OK"), then
		// the card taken ("カードゲット"). Once all three flags are set, the tap does nothing.
		if(!Session.GetBoolean("テンキーOK",false))
		{
			AddToStartStageTextSend("高棚ロック");
		}
		else if(!Session.GetBoolean("透視OK",false))
		{
			// Psi is handled only while GetPsi.handon is false; otherwise this branch is skipped
			// entirely.
			if(!GetPsi.handon)
			{
				//使用能量
				if(PlayerPrefs.GetInt("Point", 0) > 0) 
				{
					GetPsi.PsiUse();
					if(GetPsi.selectpsi == 1) 
					{	
						GetUpScreen.IsCloseButton = false;
						itemcardkey.SetActive(true);
						Session.SetBoolean("透視OK",true);
						AddToStartStageTextSend("高棚透視");
					}
					else if(GetPsi.selectpsi != 0)
					{
						GetUpScreen.IsCloseButton = false;
						StartCoroutine(PsiMiss01());
					}
				}
				else if(GetPsi.selectpsi != 0)
				{
					//超能力ゲージ0
					AddToStartCommonTextSend("超能力ゲージ0");
				}
				// Starts whatever the outcome, turning the close button back on after 2.5 s even
				// if it was never turned off.
				StartCoroutine(Clairvoyance());
			}
		}
		else if(!Session.GetBoolean("カードゲット",false))
		{
			if(!GetPsi.handon)
			{
				//使用能量
				if(PlayerPrefs.GetInt("Point", 0) > 0) 
				{
					GetPsi.PsiUse();
					// At this step selectpsi 2 succeeds. The card is granted one second later by
					// CardAnimaEnd, and "カードゲット" is set only then.
					if(GetPsi.selectpsi == 2) 
					{	
						GetUpScreen.IsCloseButton = false;
						AddToStartStageTextSend("高棚透視後念動力");
						StartCoroutine(CardAnimaEnd());
					}
					else if(GetPsi.selectpsi != 0)
					{
						GetUpScreen.IsCloseButton = false;
						StartCoroutine(PsiMiss02());
					}
				}
				else if(GetPsi.selectpsi != 0)
				{
					//超能力ゲージ0
					AddToStartCommonTextSend("超能力ゲージ0");
				}
				StartCoroutine(Clairvoyance());
			}
		}
	}

	/// <summary>取得成功後，才出現卡片道具</summary>
	private IEnumerator CardAnimaEnd()
	{
		// Waits one second after the success text before adding the card and showing its
		// up-screen.
		yield return new WaitForSeconds(1);
		GetItem.OnItemGet("st17_item_card","ItemCardKeySt15",true);
		GetUpScreen.SelectUpScreenClose("ItemCardKeySt15");
		GetUpScreen.OnUpScreen("ItemCardKeySt15",true);
		Session.SetBoolean("カードゲット",true);
		AddToStartStageTextSend("カードキーゲット");
	}

	//取得成功後
	private IEnumerator Clairvoyance()
	{
		// Turns the close button back on; several handlers start this after setting it off.
		yield return new WaitForSeconds(2.5f);
		GetUpScreen.IsCloseButton = true;
	}

	/// <summary>
	/// Reads selectpsi again after one second, so the text matches the selection at that moment.
	/// Only values 2 and 3 produce text here.
	/// </summary>
	private IEnumerator PsiMiss01()
	{
		yield return new WaitForSeconds(1);
		if(GetPsi.selectpsi == 2) 
		{
			AddToStartStageTextSend("高棚念動力");
		}
		else if(GetPsi.selectpsi == 3) 
		{
			AddToStartStageTextSend("高棚電気");
		}
	}
	
	/// <summary>
	/// Wrong-power text for the second shelf step; only selections 1 and 3 produce text.
	/// </summary>
	private IEnumerator PsiMiss02()
	{
		yield return new WaitForSeconds(1);
		if(GetPsi.selectpsi == 1) 
		{
			AddToStartStageTextSend("高棚透視後透視");
		}
		else if(GetPsi.selectpsi == 3) 
		{
			AddToStartStageTextSend("高棚透視後電気");
		}
	}

	/// <summary>
	/// Taps the room06 door.
	/// </summary>
	public void TapRoom06Door()
	{
		// The card is spent before the clear sequence starts. Without it the common locked text is
		// shown.
		if(Session.GetBoolean("st17_item_card", false)) 
		{	
			GetItem.ItemUsed("st17_item_card");
			StartCoroutine(IStageClear());
		}
		else
		{
			AddToStartCommonTextSend("ロック");
		}
	}

	/// <summary>
	/// 弹出可否看的电视警告提示
	/// </summary>
	public void TapEnergyChageButton()
	{
		// Only shows the panel; TapChageNo hides it again.
		moviecheck.SetActive(true);
	}

	/// <summary>
	/// 动画关闭的按钮
	/// </summary>
	public void TapChageNo()
	{
		moviecheck.SetActive(false);
	}
	
	/// <summary>
	/// 取得能量
	/// </summary>
	public void TapRecoverItem()
	{
		// The item is granted and its object hidden straight away. The active scene ID is then
		// stored under "回復アイテム", and Init compares it with 15 on the next load.
		GetPsi.EnergyDrinkGet ();
		canrecover.SetActive (false);
		AddToStartCommonTextSend("回復アイテム");
		stagenum = SceneMerge.GetActiveSceneID();
		PlayerPrefs.SetInt ("回復アイテム",stagenum);
	}
}
