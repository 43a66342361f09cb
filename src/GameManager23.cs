/*
 * Runs one stage of the game. Init caches close-up objects by name and hides the recovery pickup
 * if it was already claimed. IFade fades in, shows the banners, then re-enables the bottom
 * toolbar. The public Tap handlers open close-up screens and queue texts, and they record progress
 * in Session flags: the USB is taken with GetPsi, then used on the PC, and the three keypad wheels
 * are set until their combination opens the drawer. Tapping the clear card runs the stage-clear
 * sequence. The Tap handlers use the objects cached in Init, so Init must run first.
 */
using UnityEngine;
using System.Collections;

public class GameManager23 : BaseGameManager {

	// ステージ固有
	[SerializeField] private GameObject	tutorial_start;

	/// <summary>
	/// Close-up object for the USB. GetUsb hides it once the USB is taken.
	/// </summary>
	GameObject itemusb;


	/// <summary>
	/// Hidden until TapUpPcSt23 consumes the USB item and shows it.
	/// </summary>
	GameObject pctextobj;

	/// <summary>
	/// Up and down buttons for the three keypad wheels. TenkeyCheck disables their colliders once
	/// the combination matches.
	/// </summary>
	GameObject tenkey01up;
	GameObject tenkey01down;
	GameObject tenkey02up;
	GameObject tenkey02down;
	GameObject tenkey03up;
	GameObject tenkey03down;

	/// <summary>
	/// Ten digit images per wheel, where the _00 suffix is digit 0. Each Change method keeps only
	/// the image for the wheel's current count active.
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

	GameObject moviecheck;
	GameObject canrecover;

	/// <summary>
	/// Current digit of each wheel, kept in 0..9 by the wrap checks in the tap handlers. These
	/// fields start at the int default of 0.
	/// </summary>
	int tenkey01Cnt;
	int tenkey02Cnt;
	int tenkey03Cnt;

	/// <summary>
	/// Only written by TapRecoverItem, just before it is saved to PlayerPrefs.
	/// </summary>
	int stagenum;

	/// <summary>
	/// ContextMenu lets Cache be run from the component's inspector menu in the Unity editor.
	/// </summary>
	[ContextMenu("Cache")]
	void Cache()
	{
		base.Cache();
	}

	protected override IEnumerator Init() {
		GetStageGroup.SetLocation("最深部");
		GetStageGroup.ActiveStage("Room01");

		// Every later SetActive or GetComponent call on these fields depends on these lookups
		// having succeeded.
		itemusb = UpScreenGroup.GetUpObject("UsbItemSt23");

		pctextobj = UpScreenGroup.GetUpObject("PcMemoSt23");

		tenkey01up = UpScreenGroup.GetUpObject("Btn01Up");
		tenkey01down = UpScreenGroup.GetUpObject("Btn01Under");
		tenkey02up = UpScreenGroup.GetUpObject("Btn02Up");
		tenkey02down = UpScreenGroup.GetUpObject("Btn02Under");
		tenkey03up = UpScreenGroup.GetUpObject("Btn03Up");
		tenkey03down = UpScreenGroup.GetUpObject("Btn03Under");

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

		moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");


		canrecover = StageGroup.GetStageObject("回復St23");
		// TapRecoverItem saves the active scene ID under this key. The pickup is hidden only when
		// the stored value is 23; an unset key reads as 0 and leaves it visible.
		if(PlayerPrefs.GetInt("回復アイテム", 0) == 23)
		{
			canrecover.SetActive(false);
		}
		yield return null;
	}

	protected override IEnumerator IFade() {

		// The bottom toolbar is hidden and IsObjColl is set to true for the whole fade.
		// IEventStart reverses both once the fade coroutine has finished.
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = true;

		// フェードから始まる
		yield return StartCoroutine(base.IFade());

		// バナー広告を表示する
		if(AdManager.Instance != null)
		{
			AdManager.Instance.BannerShow("上段バナー");
			AdManager.Instance.BannerShow("下段バナー");
		}

		if(AdManager.Instance != null) {
			AdManager.Instance.IconHide();
		}
 
		// Waiting on IEventStart makes IFade complete only after the toolbar is back.
		yield return StartCoroutine (IEventStart ());

	}


