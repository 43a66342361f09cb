/*
 * Drives one escape-room stage. Init looks up the scene objects by name, IFade runs the entry
 * sequence, and the public Tap methods, wired to taps in the scene, open close-up screens, hand
 * out items and queue stage text. The main puzzle is a five-wheel keypad: each wheel's counter is
 * stepped by its up and down buttons, and its Change method shows the matching digit object. Every
 * change runs TenkeyCheck, which on the right code locks the buttons, sets the "テンキーOK" session
 * flag and opens the desk. The trump card close-up branches on the selected psi power and on the
 * "透視した" session flag. The cached fields are only filled by Init, so no Tap method may run before
 * it.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameManager24 : BaseGameManager
{
	// シリアライズで設定したオブジェクトをセット

	[SerializeField]
		GameObject tutorial_start;

	/// <summary>
	/// Card item in the room; TapItemTrumpSt24 hides it and trumpobj once the card is taken.
	/// </summary>
	GameObject itemtrump;
	GameObject trumpobj;
	/// <summary>
	/// Shown only when the card close-up is tapped with psi selection 1.
	/// </summary>
	GameObject trumppsi;

	/// <summary>
	/// Up and down buttons for each of the five wheels. TenkeyCheck turns off their Collider2D
	/// components on a correct code, which stops further input.
	/// </summary>
	GameObject tenkey01up;
	GameObject tenkey01down;
	GameObject tenkey02up;
	GameObject tenkey02down;
	GameObject tenkey03up;
	GameObject tenkey03down;
	GameObject tenkey04up;
	GameObject tenkey04down;
	GameObject tenkey05up;
	GameObject tenkey05down;

	/// <summary>
	/// Ten digit objects per wheel, suffix _00 for digit 0. The wheel's Change method keeps exactly
	/// one of them active.
	/// </summary>
	GameObject tenkey01_01;
	GameObject tenkey01_02;
	GameObject tenkey01_03;
	GameObject tenkey01_04;
	GameObject tenkey01_05;
	GameObject tenkey01_06;
	GameObject tenkey01_07;
	GameObject tenkey01_08;
	GameObject tenkey01_09;
	GameObject tenkey01_00;

	GameObject tenkey02_01;
	GameObject tenkey02_02;
	GameObject tenkey02_03;
	GameObject tenkey02_04;
	GameObject tenkey02_05;
	GameObject tenkey02_06;
	GameObject tenkey02_07;
	GameObject tenkey02_08;
	GameObject tenkey02_09;
	GameObject tenkey02_00;

	GameObject tenkey03_01;
	GameObject tenkey03_02;
	GameObject tenkey03_03;
	GameObject tenkey03_04;
	GameObject tenkey03_05;
	GameObject tenkey03_06;
	GameObject tenkey03_07;
	GameObject tenkey03_08;
	GameObject tenkey03_09;
	GameObject tenkey03_00;

	GameObject tenkey04_01;
	GameObject tenkey04_02;
	GameObject tenkey04_03;
	GameObject tenkey04_04;
	GameObject tenkey04_05;
	GameObject tenkey04_06;
	GameObject tenkey04_07;
	GameObject tenkey04_08;
	GameObject tenkey04_09;
	GameObject tenkey04_00;

	GameObject tenkey05_01;
	GameObject tenkey05_02;
	GameObject tenkey05_03;
	GameObject tenkey05_04;
	GameObject tenkey05_05;
	GameObject tenkey05_06;
	GameObject tenkey05_07;
	GameObject tenkey05_08;
	GameObject tenkey05_09;
	GameObject tenkey05_00;

	/// <summary>
	/// Shown by TapEnergyChageButton and hidden again by TapChageNo.
	/// </summary>
	GameObject moviecheck;

	/// <summary>
	/// Recovery item in the room, hidden by Init or TapRecoverItem depending on the "回復アイテム"
	/// PlayerPrefs value.
	/// </summary>
	GameObject canrecover;

	/// <summary>
	/// Current digit of each wheel, kept in 0..9 by wrap-around in the Tap methods. These are not
	/// restored from the session, so every wheel starts at 0.
	/// </summary>
	int tenkey01Cnt = 0;
	int tenkey02Cnt = 0;
	int tenkey03Cnt = 0;
	int tenkey04Cnt = 0;
	int tenkey05Cnt = 0;

	/// <summary>
	/// Only written in TapRecoverItem, where it holds the active scene ID before it is saved.
	/// </summary>
	int stagenum = 0;



	/// <summary>
	/// ContextMenu lets Cache be run from the component's menu in the Unity editor. It only
	/// forwards to the base class.
	/// </summary>
	[ContextMenu ("Cache")]
	void Cache ()
	{
		base.Cache ();
	}

	protected override IEnumerator Init ()
	{


		// Sets the location and activates "Room01" before any lookups, so the stage starts in that
		// room.
		GetStageGroup.SetLocation ("最深部");
		GetStageGroup.ActiveStage ("Room01");

		// Every later Tap method uses these fields without null checks, so a renamed scene object
		// surfaces as a NullReferenceException on the first tap that touches it.
		itemtrump = StageGroup.GetStageObject ("トランプSt24");
		trumpobj = UpScreenGroup.GetUpObject ("TrumpObjSt24");

		trumppsi = UpScreenGroup.GetUpObject ("TrumpPsiSt24");

		tenkey01up = UpScreenGroup.GetUpObject ("Btn01Up");
		tenkey01down = UpScreenGroup.GetUpObject ("Btn01Under");
		tenkey02up = UpScreenGroup.GetUpObject ("Btn02Up");
		tenkey02down = UpScreenGroup.GetUpObject ("Btn02Under");
		tenkey03up = UpScreenGroup.GetUpObject ("Btn03Up");
		tenkey03down = UpScreenGroup.GetUpObject ("Btn03Under");
		tenkey04up = UpScreenGroup.GetUpObject ("Btn04Up");
		tenkey04down = UpScreenGroup.GetUpObject ("Btn04Under");
		tenkey05up = UpScreenGroup.GetUpObject ("Btn05Up");
		tenkey05down = UpScreenGroup.GetUpObject ("Btn05Under");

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

		tenkey04_01 = UpScreenGroup.GetUpObject ("Tenkey04_01");
		tenkey04_02 = UpScreenGroup.GetUpObject ("Tenkey04_02");
		tenkey04_03 = UpScreenGroup.GetUpObject ("Tenkey04_03");
		tenkey04_04 = UpScreenGroup.GetUpObject ("Tenkey04_04");
		tenkey04_05 = UpScreenGroup.GetUpObject ("Tenkey04_05");
		tenkey04_06 = UpScreenGroup.GetUpObject ("Tenkey04_06");
		tenkey04_07 = UpScreenGroup.GetUpObject ("Tenkey04_07");
		tenkey04_08 = UpScreenGroup.GetUpObject ("Tenkey04_08");
		tenkey04_09 = UpScreenGroup.GetUpObject ("Tenkey04_09");
		tenkey04_00 = UpScreenGroup.GetUpObject ("Tenkey04_00");

		tenkey05_01 = UpScreenGroup.GetUpObject ("Tenkey05_01");
		tenkey05_02 = UpScreenGroup.GetUpObject ("Tenkey05_02");
		tenkey05_03 = UpScreenGroup.GetUpObject ("Tenkey05_03");
		tenkey05_04 = UpScreenGroup.GetUpObject ("Tenkey05_04");
		tenkey05_05 = UpScreenGroup.GetUpObject ("Tenkey05_05");
		tenkey05_06 = UpScreenGroup.GetUpObject ("Tenkey05_06");
		tenkey05_07 = UpScreenGroup.GetUpObject ("Tenkey05_07");
		tenkey05_08 = UpScreenGroup.GetUpObject ("Tenkey05_08");
		tenkey05_09 = UpScreenGroup.GetUpObject ("Tenkey05_09");
		tenkey05_00 = UpScreenGroup.GetUpObject ("Tenkey05_00");

		moviecheck = UpScreenGroup.GetUpObject ("MovieAdCheck");

		canrecover = StageGroup.GetStageObject ("回復St24");


		// The saved value is the scene ID written by TapRecoverItem, so the item stays hidden on
		// reload only when that ID equals 24. A single key holds one ID, so any other stored ID
		// leaves it visible.
		if (PlayerPrefs.GetInt ("回復アイテム", 0) == 24) {
			canrecover.SetActive (false);

		}
		yield return null;
	}

	protected override IEnumerator IFade ()
	{


		// Hides the bottom toolbar and sets IsObjColl during the base fade. IEventStart reverts
		// both afterwards, so the order of these calls around the fade matters.
		GetUI.GetToolBar.IsToolBarInActive (ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = true;

		yield return StartCoroutine (base.IFade ());

		// Each ad call is guarded separately, so without an AdManager instance the fade still
		// reaches IEventStart.
		if (AdManager.Instance != null) {
			AdManager.Instance.BannerShow ("上段バナー");
		}

		if (AdManager.Instance != null) {
			AdManager.Instance.BannerShow ("下段バナー");
		}

		if (AdManager.Instance != null) {
			AdManager.Instance.IconHide ();
		}

		yield return StartCoroutine (IEventStart ());


	}

	IEnumerator IEventStart ()
	{
		GetUI.GetToolBar.IsToolBarActive (ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = false;
		yield return null;
	}

	/// <summary>
	/// Waits for the clear text to finish, then disables the toolbar and both close buttons before
	/// starting the clear event, so the player cannot leave the close-up during it.
	/// </summary>
	IEnumerator IStageClear () {

		yield return StartCoroutine (
			GetStageTextSend ("ステージクリア", 0.02f)
		);
		GetUI.GetToolBar.IsToolBarInActive (ToolBar.Type.Bottom);
		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;
		GetStageClear.EventStart ();



	}




	protected override void SetText ()
	{
	}

	public override void OnStageMoveed ()
	{
		base.OnStageMoveed ();
	}

	// アップ画面移動時（コピーして使う）
	public override void ItemUpScreen (ItemBox itembox)
	{
		base.ItemUpScreen (itembox);

		switch (itembox.ItemName) {
		case "st24_item_trump":
			// Only the card item queues extra text; every other item just gets the base close-up.
			AddToStartStageTextSend("トランプアップ");

			break;

		default:
			break;
		}
	}

	// ベンチ2アップ画面
	public void TapBenchRoom02St24 ()
	{
		GetUpScreen.OnUpScreen ("Room02BenchSt24");

	}

	// アイテム「トランプ」配置位置
	public void TapItemTrumpSt24 ()
	{
		// Registers the item, switches the close-up, then hides both the room card and its
		// close-up object so it cannot be picked up twice.
		GetItem.OnItemGet ("st24_item_trump", "ItemTrumpSt24");
		GetUpScreen.SelectUpScreenClose ("ItemTrumpSt24");
		GetUpScreen.OnUpScreen ("ItemTrumpSt24");
		itemtrump.SetActive (false);
		trumpobj.SetActive (false);
		AddToStartStageTextSend("トランプゲット");
	}

	// アイテムトランプアップ
	public void TapUpItemTrumpSt24 ()
	{
		// Once "透視した" is set, every later tap goes straight to the card-back close-up.
		if (!Session.GetBoolean ("透視した", false)) {

			// 超能力使用
			if (GetPsi.handon == false) {

				// Psi use needs a positive "Point" value, except selection 0, which goes through
				// even at zero points.
				if (PlayerPrefs.GetInt ("Point", 0) > 0 || GetPsi.selectpsi == 0) {
					GetPsi.PsiUse ();
					// Selection 1 is the success path: it locks the close button, shows trumppsi
					// and sets "透視した" so the reveal happens only once.
					if (GetPsi.selectpsi == 1) {
						GetUpScreen.IsCloseButton = false;
						trumppsi.SetActive (true);
						AddToStartStageTextSend("トランプ透視");
						Session.SetBoolean ("透視した", true);
					} else if (GetPsi.selectpsi != 0) {
						GetUpScreen.IsCloseButton = false;

						StartCoroutine (PsiMiss ());
					} else {
						GetUpScreen.SelectUpScreenClose ("ItemTrumpBackSt24");
						GetUpScreen.OnUpScreen ("ItemTrumpBackSt24");
						AddToStartStageTextSend("トランプ裏アップ");
					}
				} else {
					// With zero points and a nonzero selection, psi is not used and only the gauge
					// message is queued.
					if (GetPsi.selectpsi != 0) {
						AddToStartCommonTextSend("超能力ゲージ0");
					}
				}
				// Started whenever the hand is not on, even if psi was not used, so the close
				// button is turned back on 2.5 seconds later on every such path.
				StartCoroutine (Clairvoyance ());
			}

		} else {
			GetUpScreen.SelectUpScreenClose ("ItemTrumpBackSt24");
			GetUpScreen.OnUpScreen ("ItemTrumpBackSt24");
			AddToStartStageTextSend("トランプ裏アップ");
		}
	}

	IEnumerator Clairvoyance ()
	{
		yield return new WaitForSeconds (2.5f);
		GetUpScreen.IsCloseButton = true;
	}

	/// <summary>
	/// Only selections 2 and 3 get a text; any other miss value queues nothing.
	/// </summary>
	IEnumerator PsiMiss ()
	{
		yield return new WaitForSeconds (1.0f);
		if (GetPsi.selectpsi == 2) {
			AddToStartStageTextSend("トランプ念動力");
		} else if (GetPsi.selectpsi == 3) {
			AddToStartStageTextSend("トランプ電気");
		}
	}



	// アイテム「ボール棚」配置向き
	public void TapShelfRoom05St24 ()
	{
		GetUpScreen.OnUpScreen ("ShelfRoom05St24");
		AddToStartStageTextSend("ボール棚");

	}

	// アイテム「机」配置位置
	public void TapDeskRoom06St24 ()
	{
		GetUpScreen.OnUpScreen ("DeskRoom06St24");
	}

	/// <summary>
	/// Plays the drawer sound and switches back to the plain desk close-up.
	/// </summary>
	public void TapUpDeskOpenRoom06St24 ()
	{
		AudioController.Play ("drawer");
		GetUpScreen.SelectUpScreenClose ("DeskRoom06St24");
		GetUpScreen.OnUpScreen ("DeskRoom06St24");
	}

	public void TapUpDeskRoom06St24 ()
	{
		// The "テンキーOK" flag decides between the open drawer and the keypad. It is set only by
		// TenkeyCheck, so the desk stays locked until the code is entered.
		if (Session.GetBoolean ("テンキーOK", false)) {
			AudioController.Play ("drawer");
			GetUpScreen.SelectUpScreenClose ("DeskOpenRoom06St24");
			GetUpScreen.OnUpScreen ("DeskOpenRoom06St24");
		} else {
			GetUpScreen.SelectUpScreenClose ("TenkeySt24");
			GetUpScreen.OnUpScreen ("TenkeySt24");
			AddToStartCommonTextSend("入力装置");
		}
	}

	/// <summary>
	/// Steps wheel 1 up with wrap-around. For example, 9 becomes 10, is reset to 0, and tenkey01_00
	/// is shown.
	/// </summary>
	public void TapTenkey01Up() {
		AudioController.Play ("btn");
		tenkey01Cnt++;

		if (tenkey01Cnt > 9) {
			tenkey01Cnt = 0;
		} 
		Tenkey01Change ();
	}

	/// <summary>
	/// Steps wheel 1 down with wrap-around. For example, 0 becomes -1, is reset to 9, and
	/// tenkey01_09 is shown.
	/// </summary>
	public void TapTnekey01Down() {
		AudioController.Play ("btn");
		tenkey01Cnt--;
		if (tenkey01Cnt < 0) {
			tenkey01Cnt = 9;
		}
		Tenkey01Change ();
	}

	/// <summary>
	/// Hides all ten digits first, then shows the one for the counter, so exactly one is active.
	/// The default case is never reached because the counter stays in 0..9.
	/// </summary>
	public void Tenkey01Change() {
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
		// Checking after every single step means the code is accepted as soon as the last wheel
		// reaches its digit, without a confirm button.
		TenkeyCheck ();
	}

	/// <summary>
	/// Wheels 2 to 5 repeat wheel 1's logic on their own counters and digit objects.
	/// </summary>
	public void TapTenkey02Up() {
		AudioController.Play ("btn");
		tenkey02Cnt++;

		if (tenkey02Cnt > 9) {
			tenkey02Cnt = 0;
		} 
		Tenkey02Change ();
	}

	public void TapTnekey02Down() {
		AudioController.Play ("btn");
		tenkey02Cnt--;
		if (tenkey02Cnt < 0) {
			tenkey02Cnt = 9;
		}
		Tenkey02Change ();
	}

	public void Tenkey02Change() {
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
		TenkeyCheck ();
	}

	public void TapTenkey03Up() {
		AudioController.Play ("btn");
		tenkey03Cnt++;

		if (tenkey03Cnt > 9) {
			tenkey03Cnt = 0;
		} 
		Tenkey03Change ();
	}

	public void TapTnekey03Down() {
		AudioController.Play ("btn");
		tenkey03Cnt--;
		if (tenkey03Cnt < 0) {
			tenkey03Cnt = 9;
		}
		Tenkey03Change ();
	}

	public void Tenkey03Change() {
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
		TenkeyCheck ();
	}

	public void TapTenkey04Up() {
		AudioController.Play ("btn");
		tenkey04Cnt++;

		if (tenkey04Cnt > 9) {
			tenkey04Cnt = 0;
		} 
		Tenkey04Change ();
	}

	public void TapTnekey04Down() {
		AudioController.Play ("btn");
		tenkey04Cnt--;
		if (tenkey04Cnt < 0) {
			tenkey04Cnt = 9;
		}
		Tenkey04Change ();
	}

	public void Tenkey04Change() {
		tenkey04_01.SetActive (false);
		tenkey04_02.SetActive (false);
		tenkey04_03.SetActive (false);
		tenkey04_04.SetActive (false);
		tenkey04_05.SetActive (false);
		tenkey04_06.SetActive (false);
		tenkey04_07.SetActive (false);
		tenkey04_08.SetActive (false);
		tenkey04_09.SetActive (false);
		tenkey04_00.SetActive (false);

		switch (tenkey04Cnt) {
		case 0:
			tenkey04_00.SetActive (true);
			break;
		case 1:
			tenkey04_01.SetActive (true);
			break;
		case 2:
			tenkey04_02.SetActive (true);
			break;
		case 3:
			tenkey04_03.SetActive (true);
			break;
		case 4:
			tenkey04_04.SetActive (true);
			break;
		case 5:
			tenkey04_05.SetActive (true);
			break;
		case 6:
			tenkey04_06.SetActive (true);
			break;
		case 7:
			tenkey04_07.SetActive (true);
			break;
		case 8:
			tenkey04_08.SetActive (true);
			break;
		case 9:
			tenkey04_09.SetActive (true);
			break;
		default:
			break;
		}
		TenkeyCheck ();
	}

	public void TapTenkey05Up() {
		AudioController.Play ("btn");
		tenkey05Cnt++;

		if (tenkey05Cnt > 9) {
			tenkey05Cnt = 0;
		} 
		Tenkey05Change ();
	}

	public void TapTnekey05Down() {
		AudioController.Play ("btn");
		tenkey05Cnt--;
		if (tenkey05Cnt < 0) {
			tenkey05Cnt = 9;
		}
		Tenkey05Change ();
	}

	public void Tenkey05Change() {
		tenkey05_01.SetActive (false);
		tenkey05_02.SetActive (false);
		tenkey05_03.SetActive (false);
		tenkey05_04.SetActive (false);
		tenkey05_05.SetActive (false);
		tenkey05_06.SetActive (false);
		tenkey05_07.SetActive (false);
		tenkey05_08.SetActive (false);
		tenkey05_09.SetActive (false);
		tenkey05_00.SetActive (false);

		switch (tenkey05Cnt) {
		case 0:
			tenkey05_00.SetActive (true);
			break;
		case 1:
			tenkey05_01.SetActive (true);
			break;
		case 2:
			tenkey05_02.SetActive (true);
			break;
		case 3:
			tenkey05_03.SetActive (true);
			break;
		case 4:
			tenkey05_04.SetActive (true);
			break;
		case 5:
			tenkey05_05.SetActive (true);
			break;
		case 6:
			tenkey05_06.SetActive (true);
			break;
		case 7:
			tenkey05_07.SetActive (true);
			break;
		case 8:
			tenkey05_08.SetActive (true);
			break;
		case 9:
			tenkey05_09.SetActive (true);
			break;
		default:
			break;
		}
		TenkeyCheck ();
	}

	/// <summary>
	/// The code is 6, 9, 0, 3, 7 for wheels 1 to 5. Because all counters start at 0, wheel 3
	/// already matches without being touched.
	/// </summary>
	public void TenkeyCheck() {
		if (tenkey01Cnt == 6 &&
			tenkey02Cnt == 9 &&
			tenkey03Cnt == 0 &&
		tenkey04Cnt == 3 &&
		tenkey05Cnt == 7) {
			AudioController.Play ("open");
			// With every button's collider off, no further tap can change a counter, so the wheels
			// stay on the code and this branch cannot run again.
			tenkey01up.GetComponent<Collider2D> ().enabled = false;
			tenkey01down.GetComponent<Collider2D> ().enabled = false;
			tenkey02up.GetComponent<Collider2D> ().enabled = false;
			tenkey02down.GetComponent<Collider2D> ().enabled = false;
			tenkey03up.GetComponent<Collider2D> ().enabled = false;
			tenkey03down.GetComponent<Collider2D> ().enabled = false;
			tenkey04up.GetComponent<Collider2D> ().enabled = false;
			tenkey04down.GetComponent<Collider2D> ().enabled = false;
			tenkey05up.GetComponent<Collider2D> ().enabled = false;
			tenkey05down.GetComponent<Collider2D> ().enabled = false;


			StartCoroutine (TenkeyOk ());
			AddToStartCommonTextSend("入力正解");

			// Sets the flag so TapUpDeskRoom06St24 opens the drawer directly from now on.
			Session.SetBoolean ("テンキーOK", true);
		}
	}

	/// <summary>
	/// The one-second delay lets the solve sound and text play before the view changes to the open
	/// drawer.
	/// </summary>
	IEnumerator TenkeyOk() {
		yield return new WaitForSeconds (1.0f);
		AudioController.Play ("drawer");
		GetUpScreen.SelectUpScreenClose ("DeskOpenRoom06St24");
		GetUpScreen.OnUpScreen ("DeskOpenRoom06St24");
	}

	/// <summary>
	/// Shows the clear-item close-up and starts the clear sequence, which then disables the toolbar
	/// and close buttons.
	/// </summary>
	public void TapClearCard ()
	{
		GetUpScreen.SelectUpScreenClose ("ClearItemSt24");
		GetUpScreen.OnUpScreen ("ClearItemSt24");
		StartCoroutine (IStageClear ());
	}




	// チェンジボタン
	public void TapEnergyChageButton ()
	{
		moviecheck.SetActive (true);
	}

	public void TapChageNo ()
	{
		moviecheck.SetActive (false);
	}

	// 回復アイテム処理
	public void TapRecoverItem ()
	{
		// Gives the energy drink, hides the item and saves the active scene ID. Init compares that
		// ID with 24 to keep the item hidden on reload.
		GetPsi.EnergyDrinkGet ();
		canrecover.SetActive (false);
		AddToStartCommonTextSend("回復アイテム");
		stagenum = SceneMerge.GetActiveSceneID();
		PlayerPrefs.SetInt ("回復アイテム", stagenum);
	}
}
