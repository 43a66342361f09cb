/*
 * Runs one escape stage. Init looks up the screen props and the recovery item by name. IFade plays
 * the base fade with object taps locked, shows the banners, and then unlocks input. The public Tap
 * methods, wired to scene objects, move the puzzle forward through Session flags and three digit
 * counters. The USB picked up from the desk is used on the PC to show its text. Each digit change
 * redraws its wheel and calls TenkeyCheck, which starts the stage-clear sequence once the wheels
 * read 5, 3 and 9.
 */
using UnityEngine;
using System.Collections;

//#セキュリティ最深部
public class GameManager20 : BaseGameManager {

	[SerializeField] private GameObject tutorial_start;
	//--------------------------------------------

	//画面持ち道具
	private GameObject usbobj;
	/// <summary>
	/// Screen prop that is hidden once "電気流した" is set by the correct psi choice.
	/// </summary>
	private GameObject screenobj;
	/// <summary>
	/// PC text object, turned on only when the USB is used on the PC.
	/// </summary>
	private GameObject pctext;
	/// <summary>
	/// Up and down buttons for the three digit wheels; TenkeyCheck disables their Collider2D on a
	/// match so the solved code can no longer be changed.
	/// </summary>
	private GameObject tenkey01up;
	private GameObject tenkey01down;
	private GameObject tenkey02up;
	private GameObject tenkey02down;
	private GameObject tenkey03up;
	private GameObject tenkey03down;
	/// <summary>
	/// Ten digit images per wheel; each Change method turns all ten off and then turns on the one
	/// that matches its counter.
	/// </summary>
	private GameObject tenkey01_01;
	private GameObject tenkey01_02;
	private GameObject tenkey01_03;
	private GameObject tenkey01_04;
	private GameObject tenkey01_05;
	private GameObject tenkey01_06;
	private GameObject tenkey01_07;
	private GameObject tenkey01_08;
	private GameObject tenkey01_09;
	private GameObject tenkey01_00;
	private GameObject tenkey02_01;
	private GameObject tenkey02_02;
	private GameObject tenkey02_03;
	private GameObject tenkey02_04;
	private GameObject tenkey02_05;
	private GameObject tenkey02_06;
	private GameObject tenkey02_07;
	private GameObject tenkey02_08;
	private GameObject tenkey02_09;
	private GameObject tenkey02_00;
	private GameObject tenkey03_01;
	private GameObject tenkey03_02;
	private GameObject tenkey03_03;
	private GameObject tenkey03_04;
	private GameObject tenkey03_05;
	private GameObject tenkey03_06;
	private GameObject tenkey03_07;
	private GameObject tenkey03_08;
	private GameObject tenkey03_09;
	private GameObject tenkey03_00;
	/// <summary>
	/// Panel toggled by TapEnergyChageButton and TapChageNo.
	/// </summary>
	private GameObject moviecheck;

	/// <summary>
	/// Recovery item in the stage, hidden on pickup or when Init finds it recorded for this stage.
	/// </summary>
	private GameObject canrecover;
	//--------------------------------------------

	//数値持ち道具
	private int tenkey01Cnt;
	private int tenkey02Cnt;
	private int tenkey03Cnt;
	//--------------------------------------------

	//PlayerPlef受け渡し
	private int stagenum;
	//--------------------------------------------

	[ContextMenu ("Cache")]
	void Cache () {
		// Marked as a ContextMenu entry so it can run from the inspector; it only defers to the
		// base cache.
		base.Cache ();
	}