	IEnumerator IEventStart(){
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = false;
		yield return null;
	}

	IEnumerator IStageClear()
	{
		// ステージクリア文を表示

		yield return StartCoroutine (GetStageTextSend ("ステージクリア"));
		// These run only after the clear text coroutine ends. With the toolbar and both close
		// buttons off, nothing but GetStageClear's event remains on offer.
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton =false;

		GetStageClear.EventStart ();



	}

	#region 一部分だけを差し替えたい場合
	protected override void SetText()
	{
	}
	#endregion

	/// <summary>ステージ間の移動が完了した時に呼び出す</summary>
	public override void OnStageMoveed()
	{
		base.OnStageMoveed();

	}


	/// <summary> 超能力を使わなくてもアイテムを獲得した時にアイテム取得文を表示する為にoverride</summary>
	public override void ItemUpScreen(ItemBox itembox)
	{
		// The base behaviour runs first; the USB item then gets an extra stage text on top of it.
		base.ItemUpScreen(itembox);

		if(itembox.ItemName == "st20_item_usb")
		{
			AddToStartStageTextSend("USBアップ");
		}
	}

	public void TapPaperRoom01St23()
	{
		GetUpScreen.OnUpScreen("Room01_PaperSt23",true);
	}

	public void TapUpPaperRoom01St23()
	{
		GetUpScreen.SelectUpScreenClose("Memo02St23");
		GetUpScreen.OnUpScreen("Memo02St23",true);

		AddToStartStageTextSend("ヒント");

	}

	public void TapHighShelfRoom02St23()
	{
		GetUpScreen.SelectUpScreenClose("HighShelfRoom02St23");
		GetUpScreen.OnUpScreen("HighShelfRoom02St23",true);

		// The flag is set in GetUsb, so the shelf gives a common text once the USB is taken and
		// the stage's close-up text before that.
		if(Session.GetBoolean("USB取った", false)== true)
		{
			AddToStartCommonTextSend("高棚");

		}
		else
		{
			AddToStartStageTextSend("高棚アップ");
		}
	}

	public void TapItemUsbSt23()
	{

		// Runs only while the USB is untaken and GetPsi.handon is false; otherwise the tap does
		// nothing.
		if(Session.GetBoolean("USB取った", false)== false && GetPsi.handon == false)
		{
			// With a positive Point, GetPsi.PsiUse is called and the outcome depends on selectpsi.
			// With zero points, a gauge-empty text is shown unless selectpsi is 0.
			if (PlayerPrefs.GetInt ("Point", 0) > 0) {

				GetPsi.PsiUse ();

				// Only selectpsi 2 obtains the USB. The close button is hidden until Clairvoyance
				// restores it.
				if(GetPsi.selectpsi == 2)
				{
					GetUpScreen.IsCloseButton = false;

					AddToStartStageTextSend("高棚念動力");
					StartCoroutine(GetUsb());
				}
				else if(GetPsi.selectpsi == 0)
				{
				}
				else
				{
					// For any value other than 0 or 2, PsiMiss chooses the text, which also hides
					// the close button meanwhile.
					GetUpScreen.IsCloseButton = false;
					StartCoroutine(PsiMiss());

				}
			} else {
				if(GetPsi.selectpsi == 0)
				{
				}
				else
				{
					AddToStartCommonTextSend ("超能力ゲージ0");
				}
			}

			// Started on every path through this guard. After 2.5 s it re-enables the close
			// button, which is later than GetUsb's 2 s and PsiMiss's 1 s delays, so the button
			// returns after their texts.
			StartCoroutine(Clairvoyance());
		}

	}

