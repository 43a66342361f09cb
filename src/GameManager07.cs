/*
 * Runs one puzzle stage. Init looks up the stage's objects by name, and IFade plays the base fade,
 * shows the banners and then hands control to the player through IEventStart. After that, public
 * Tap handlers wired to scene objects drive the puzzle. Progress between handlers lives in Session
 * booleans, so most steps check a flag set by an earlier one: throw the can away, use psi
 * selection 1 on the trash, then selection 2 inside it, then use the code. Four dial counters are
 * shared by their Up, Down and Change methods and by TenkeyCheck, which opens the box when the
 * dials read 1, 9, 6 and 8.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Advertisements;
using NendUnityPlugin.AD;
public class GameManager07 : BaseGameManager {

	[SerializeField] GameObject tutorial_start; //スタート地点
	/// <summary>
	/// Init assigns every GameObject field below by a name lookup on StageGroup or UpScreenGroup,
	/// so the handlers depend on Init having run first.
	/// </summary>
	GameObject itemcan;
	GameObject itemcode;
	GameObject codeobj;
	GameObject neon01;
	GameObject neon02;
	GameObject neon03;
	GameObject neon04;
	GameObject neon05;
	GameObject boxcover;
	/// <summary>
	/// Each of these objects is visible while its matching neon tube is off; the TapSwitch handlers
	/// swap the two together.
	/// </summary>
	GameObject btn01off;
	GameObject btn02off;
	GameObject btn03off;
	GameObject btn04off;
	GameObject btn05off;
	/// <summary>
	/// These are the up and down arrows of the four dials. TenkeyCheck turns off their Collider2D
	/// once the right code is entered, which freezes the dials.
	/// </summary>
	GameObject tenkey01up;
	GameObject tenkey01down;
	GameObject tenkey02up;
	GameObject tenkey02down;
	GameObject tenkey03up;
	GameObject tenkey03down;
	GameObject tenkey04up;
	GameObject tenkey04down;
	/// <summary>
	/// Each dial has ten digit objects, and its Change method leaves exactly one of them active,
	/// picked by that dial's counter.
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
	/// <summary>
	/// This panel is shown by TapEnergyChageButton and hidden by TapChageNo.
	/// </summary>
	GameObject moviecheck;
	GameObject canrecover; //回復
	/// <summary>
	/// The dial counters start at 0 and always stay in 0 to 9, because the Up and Down handlers
	/// wrap them.
	/// </summary>
	int tenkey01Cnt=0;
	int tenkey02Cnt=0;
	int tenkey03Cnt=0;
	int tenkey04Cnt=0;
	/// <summary>
	/// Each flag mirrors whether its neon tube is active and decides which way the next tap of that
	/// switch goes.
	/// </summary>
	bool neon01flg = false;
	bool neon02flg = false;
	bool neon03flg = false;
	bool neon04flg = false;
	bool neon05flg = false;
	/// <summary>
	/// Holds the scene ID that TapRecoverItem writes to PlayerPrefs.
	/// </summary>
	int stagenum;

	/// <summary>
	/// 初期設定
	/// </summary>
	[ContextMenu("Cache")]
	void Cache() {
		// Only delegates to the base class. The ContextMenu attribute lets this be run from the
		// component's menu in the Unity editor.
		base.Cache ();
	}

	/// <summary>
	/// ゲーム内設定類
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator Init(){
		// Sets the location and makes Room01 the active stage before any objects are looked up.
		GetStageGroup.SetLocation ("最深部");
		GetStageGroup.ActiveStage ("Room01");

		// Objects in the room come from StageGroup, and objects on the close-up screens come from
		// UpScreenGroup.
		itemcan = StageGroup.GetStageObject ("缶St07");
		itemcode = UpScreenGroup.GetUpObject ("PsiCodeObjSt07");
		codeobj = StageGroup.GetStageObject ("スイッチSt07");
		neon01 = StageGroup.GetStageObject ("ネオン管01St07");
		neon02 = StageGroup.GetStageObject ("ネオン管02St07");
		neon03 = StageGroup.GetStageObject ("ネオン管03St07");
		neon04 = StageGroup.GetStageObject ("ネオン管04St07");
		neon05 = StageGroup.GetStageObject ("ネオン管05St07");
		boxcover = UpScreenGroup.GetUpObject ("Box_CoverSt07");
		btn01off = UpScreenGroup.GetUpObject ("Btn01OffSt07");
		btn02off = UpScreenGroup.GetUpObject ("Btn02OffSt07");
		btn03off = UpScreenGroup.GetUpObject ("Btn03OffSt07");
		btn04off = UpScreenGroup.GetUpObject ("Btn04OffSt07");
		btn05off = UpScreenGroup.GetUpObject ("Btn05OffSt07");
		tenkey01up = UpScreenGroup.GetUpObject ("Btn01Up");
		tenkey01down = UpScreenGroup.GetUpObject ("Btn01Under");
		tenkey02up = UpScreenGroup.GetUpObject ("Btn02Up");
		tenkey02down = UpScreenGroup.GetUpObject ("Btn02Under");
		tenkey03up = UpScreenGroup.GetUpObject ("Btn03Up");
		tenkey03down = UpScreenGroup.GetUpObject ("Btn03Down");
		tenkey04up = UpScreenGroup.GetUpObject ("Btn04Up");
		tenkey04down = UpScreenGroup.GetUpObject ("Btn04Down");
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
		moviecheck = UpScreenGroup.GetUpObject ("MovieAdCheck");
		canrecover = StageGroup.GetStageObject ("回復St07");

		// The recovery item is hidden when the saved value equals 7. TapRecoverItem writes the
		// active scene ID under this same key.
		if (PlayerPrefs.GetInt ("回復アイテム", 0) == 7) {
			canrecover.SetActive (false);
		}

		// Yields one frame so that Init fits the base class's coroutine signature.
		yield return null;
	}

	/// <summary>
	/// フェードイン
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator IFade(){
		// Disables the bottom toolbar and sets IsObjColl to true for the length of the fade.
		// IEventStart undoes both settings afterwards.
		GetUI.GetToolBar.IsToolBarInActive (ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl=true;

		// Waits for the base fade to finish before the banners are shown and the start event runs.
		yield return StartCoroutine (base.IFade ());
		// バナーを表示させます。
		if (AdManager.Instance != null) {
			// 上段に表示するためのアニメーションを再生させる「上段バナー」を指定して実行します。
			AdManager.Instance.BannerShow("上段バナー");
			// 下段に表示するためのアニメーションを再生させる「下段バナー」を指定して実行します。
			AdManager.Instance.BannerShow("下段バナー");
		}
		// アイコンを非表示にします。
		if (AdManager.Instance != null)
		{
			AdManager.Instance.IconHide();
		}
		// ゲームスタート時に実行するコマンドです。
		yield return StartCoroutine (IEventStart ());
	}

	/// <summary>
	/// 演出基本
	/// </summary>
	/// <returns></returns>
	IEnumerator IEventStart(){
		// Reverses the two settings IFade made, which hands control back to the player.
		GetUI.GetToolBar.IsToolBarActive (ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl=false;

		yield return null;
	}

	IEnumerator IStageClear(){
		// Waits for the clear text to finish. It then hides the toolbar and both close buttons
		// before the clear event starts, so the player can't leave the clear sequence.
		yield return StartCoroutine(GetStageTextSend("ステージクリア"));
		GetUI.GetToolBar.IsToolBarInActive (ToolBar.Type.Bottom);
		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;
		GetStageClear.EventStart ();
	}

	/// <summary>
	/// テキスト設定
	/// </summary>
	protected override void SetText(){
	}

	/// <summary> 指定したステージの読み込みが終わったイベント </summary>
	public override void OnStageMoveed() {
		base .OnStageMoveed();
	}

	/// <summary> Upスクリーンの操作をしたイベント </summary>
	public override void ItemUpScreen(ItemBox itembox){
		// The base handling runs first. Only the can and the code get extra stage text, and any
		// other item gets the base handling alone.
		base .ItemUpScreen(itembox);

		// 空き缶
		if (itembox.ItemName == "st7_item_can") {
			AddToStartStageTextSend("空き缶アップ");
		}
		//コード
		if (itembox.ItemName == "st7_item_code") {
			AddToStartStageTextSend("コードアップ");
		}

	}

	//空き缶
	public void TapCanSt07() {
		// Also hides the can in the room after it is taken, so it can't be picked up twice.
		GetItem.OnItemGet ("st7_item_can", "ItemCanSt07");
		GetUpScreen.OnUpScreen ("ItemCanSt07");
		itemcan.SetActive (false);
		AddToStartStageTextSend ("空き缶ゲット");
	}

	//ゴミ箱
	public void TapDustBoxSt07() {
		// Checked in this order. Once the code is taken, the plain trash view is shown. After the
		// see-through step, the view of the inside is reopened. Otherwise the plain trash view is
		// shown.
		if (Session.GetBoolean ("コードゲット")){
			GetUpScreen.OnUpScreen ("Room01_Trash_Can");
			AddToStartCommonTextSend ("ゴミ箱");
		}else if (Session.GetBoolean ("透視した")){
			GetUpScreen.SelectUpScreenClose("DustBoxInBoxSt07");
			GetUpScreen.OnUpScreen ("DustBoxInBoxSt07");
		}else {
			GetUpScreen.OnUpScreen ("Room01_Trash_Can");
			AddToStartCommonTextSend ("ゴミ箱");
		}
	}

	public void TapUpDustBoxSt07() {
		// Has three phases. First the can is thrown in, which needs the Session flag stored under
		// the can's item ID. Next comes the psi attempt, until "透視した" is set. After that, taps do
		// nothing.
		if (!Session.GetBoolean ("缶捨てた")){
			if (Session.GetBoolean ("st7_item_can")){
				AudioController.Play("can");
				GetItem.ItemUsed (new string[]{"st7_item_can" });
				AddToStartStageTextSend ("捨てる");
				Session.SetBoolean ("缶捨てた",true);
			}
		}else if (!Session.GetBoolean ("透視した")){
			// Nothing happens while GetPsi.handon is true.
			if (!GetPsi.handon){
				if (PlayerPrefs.GetInt ("Point", 0) > 0) {
					// PsiUse runs before selectpsi is read. With points, selection 1 succeeds, any
					// other nonzero selection gives a miss text after a delay, and 0 does nothing.
					GetPsi.PsiUse ();
					if (GetPsi.selectpsi == 1) {
						// The close button stays disabled during the result. Clairvoyance turns it
						// back on 2.5 seconds later.
						GetUpScreen.IsCloseButton = false;
						GetUpScreen.SelectUpScreenClose("DustBoxInBoxSt07");
						GetUpScreen.OnUpScreen ("DustBoxInBoxSt07");
						AddToStartStageTextSend ("ゴミ箱透視");
						Session.SetBoolean ("透視した",true);
					} else if (GetPsi.selectpsi != 0) {
						GetUpScreen.IsCloseButton = false;
						StartCoroutine (PsiMiss01 ());
					}
				} else {
					//超能力ゲージ0
					if (GetPsi.selectpsi != 0) {
						AddToStartCommonTextSend ("超能力ゲージ0");
					}
				}
				// Starts on every path past the handon check, even when no power was used, so the
				// close button always ends up enabled.
				StartCoroutine (Clairvoyance ());
			}
		}
	}

	IEnumerator Clairvoyance() {
		// This 2.5 s delay is longer than the 1 s delays in PsiMiss01, PsiMiss02 and CodeAnimaEnd,
		// so their results show before the close button comes back.
		yield return new WaitForSeconds (2.5f);
		GetUpScreen.IsCloseButton = true;
	}

	IEnumerator PsiMiss01() {
		// selectpsi is read after the wait, so the value used is the one current at that moment. A
		// value other than 2 or 3 shows no text.
		yield return new WaitForSeconds (1);
		if (GetPsi.selectpsi == 2){
			AddToStartStageTextSend ("ゴミ箱念動力");
		}else if (GetPsi.selectpsi == 3){
			AddToStartStageTextSend ("ゴミ箱電気");
		}
	}

	//ゴミ箱中
	public void TapInDustBoxSt07() {
		// Works the same way as the trash handler, but here selection 2 is the one that succeeds.
		// With points and selection 0, the player gets the "no power" text. With no points and
		// selection 0, nothing is shown.
		if (!GetPsi.handon){
			if (PlayerPrefs.GetInt ("Point", 0) > 0) {
				GetPsi.PsiUse ();
				if (GetPsi.selectpsi == 2) {
					GetUpScreen.IsCloseButton = false;
					// The tween is started first. CodeAnimaEnd then hands over the item one second
					// later.
					itemcode.GetComponent<TweenPosition> ().PlayForward();
					AddToStartStageTextSend ("ゴミ箱中念動力");
					StartCoroutine (CodeAnimaEnd());
				} else if (GetPsi.selectpsi != 0) {
					GetUpScreen.IsCloseButton = false;
					StartCoroutine (PsiMiss02 ());
				} else {
					AddToStartStageTextSend ("ゴミ箱能力なし");
				}


			} else {
				//超能力ゲージ0
				if (GetPsi.selectpsi != 0) {
					AddToStartCommonTextSend ("超能力ゲージ0");
				}
			}
			StartCoroutine (Clairvoyance ());
		}
	}

	IEnumerator CodeAnimaEnd(){
		yield return new WaitForSeconds (1);
		GetItem.OnItemGet ("st7_item_code", "ItemCodeSt07");
		GetUpScreen.SelectUpScreenClose("ItemCodeSt07");
		GetUpScreen.OnUpScreen ("ItemCodeSt07");
		AddToStartStageTextSend ("コードゲット");
		// Setting "コードゲット" switches TapDustBoxSt07 back to the plain trash view.
		Session.SetBoolean ("コードゲット", true);
	}

	IEnumerator PsiMiss02() {
		yield return new WaitForSeconds (1);
		if (GetPsi.selectpsi == 1){
			AddToStartStageTextSend ("ゴミ箱中透視");
		}else if (GetPsi.selectpsi == 3){
			AddToStartStageTextSend ("ゴミ箱中電気");
		}
	}

	public void TapCodeSt07() {
		// Needs the Session flag stored under the code's item ID. The "コード使った" flag set here
		// changes which text TapNeonSt07 shows.
		if (Session.GetBoolean ("st7_item_code")) {
			GetItem.ItemUsed (new string[]{"st7_item_code" });
			codeobj.SetActive (true);
			AddToStartStageTextSend ("コード使用");
			Session.SetBoolean ("コード使った",true);
		}
	}

	public void TapNeonSt07() {
		if (Session.GetBoolean ("コード使った")) {
			AddToStartStageTextSend ("ネオン管(コードあり)");
		}else{
			AddToStartStageTextSend ("ネオン管(コードなし)");
		}
	}

	public void TapScreenSt07() {
		GetUpScreen.OnUpScreen ("ScreenRoom04St07");
		AddToStartStageTextSend ("スクリーン");
	}

	public void TapCodeSwitch() {
		GetUpScreen.OnUpScreen ("CodeButtonSt07");
		AddToStartStageTextSend ("コードボタン");
	}

	/// <summary>
	/// For example, the first tap with neon01flg false hides btn01off, shows neon01 and sets the
	/// flag, and the next tap reverses all three. The other four switches do the same with their
	/// own objects, and none of them checks the others.
	/// </summary>
	public void TapSwitch01() {
		AudioController.Play("btn");
		if (!neon01flg) {
			btn01off.SetActive (false);
			neon01.SetActive (true);
			neon01flg = true;
		} else {
			btn01off.SetActive (true);
			neon01.SetActive (false);
			neon01flg = false;
		}
	}

	public void TapSwitch02() {
		AudioController.Play("btn");
		if (!neon02flg) {
			btn02off.SetActive (false);
			neon02.SetActive (true);
			neon02flg = true;
		} else {
			btn02off.SetActive (true);
			neon02.SetActive (false);
			neon02flg = false;
		}
	}

	public void TapSwitch03() {
		AudioController.Play("btn");
		if (!neon03flg) {
			btn03off.SetActive (false);
			neon03.SetActive (true);
			neon03flg = true;
		} else {
			btn03off.SetActive (true);
			neon03.SetActive (false);
			neon03flg = false;
		}
	}

	public void TapSwitch04() {
		AudioController.Play("btn");
		if (!neon04flg) {
			btn04off.SetActive (false);
			neon04.SetActive (true);
			neon04flg = true;
		} else {
			btn04off.SetActive (true);
			neon04.SetActive (false);
			neon04flg = false;
		}
	}

	public void TapSwitch05() {
		AudioController.Play("btn");
		if (!neon05flg) {
			btn05off.SetActive (false);
			neon05.SetActive (true);
			neon05flg = true;
		} else {
			btn05off.SetActive (true);
			neon05.SetActive (false);
			neon05flg = false;
		}
	}

	public void TapRoom02Box() {
		GetUpScreen.OnUpScreen ("BoxSt07");
		// The text tells the player whether the box has already been opened through the dials.
		if (Session.GetBoolean ("テンキーOK")){
			AddToStartStageTextSend ("箱開いた");
		}else{
			AddToStartStageTextSend ("箱");
		}
	}

	public void TapUpBoxSt07() {
		// Opens the dial screen on top of the box view.
		GetUpScreen.SelectUpScreenClose("TenkeySt07");
		GetUpScreen.OnUpScreen ("TenkeySt07");
		AddToStartCommonTextSend ("入力装置");
	}

	public void TapTenkey01Up() {
		AudioController.Play("btn");
		// Wraps from 9 to 0: a counter at 9 goes to 10 and is reset to 0.
		tenkey01Cnt++;
		if (tenkey01Cnt > 9) {
			tenkey01Cnt = 0;
		}
		Tenkey01Change ();
	}

	public void TapTnekey01Down() {
		AudioController.Play("btn");
		// Wraps from 0 to 9: a counter at 0 goes to -1 and is set to 9.
		tenkey01Cnt--;
		if (tenkey01Cnt < 0) {
			tenkey01Cnt = 9;
		}
		Tenkey01Change ();
	}

	/// <summary>
	/// Hides all ten digits and then shows the one for the counter. It calls TenkeyCheck after
	/// every change, so a correct code is caught as soon as the last dial lands.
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
		TenkeyCheck ();
	}

	/// <summary>
	/// Works like dial 1, using tenkey02Cnt and its own digit objects.
	/// </summary>
	public void TapTenkey02Up() {
		AudioController.Play("btn");
		tenkey02Cnt++;
		if (tenkey02Cnt > 9) {
			tenkey02Cnt = 0;
		}
		Tenkey02Change ();
	}

	public void TapTnekey02Down() {
		AudioController.Play("btn");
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

	/// <summary>
	/// Works like dial 1, using tenkey03Cnt and its own digit objects.
	/// </summary>
	public void TapTenkey03Up() {
		AudioController.Play("btn");
		tenkey03Cnt++;
		if (tenkey03Cnt > 9) {
			tenkey03Cnt = 0;
		}
		Tenkey03Change ();
	}

	public void TapTnekey03Down() {
		AudioController.Play("btn");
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

	/// <summary>
	/// Works like dial 1, using tenkey04Cnt and its own digit objects.
	/// </summary>
	public void TapTenkey04Up() {
		AudioController.Play("btn");
		tenkey04Cnt++;
		if (tenkey04Cnt > 9) {
			tenkey04Cnt = 0;
		}
		Tenkey04Change ();
	}

	public void TapTnekey04Down() {
		AudioController.Play("btn");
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

	public void TenkeyCheck(){
		// Starting from 0,0,0,0, one tap up on dial 1 gives 1, and one tap down on dial 2 wraps it
		// to 9. Dials 3 and 4 still have to be set to 6 and 8.
		if (tenkey01Cnt == 1 && tenkey02Cnt == 9 && tenkey03Cnt == 6 && tenkey04Cnt == 8) {
			AudioController.Play ("open");
			// With every arrow's collider off, the dials can't change any more, so this success
			// branch can't be triggered again from the arrows.
			tenkey01up.GetComponent<Collider2D> ().enabled = false;
			tenkey01down.GetComponent<Collider2D> ().enabled = false;
			tenkey02up.GetComponent<Collider2D> ().enabled = false;
			tenkey02down.GetComponent<Collider2D> ().enabled = false;
			tenkey03up.GetComponent<Collider2D> ().enabled = false;
			tenkey03down.GetComponent<Collider2D> ().enabled = false;
			tenkey04up.GetComponent<Collider2D> ().enabled = false;
			tenkey04down.GetComponent<Collider2D> ().enabled = false;
			// The cover is hidden at once, and TenkeyOk reopens the box view one second later. The
			// "テンキーOK" flag makes TapRoom02Box show the opened text from then on.
			boxcover.SetActive (false);
			StartCoroutine (TenkeyOk ());
			AddToStartCommonTextSend ("入力正解");
			Session.SetBoolean ("テンキーOK", true);
		}
	}

	IEnumerator TenkeyOk() {
		yield return new WaitForSeconds (1);
		GetUpScreen.SelectUpScreenClose("BoxSt07");
		GetUpScreen.OnUpScreen ("BoxSt07");
		AddToStartStageTextSend ("箱開いた");
	}

	public void TapClearCard(){
		// Shows the clear item's close-up and then starts IStageClear, which locks the UI for the
		// clear event.
		GetUpScreen.SelectUpScreenClose("ClearItemSt07");
		GetUpScreen.OnUpScreen ("ClearItemSt07");
		StartCoroutine (IStageClear());
	}

	//Chage広告
	public void TapEnergyChageButton() {
		// Only shows the confirmation panel; no ad is started in this class.
		moviecheck.SetActive (true);
	}

	public void TapChageNo() {
		moviecheck.SetActive (false);
	}

	//回復アイテム
	public void TapRecoverItem() {
		// Gives the drink, hides the item and saves the active scene ID. Init later compares that
		// saved value with 7 to decide whether to hide the item.
		GetPsi.EnergyDrinkGet();
		canrecover.SetActive (false);
		AddToStartCommonTextSend ("回復アイテム");
		stagenum = SceneMerge.GetActiveSceneID ();
		PlayerPrefs.SetInt ("回復アイテム", stagenum);
	}

}