	protected override IEnumerator Init () {

		// Sets the location label and shows Room01 before any objects are looked up.
		GetStageGroup.SetLocation ("最深部");
		GetStageGroup.ActiveStage ("Room01");

		// Each lookup is by object name, so these strings must match the names under UpScreenGroup
		// or the Tap methods that use these fields will act on whatever the lookup returned.
		usbobj = UpScreenGroup.GetUpObject ("UsbItemObjSt20");
		screenobj = UpScreenGroup.GetUpObject ("ScreenChikaSt20");
		pctext = UpScreenGroup.GetUpObject ("PcDisplaySt20");
		tenkey01up = UpScreenGroup.GetUpObject ("Btn01Up");
		tenkey01down = UpScreenGroup.GetUpObject ("Btn01Under");
		tenkey02up = UpScreenGroup.GetUpObject ("Btn02Up");
		tenkey02down = UpScreenGroup.GetUpObject ("Btn02Under");
		tenkey03up = UpScreenGroup.GetUpObject ("Btn03Up");
		tenkey03down = UpScreenGroup.GetUpObject ("Btn03Under");
		tenkey01_01 = UpScreenGroup.GetUpObject ("Tenkey01_01");
		tenkey01_02 = UpScreenGroup.GetUpObject ("Tenkey01_02");
		tenkey01_03 = UpScreenGroup.GetUpObject ("Tenkey01_03");
		tenkey01_04 = UpScreenGroup.GetUpObject ("Tenkey01_04");
		tenkey01_05 = UpScreenGroup.GetUpObject ("Tenkey01_05");
		tenkey01_06 = UpScreenGroup.GetUpObject ("Tenkey01_06");
		tenkey01_07 = UpScreenGroup.GetUpObject ("Tenkey01_07");
		tenkey01_08 = UpScreenGroup.GetUpObject ("Tenkey01_08");
		tenkey01_09 = UpScreenGroup.GetUpObject ("Tenkey01_09");
		tenkey01_00 = UpScreenGroup.GetUpObject ("Tenkey01_00");
		tenkey02_01 = UpScreenGroup.GetUpObject ("Tenkey02_01");
		tenkey02_02 = UpScreenGroup.GetUpObject ("Tenkey02_02");
		tenkey02_03 = UpScreenGroup.GetUpObject ("Tenkey02_03");
		tenkey02_04 = UpScreenGroup.GetUpObject ("Tenkey02_04");
		tenkey02_05 = UpScreenGroup.GetUpObject ("Tenkey02_05");
		tenkey02_06 = UpScreenGroup.GetUpObject ("Tenkey02_06");
		tenkey02_07 = UpScreenGroup.GetUpObject ("Tenkey02_07");
		tenkey02_08 = UpScreenGroup.GetUpObject ("Tenkey02_08");
		tenkey02_09 = UpScreenGroup.GetUpObject ("Tenkey02_09");
		tenkey02_00 = UpScreenGroup.GetUpObject ("Tenkey02_00");
		tenkey03_01 = UpScreenGroup.GetUpObject ("Tenkey03_01");
		tenkey03_02 = UpScreenGroup.GetUpObject ("Tenkey03_02");
		tenkey03_03 = UpScreenGroup.GetUpObject ("Tenkey03_03");
		tenkey03_04 = UpScreenGroup.GetUpObject ("Tenkey03_04");
		tenkey03_05 = UpScreenGroup.GetUpObject ("Tenkey03_05");
		tenkey03_06 = UpScreenGroup.GetUpObject ("Tenkey03_06");
		tenkey03_07 = UpScreenGroup.GetUpObject ("Tenkey03_07");
		tenkey03_08 = UpScreenGroup.GetUpObject ("Tenkey03_08");
		tenkey03_09 = UpScreenGroup.GetUpObject ("Tenkey03_09");
		tenkey03_00 = UpScreenGroup.GetUpObject ("Tenkey03_00");
		moviecheck = UpScreenGroup.GetUpObject ("MovieAdCheck");

		// Found through StageGroup rather than UpScreenGroup because the item sits in the room,
		// not on an up screen.
		canrecover = StageGroup.GetStageObject ("回復St20");

		// The key holds the scene ID saved by TapRecoverItem; a stored 20 means the item was
		// already taken, so it stays hidden on reload.
		if (PlayerPrefs.GetInt ("回復アイテム", 0) == 20) {
			canrecover.SetActive (false);
		}

		yield return null;
	}