	IEnumerator GetUsb()
	{
		yield return new WaitForSeconds (2f);

		// After the 2 s delay, the item is granted, its close-up is shown, the taken flag is set
		// and the shelf object is hidden, in that order.
		GetItem.OnItemGet ("st20_item_usb",  "ItemUsbSt23" ,true);
		GetUpScreen.SelectUpScreenClose("ItemUsbSt23");
		GetUpScreen.OnUpScreen("ItemUsbSt23",true);
		Session.SetBoolean("USB取った", true);
		itemusb.SetActive(false);

		AddToStartStageTextSend("USBゲット");

	}

	IEnumerator Clairvoyance()
	{
		yield return new WaitForSeconds(2.5f);

		GetUpScreen.IsCloseButton = true;
	}

	IEnumerator PsiMiss()
	{
		yield return new WaitForSeconds(1f);

		// selectpsi is read again after the delay, so the text follows its value at that moment.
		// Only 1 and 3 have a text; any other value shows nothing.
		if (GetPsi.selectpsi == 1) {
			AddToStartStageTextSend ("高棚透視");
		} else if (GetPsi.selectpsi == 3) {

			AddToStartStageTextSend("高棚電気");
		}

	}

	public void TapDeskRoom03St23()
	{
		GetUpScreen.OnUpScreen("DeskRoom03St20",true);
	}

	public void TapPcSt23()
	{

		GetUpScreen.SelectUpScreenClose("PcSt23");
		GetUpScreen.OnUpScreen("PcSt23",true);

		// Once TapUpPcSt23 has set the used flag, the PC gives the hint text instead of its first
		// text.
		if(Session.GetBoolean("USB使った", false)== true)
		{
			AddToStartStageTextSend("ヒント");
		}
		else
		{
			AddToStartStageTextSend("PCアップ");
		}
	}

	public void TapUpPcSt23()
	{
		// Proceeds only when the Session flag keyed by the item name is true; otherwise tapping
		// the PC close-up does nothing.
		if (Session.GetBoolean ("st20_item_usb", false) == true) {
			GetItem.ItemUsed (new string[]{ "st20_item_usb" });
			pctextobj.SetActive (true);

			AddToStartStageTextSend("USB使用");

			// Setting this flag changes the text TapPcSt23 shows from now on.
			Session.SetBoolean("USB使った", true);
		}
	}




	public void TapPaperRoom05St23()
	{
		GetUpScreen.OnUpScreen("PaperRoom05St23",true);
	}

	public void TapUpPaperSt23()
	{
		GetUpScreen.SelectUpScreenClose("Memo01St23");
		GetUpScreen.OnUpScreen("Memo01St23",true);

		AddToStartStageTextSend("ヒント");
	}

	public void TapShelfRoom03St23()
	{
		GetUpScreen.OnUpScreen("DrawerCloseRoom03St23",true);
	}

	public void TapUpShelfTopOpenSt23()
	{
		AudioController.Play ("drawer");
		GetUpScreen.SelectUpScreenClose("DrawerCloseRoom03St23");
		GetUpScreen.OnUpScreen("DrawerCloseRoom03St23",true);
	}

	public void TapUpShelfTopSt23()
	{
		// The flag set by TenkeyCheck decides whether the drawer opens directly or the keypad is
		// shown.
		if (Session.GetBoolean ("テンキーOK", false) == true) {
			AudioController.Play ("drawer");
			GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St23");
			GetUpScreen.OnUpScreen("DrawerOpenRoom03St23",true);
		} else {
			GetUpScreen.SelectUpScreenClose("TenkeySt23");
			GetUpScreen.OnUpScreen("TenkeySt23",true);

			AddToStartCommonTextSend("入力装置");

		}
	}


	public void TapTenkey01Up()
	{
		AudioController.Play ("btn");

		// Wraps upward: from 9, the increment gives 10, which is reset to 0.
		tenkey01Cnt++;

		if (tenkey01Cnt > 9) {

			tenkey01Cnt = 0;

		}

		Tenkey01Change ();

	}

	public void TapTnekey01Down()
	{
		AudioController.Play ("btn");
		// Wraps downward: from 0, the decrement gives -1, which is reset to 9.
		tenkey01Cnt--;

		if (tenkey01Cnt < 0) {

			tenkey01Cnt = 9;

		}

		Tenkey01Change ();
	}