	protected override IEnumerator IFade () {

		// Bottom toolbar hidden and object taps blocked (IsObjColl true) while the base fade runs;
		// IEventStart undoes both afterwards.
		GetUI.GetToolBar.IsToolBarInActive (ToolBar.Type.Bottom);

		GetStageGroup.IsObjColl = true;

		// Waits for the base fade to finish before the ad calls and before input is unlocked.
		yield return StartCoroutine (base.IFade ());
		

		// ========== バナー処理 ========== //
		if (Singleton<AdManager>.Instance != null) {
			// Both banner calls are skipped when no AdManager instance exists.
			Singleton<AdManager>.Instance.BannerShow ("上段バナー");
			Singleton<AdManager>.Instance.BannerShow ("下段バナー");
		}

		if (Singleton<AdManager>.Instance != null) {
			Singleton<AdManager>.Instance.IconHide ();
		}
		// ========== バナー処理 ess ========== //
		yield return StartCoroutine (IEventStart ());
	}

	/// <summary>
	/// Runs last in IFade and restores the toolbar and object taps that IFade turned off.
	/// </summary>
	IEnumerator IEventStart() {

		GetUI.GetToolBar.IsToolBarActive (ToolBar.Type.Bottom);

		GetStageGroup.IsObjColl = false;

		yield return null;
	}

	IEnumerator IStageClear() {

		// Waits until the clear text has been sent, then locks the toolbar and both close buttons
		// so nothing interrupts GetStageClear.EventStart.
		yield return StartCoroutine (GetStageTextSend ("ステージクリア", 0.02f, true, true));

		GetUI.GetToolBar.IsToolBarInActive (ToolBar.Type.Bottom);

		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;

		GetStageClear.EventStart ();

	}

	protected override void SetText () {
		//基本的に各コルーチンの始まり方が同じなら一箇所にまとめてあるこの関数にSetTextをしていく

	}

	//処理の最初に書かなくていい共通のメソッド
	public override void OnStageMoveed () {
		base.OnStageMoveed ();
	}

	public override void ItemUpScreen(ItemBox itembox)
	{
		base.ItemUpScreen (itembox);

		// Adds stage text only for the USB item; other items get just the base handling.
		switch (itembox.ItemName) {
		case "st20_item_usb":
			AddToStartStageTextSend ("USBアップ");
			break;
		default:
			break;
		}
	}

	//アイテムのアップ処理、Stageの道具の名前は宝箱にいれるときと同じにすること
	//机
	public void TapDeskRoom06St20 () {
		GetUpScreen.OnUpScreen ("机");
	}

	//上の画面の机
	public void TapUpDeskRoom06St20 () {
		AudioController.Play ("drawer");
		// Closes the named up screen first, then opens it.
		GetUpScreen.SelectUpScreenClose ("DeskOpenRoom06St20");
		GetUpScreen.OnUpScreen ("DeskOpenRoom06St20");
	}

	//ItemUsb
	public void TapItemUsbSt20 () {
		// Registers the item, swaps the up screen to its view and hides usbobj so the USB cannot
		// be picked up again from the screen.
		GetItem.OnItemGet ("st20_item_usb", "ItemUsbSt20");
		GetUpScreen.SelectUpScreenClose ("ItemUsbSt20");
		GetUpScreen.OnUpScreen ("ItemUsbSt20");
		usbobj.SetActive (false);
		AddToStartStageTextSend ("USBゲット");
	}

	//ScreenRoom04St20
	public void TapScreenRoom04St20 () {
		GetUpScreen.OnUpScreen ("ScreenRoom04St20");

		// The same up screen shows different text depending on whether power has already been
		// sent.
		if (Session.GetBoolean ("電気流した", false)) {
			AddToStartStageTextSend ("スクリーン電気");
		} else {
			AddToStartStageTextSend ("スクリーンアップ");
		}
	}

	//電気通す
	public void TapUpScreenRoom04St20 () {
		// Does nothing once power is sent or while GetPsi.handon is true.
		if (!Session.GetBoolean ("電気流した", false)) {
			if (!GetPsi.handon) {
				// With points left, PsiUse runs and selectpsi decides the result: 3 hides the
				// screen and sets the flag, 1 or 2 goes to PsiMiss after locking the close button,
				// and 0 does nothing more.
				if (PlayerPrefs.GetInt ("Point", 0) > 0) {
					GetPsi.PsiUse ();
					if (GetPsi.selectpsi == 3) {
						GetUpScreen.IsCloseButton = false;
						screenobj.SetActive (false);
						Session.SetBoolean ("電気流した", true);
						AddToStartStageTextSend ("スクリーン電気");
					} else {
						if (GetPsi.selectpsi != 0) {
							GetUpScreen.IsCloseButton = false;
							StartCoroutine (PsiMiss ());
						}
					}
				} else {
					// Without points the gauge text appears only when a psi is selected (selectpsi
					// not 0).
					if (GetPsi.selectpsi != 0) {
						AddToStartCommonTextSend ("超能力ゲージ0");
					}
				}
				// Started on every attempt past the handon check, so a close button locked above
				// is restored 2.5 seconds later.
				StartCoroutine (Clairvoyance ());
			}
		}
	}

	//超能力2.5秒使えるようにしてる
	IEnumerator Clairvoyance () {
		// Keeps the close button locked long enough for the psi effect to play.
		yield return new WaitForSeconds (2.5f);
		GetUpScreen.IsCloseButton = true;
	}

	//まちがった超能力
	IEnumerator PsiMiss () {
		yield return new WaitForSeconds (1f);

		// One second after a wrong choice, text is chosen by selectpsi: 1 and 2 have their own
		// lines, other values add none.
		if (GetPsi.selectpsi == 1) {

			AddToStartStageTextSend ("スクリーン透視");

		} else if (GetPsi.selectpsi == 2) {

			AddToStartStageTextSend ("スクリーン念動力");

		}
	}

	//Desk
	public void TapDeskRoom03St20 () {
		GetUpScreen.OnUpScreen ("DeskRoom03St20");
	}

	//パソコンに差す
	public void TapPcSt20 () {
		
		GetUpScreen.SelectUpScreenClose ("PcSt20");
		GetUpScreen.OnUpScreen ("PcSt20");
		// "USB使った" is set by TapUpPcSt20, so the PC up screen text changes after the USB is used.
		if (Session.GetBoolean ("USB使った", false)) {
			
			AddToStartStageTextSend ("PCUSB後");

		} else {

			AddToStartStageTextSend ("PCアップ");

		}
	}
		
	//PCのテキスト表示させる
	public void TapUpPcSt20 () {
		
		// Acts only while the Session flag under the item name "st20_item_usb" is true; otherwise
		// the tap is ignored.
		if (Session.GetBoolean ("st20_item_usb", false)) {
			GetItem.ItemUsed ("st20_item_usb");
			//テキスト非表示→表示
			pctext.SetActive (true);

			//文字
			AddToStartStageTextSend ("USB使用");

			// Recorded so that TapPcSt20 shows the after-USB text from now on.
			Session.SetBoolean ("USB使った", true);
		}
	}

	public void TapKeyboardRightSt20 () {
		GetUpScreen.SelectUpScreenClose ("KeyboardRightSt20");
		GetUpScreen.OnUpScreen ("KeyboardRightSt20");
	}
		
	public void TapKeyboardLeftSt20 () {
		GetUpScreen.SelectUpScreenClose ("KeyboardLeftSt20");
		GetUpScreen.OnUpScreen ("KeyboardLeftSt20");
	}
		