	public void Tenkey01Change()
	{
		// All ten images are turned off first so that the switch below leaves exactly one visible.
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

		// The default case is never reached while the count stays within 0..9.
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

		// The combination is checked after every single wheel change, not on a separate confirm.
		TenkeyCheck ();
	}


	public void TapTenkey02Up()
	{
		AudioController.Play ("btn");
		tenkey02Cnt++;

		if (tenkey02Cnt > 9) {

			tenkey02Cnt = 0;

		}
		Tenkey02Change ();

	}

	public void TapTnekey02Down()
	{
		AudioController.Play ("btn");
		tenkey02Cnt--;

		if (tenkey02Cnt < 0) {

			tenkey02Cnt = 9;

		}
		Tenkey02Change ();
	}

	public void Tenkey02Change()
	{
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

		// Follows the same pattern as Tenkey01Change, applied to the second wheel.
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

	public void TapTenkey03Up()
	{
		AudioController.Play ("btn");
		tenkey03Cnt++;

		if (tenkey03Cnt > 9) {

			tenkey03Cnt = 0;

		}
		Tenkey03Change ();

	}

	public void TapTnekey03Down()
	{
		AudioController.Play ("btn");
		tenkey03Cnt--;

		if (tenkey03Cnt < 0) {

			tenkey03Cnt = 9;

		}

		Tenkey03Change ();
	}

	public void Tenkey03Change()
	{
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

		// Follows the same pattern as Tenkey01Change, applied to the third wheel.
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

	public void TenkeyCheck()
	{
		// Matches only when the wheels read 4, 9 and 0 left to right. For example, stepping the
		// first wheel down from 0 gives 9, not 4, and so it does not open.
		if (tenkey01Cnt == 4 && tenkey02Cnt == 9 && tenkey03Cnt == 0) 
		{
			AudioController.Play ("open");
			// Disabling all six button colliders freezes the wheels on the matching combination,
			// so this block cannot run a second time through taps.
			tenkey01up.GetComponent<Collider2D> ().enabled = false;
			tenkey01down.GetComponent<Collider2D> ().enabled = false;
			tenkey02up.GetComponent<Collider2D> ().enabled = false;
			tenkey02down.GetComponent<Collider2D> ().enabled = false;
			tenkey03up.GetComponent<Collider2D> ().enabled = false;
			tenkey03down.GetComponent<Collider2D> ().enabled = false;
			// The coroutine opens the drawer screen after 1 s. The flag is set at once, so
			// TapUpShelfTopSt23 opens the drawer from then on.
			StartCoroutine (TenkeyOk ());
			Session.SetBoolean ("テンキーOK", true);

			AddToStartCommonTextSend("入力正解");
		}
	}

	IEnumerator TenkeyOk()
	{
		
		yield return new WaitForSeconds(1f);
		
		AudioController.Play ("drawer");
		GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St23");
		GetUpScreen.OnUpScreen("DrawerOpenRoom03St23",true);

	}


	public void TapClearCard()
	{
		GetUpScreen.SelectUpScreenClose("ClearItemSt23");
		GetUpScreen.OnUpScreen("ClearItemSt23",true);

		// The clear sequence first waits for its text, then hands over to GetStageClear.
		StartCoroutine(IStageClear());
	}

	public void TapEnergyChageButton(){
		// Shows the movie-check object; TapChageNo hides it again.
		moviecheck.SetActive (true);
	}

	public void TapChageNo(){
		moviecheck.SetActive (false);
	}

	public void TapRecoverItem(){
		// The drink is granted and the pickup hidden at once. Saving the scene ID lets Init keep
		// the pickup hidden on a later visit when that ID is 23.
		GetPsi.EnergyDrinkGet ();
		canrecover.SetActive (false);

		AddToStartCommonTextSend("回復アイテム");

		stagenum = SceneMerge.GetActiveSceneID ();
		PlayerPrefs.SetInt ("回復アイテム", stagenum);
	}

}