	public void TapPcText () {
		
		// Opens the "TenkeySt18" up screen with a common text line.
		GetUpScreen.SelectUpScreenClose ("TenkeySt18");
		GetUpScreen.OnUpScreen ("TenkeySt18");

		AddToStartCommonTextSend ("入力装置");

	}

	//入力画面
	public void TapTenkey01Up () {

		AudioController.Play ("btn");
		// Wraps upward: a count of 9 becomes 10 and is reset to 0.
		tenkey01Cnt++;
		if (tenkey01Cnt > 9) {
			tenkey01Cnt = 0;
		}
		Tenkey01Change ();

	}
	public void TapTnekey01Down () {

		AudioController.Play ("btn");
		// Wraps downward: a count of 0 becomes -1 and is set to 9.
		tenkey01Cnt--;
		if (tenkey01Cnt < 0) {
			tenkey01Cnt = 9;
		} 
		Tenkey01Change ();
	}

	public void Tenkey01Change () {

		tenkey01_01.SetActive (false);
		tenkey01_02.SetActive (false);
		tenkey01_03.SetActive (false);
		tenkey01_04.SetActive (false);
		tenkey01_05.SetActive (false);
		tenkey01_06.SetActive (false);
		tenkey01_07.SetActive (false);
		tenkey01_08.SetActive (false);
		tenkey01_09.SetActive (false);
		tenkey01_00.SetActive (false);

		// Counters never leave 0..9, so the default case shows no digit only if a value outside
		// that range is set elsewhere.
		switch (tenkey01Cnt) {
		case 0:
			tenkey01_00.SetActive (true);
			break;
		case 1:
			tenkey01_01.SetActive (true);
			break;
		case 2:
			tenkey01_02.SetActive (true);
			break;
		case 3:
			tenkey01_03.SetActive (true);
			break;
		case 4:
			tenkey01_04.SetActive (true);
			break;
		case 5:
			tenkey01_05.SetActive (true);
			break;
		case 6:
			tenkey01_06.SetActive (true);
			break;
		case 7:
			tenkey01_07.SetActive (true);
			break;
		case 8:
			tenkey01_08.SetActive (true);
			break;
		case 9:
			tenkey01_09.SetActive (true);
			break;
		default:
			break;
		}

		//チェックメソッド
		TenkeyCheck ();
	}

	/// <summary>
	/// Same wrap and redraw as wheel one, applied to tenkey02Cnt.
	/// </summary>
	public void TapTenkey02Up () {

		AudioController.Play ("btn");
		tenkey02Cnt++;
		if (tenkey02Cnt > 9) {
			tenkey02Cnt = 0;
		}
		Tenkey02Change ();

	}
	public void TapTnekey02Down () {

		AudioController.Play ("btn");
		tenkey02Cnt--;
		if (tenkey02Cnt < 0) {
			tenkey02Cnt = 9;
		} 
		Tenkey02Change ();
	}

	public void Tenkey02Change () {

		tenkey02_01.SetActive (false);
		tenkey02_02.SetActive (false);
		tenkey02_03.SetActive (false);
		tenkey02_04.SetActive (false);
		tenkey02_05.SetActive (false);
		tenkey02_06.SetActive (false);
		tenkey02_07.SetActive (false);
		tenkey02_08.SetActive (false);
		tenkey02_09.SetActive (false);
		tenkey02_00.SetActive (false);

		switch (tenkey02Cnt) {
		case 0:
			tenkey02_00.SetActive (true);
			break;
		case 1:
			tenkey02_01.SetActive (true);
			break;
		case 2:
			tenkey02_02.SetActive (true);
			break;
		case 3:
			tenkey02_03.SetActive (true);
			break;
		case 4:
			tenkey02_04.SetActive (true);
			break;
		case 5:
			tenkey02_05.SetActive (true);
			break;
		case 6:
			tenkey02_06.SetActive (true);
			break;
		case 7:
			tenkey02_07.SetActive (true);
			break;
		case 8:
			tenkey02_08.SetActive (true);
			break;
		case 9:
			tenkey02_09.SetActive (true);
			break;
		default:
			break;
		}

		//チェックメソッド
		TenkeyCheck ();
	}

	/// <summary>
	/// Same wrap and redraw as wheel one, applied to tenkey03Cnt.
	/// </summary>
	public void TapTenkey03Up () {

		AudioController.Play ("btn");
		tenkey03Cnt++;
		if (tenkey03Cnt > 9) {
			tenkey03Cnt = 0;
		}
		Tenkey03Change ();

	}
	public void TapTnekey03Down () {

		AudioController.Play ("btn");
		tenkey03Cnt--;
		if (tenkey03Cnt < 0) {
			tenkey03Cnt = 9;
		} 
		Tenkey03Change ();
	}

	public void Tenkey03Change () {

		tenkey03_01.SetActive (false);
		tenkey03_02.SetActive (false);
		tenkey03_03.SetActive (false);
		tenkey03_04.SetActive (false);
		tenkey03_05.SetActive (false);
		tenkey03_06.SetActive (false);
		tenkey03_07.SetActive (false);
		tenkey03_08.SetActive (false);
		tenkey03_09.SetActive (false);
		tenkey03_00.SetActive (false);

		switch (tenkey03Cnt) {
		case 0:
			tenkey03_00.SetActive (true);
			break;
		case 1:
			tenkey03_01.SetActive (true);
			break;
		case 2:
			tenkey03_02.SetActive (true);
			break;
		case 3:
			tenkey03_03.SetActive (true);
			break;
		case 4:
			tenkey03_04.SetActive (true);
			break;
		case 5:
			tenkey03_05.SetActive (true);
			break;
		case 6:
			tenkey03_06.SetActive (true);
			break;
		case 7:
			tenkey03_07.SetActive (true);
			break;
		case 8:
			tenkey03_08.SetActive (true);
			break;
		case 9:
			tenkey03_09.SetActive (true);
			break;
		default:
			break;
		}

		//チェックメソッド
		TenkeyCheck ();
	}

	//チェック関数
	public void TenkeyCheck () {
		// Runs after every digit change and checks all three wheels at once; for example, 5, 3, 8
		// followed by one TapTenkey03Up gives 5, 3, 9 and clears the stage.
		if (tenkey01Cnt == 5 && tenkey02Cnt == 3 && tenkey03Cnt == 9) {
			//解除音
			AudioController.Play ("open");

			// Turning off the six button colliders stops further taps, so the clear coroutine is
			// not started again by later changes.
			tenkey01up.GetComponent<Collider2D> ().enabled = false;
			tenkey01down.GetComponent<Collider2D> ().enabled = false;
			tenkey02up.GetComponent<Collider2D> ().enabled = false;
			tenkey02down.GetComponent<Collider2D> ().enabled = false;
			tenkey03up.GetComponent<Collider2D> ().enabled = false;
			tenkey03down.GetComponent<Collider2D> ().enabled = false;

			//クリアのソーシングに飛ばす
			StartCoroutine (IStageClear ());
		}
	}

	public void TapEnergyChageButton () {
		// Shows the panel; TapChageNo hides it again.
		moviecheck.SetActive (true);
	}

	public void TapChageNo () {
		moviecheck.SetActive (false);
	}

	//回復アイテムを手に入れると超能力が回復する
	public void TapRecoverItem () {
		// Gives the energy drink to GetPsi and hides the item so it cannot be collected twice in
		// this visit.
		GetPsi.EnergyDrinkGet ();
		canrecover.SetActive (false);

		AddToStartCommonTextSend ("回復アイテム");

		// Saves the active scene ID under "回復アイテム"; Init compares that value with 20 on later
		// loads, and since the key holds one number, a later write of another ID replaces it.
		stagenum = SceneMerge.GetActiveSceneID ();
		PlayerPrefs.SetInt ("回復アイテム", stagenum);
	}
}
