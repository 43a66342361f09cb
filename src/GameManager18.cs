/*
 * Runs one puzzle stage. Init looks up the up-screen objects and the recovery item, and hides the
 * item when the saved recovery key already holds 18. IFade keeps the bottom toolbar hidden and
 * object collision on while the base fade plays, then shows the banners, and IEventStart turns
 * both back. The tap handlers open up-screens and queue text. Two devices react to psi use and
 * record success in Session flags: the light reacts to selection 3 and the case to selection 2. A
 * three-dial lock keeps wrapping 0–9 counters; on 5-1-2 it sets "テンキーOK", which later taps read to
 * open the drawer directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameManager18 : BaseGameManager {


	[SerializeField]
	private GameObject tutorial_start = null;

	//アップ用
	GameObject thunderobj;
	GameObject lightblue;
	GameObject lightyellow;
	GameObject casecoverobj;
	GameObject casecoverafter;

	/// <summary>
	/// Up and down buttons for each dial; their Collider2D components are disabled once the correct
	/// combination is reached, so the dials can no longer be changed.
	/// </summary>
	GameObject tenkey01up;
	GameObject tenkey01down;
	GameObject tenkey02up;
	GameObject tenkey02down;
	GameObject tenkey03up;
	GameObject tenkey03down;

	/// <summary>
	/// Ten digit objects per dial; the TenkeyNNChange methods leave only the one matching the
	/// dial's counter active.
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

	/// <summary>
	/// moviecheck is shown and hidden by the energy charge buttons; canrecover is this stage's
	/// recovery item.
	/// </summary>
	GameObject moviecheck;
	GameObject canrecover;

	/// <summary>
	/// Counters start at 0 by field default and stay within 0..9 through wraparound. Until a dial
	/// is first tapped, which digit object shows depends on the scene's initial object state, since
	/// Init does not call the Change methods.
	/// </summary>
	int tenkey01Cnt;
	int tenkey02Cnt;
	int tenkey03Cnt;

	/// <summary>
	/// Set only in TapRecoverItem, from the active scene ID.
	/// </summary>
	int stagenum;

	#region UNITY
	[ContextMenu("Cache")]
	void Cache() {
		base.Cache();
	}
	#endregion


	/// <summary>
	/// Every tap handler dereferences the fields assigned here, so Init must finish before any of
	/// them runs.
	/// </summary>
	protected override IEnumerator Init() {
		//最初のSTAGEを入れる
		GetStageGroup.SetLocation("最深部");
		GetStageGroup.ActiveStage("Room01");

		//アップの代入
		thunderobj = UpScreenGroup.GetUpObject("ThunderObjSt18");
		lightblue = UpScreenGroup.GetUpObject("LightBlueSt18");
		lightyellow = UpScreenGroup.GetUpObject("LightYellowSt18");
		casecoverobj = UpScreenGroup.GetUpObject("CaseScreenOnSt18");
		casecoverafter = UpScreenGroup.GetUpObject("CaseScreenOffSt18");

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
		canrecover = StageGroup.GetStageObject("回復St18");

		// The key stores the scene ID where the recovery item was last picked up; a missing key
		// reads as 0, so the item stays visible.
		if (PlayerPrefs.GetInt("回復アイテム",0) == 18) {
			canrecover.SetActive(false);

		}

		yield return null;
	}


	/// <summary>
	/// The toolbar hide and the collision flag are set before the base fade, and IEventStart
	/// reverses both only after the fade and the ad calls finish.
	/// </summary>
	protected override IEnumerator IFade() {
		//UIは出さない
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		//コライダー
		GetStageGroup.IsObjColl = true;

		yield return StartCoroutine(base.IFade());

		// Each ad call is guarded, so the stage still runs when no AdManager instance exists.
		if (AdManager.Instance != null) {
			AdManager.Instance.BannerShow("上段バナー");
			AdManager.Instance.BannerShow("下段バナー");
		}
		if (AdManager.Instance != null) {
			AdManager.Instance.IconHide();
		}
		yield return StartCoroutine(IEventStart());
	}

	IEnumerator IEventStart() {
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);

		//コライダー
		GetStageGroup.IsObjColl = false;

		yield return null;
	}

	/// <summary>
	/// The clear text is awaited first. Only after it finishes are the toolbar and both close
	/// buttons turned off and the clear event started.
	/// </summary>
	IEnumerator IStageClear() {
		
		//ステージクリアテキスト入れる
		yield return StartCoroutine(
			GetStageTextSend(
				"ステージクリア",
				0.02f,
				true,
				true,
				null,
				null));
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;
		GetStageClear.EventStart ();
	}


	#region SETテキストと何するか
	/// <summary>
	/// These overrides add no stage-specific behaviour; SetText is empty and the others only call
	/// the base.
	/// </summary>
	protected override void SetText() {
	}
	public override void OnStageMoveed() {
		base.OnStageMoveed();
	}
	public override void ItemUpScreen(ItemBox itembox) {
		base.ItemUpScreen(itembox);
	}
	#endregion

	#region 部屋マップ
	//部屋２の棚
	public void TapWallShelfRoom02St18() {
		GetUpScreen.OnUpScreen("WallShelfRoom02St18", true);
	}

	//電気配線
	public void TapLightSt18() {
		// The up-screen with this name is closed through SelectUpScreenClose before OnUpScreen
		// opens it, and the description text is queued.
		GetUpScreen.SelectUpScreenClose("LightSt18");
		GetUpScreen.OnUpScreen("LightSt18", true);
		AddToStartStageTextSend("電球装置アップ", 0f, false, true);
	}

	public void TapUpLightSt18() {
		// Acts only while the light is unpowered and handon is false. With points left, PsiUse
		// runs before selectpsi is read. Selection 3 powers the light, 1 or 2 schedules the miss
		// text, and 0 does nothing.
		if (!Session.GetBoolean("電気つけた") && !GetPsi.handon) {
			if(PlayerPrefs.GetInt("Point",0) > 0) {
				GetPsi.PsiUse();
				if (GetPsi.selectpsi == 3) {
					GetUpScreen.IsCloseButton = false;
					thunderobj.SetActive(true);
					lightblue.SetActive(true);
					lightyellow.SetActive(true);
					AddToStartStageTextSend("電球装置電気", 0f, false, true);
					Session.SetBoolean("電気つけた", true);
				} else if (GetPsi.selectpsi != 0) {
					GetUpScreen.IsCloseButton = false;
					StartCoroutine(LightPsiMiss());
				}
			} else {
				// With no points, the empty-gauge message appears only if some psi is selected.
				if (GetPsi.selectpsi != 0) {
					AddToStartCommonTextSend("超能力ゲージ0", 0f, false, true);
				}

			}
			// Started on every pass through the guard. Because of this, the close button that the
			// success and miss branches disabled comes back after 2.5 s.
			StartCoroutine (Clairvoyance());
		}
	}


	/// <summary>
	/// Example: a miss disables the close button at 0 s, shows its text at 1 s, and the close
	/// button returns at 2.5 s.
	/// </summary>
	IEnumerator Clairvoyance() {

		yield return new WaitForSeconds(2.5f);
		GetUpScreen.IsCloseButton = true;
	}

	/// <summary>
	/// selectpsi is read after the delay, so the text follows the selection at that moment. A value
	/// of 3 or 0 then shows no text.
	/// </summary>
	IEnumerator LightPsiMiss() {
		yield return new WaitForSeconds(1f);
		if (GetPsi.selectpsi == 1) {
			AddToStartStageTextSend("電球装置透視", 0f, false, true);
		} else if (GetPsi.selectpsi == 2) {
			AddToStartStageTextSend("電球装置念動力", 0f, false, true);
		} 
	}

	//部屋２のケース
	public void TapCaseRoom02St18() {
		GetUpScreen.OnUpScreen("WallBoxRoom02St18", true);

		// The case text differs once the cover has been raised by selection 2.
		if (Session.GetBoolean("スクリーンあげた")) {
			AddToStartStageTextSend("ケースPSI後アップ", 0f, false, true);
		} else {
			AddToStartStageTextSend("ケースアップ", 0f, false, true);
		}
	}

	public void TapUpCaseRoom02St18() {
		// Same flow as the light, but selection 2 succeeds, and no Session flag is checked before
		// trying.
		if (!GetPsi.handon) {
			if(PlayerPrefs.GetInt("Point",0) > 0) {
				GetPsi.PsiUse();
				if (GetPsi.selectpsi == 2) {
					GetUpScreen.IsCloseButton = false;
					casecoverobj.SetActive(false);
					casecoverafter.SetActive(true);
					AddToStartStageTextSend("ケース念動力", 0f, false, true);
					Session.SetBoolean("スクリーンあげた", true);
				} else if (GetPsi.selectpsi != 0) {
					GetUpScreen.IsCloseButton = false;
					StartCoroutine(CasePsiMiss());
				}
			} else {
				if (GetPsi.selectpsi != 0) {
					AddToStartCommonTextSend("超能力ゲージ0", 0f, false, true);
				}
			}
			StartCoroutine(Clairvoyance());

		}
	}

	/// <summary>
	/// Mirrors LightPsiMiss: selection 1 or 3 picks a message after the delay, and any other value
	/// shows nothing.
	/// </summary>
	IEnumerator CasePsiMiss() {
		yield return new WaitForSeconds(1f);
		if (GetPsi.selectpsi == 1) {
			AddToStartStageTextSend("ケース透視", 0f, false, true);
		} else if (GetPsi.selectpsi == 3) {
			AddToStartStageTextSend("ケース電気", 0f, false, true);
		}
	}

	public void TapUpDeskLeftRoom04St18() {
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskLeftOpenRoom04St18");
		GetUpScreen.OnUpScreen("DeskLeftOpenRoom04St18", true);
		AddToStartStageTextSend("引き出しアップ", 0f, false, true);
	}

	public void TapShelfRoom03St18() {
		GetUpScreen.OnUpScreen("DrawerCloseRoom03St18", true);
		AddToStartStageTextSend("キャビネットアップ", 0f, false, true);
	}

	/// <summary>
	/// Reopens the closed-cabinet up-screen with the drawer sound.
	/// </summary>
	public void TapUpShelfTopOpenRoom03St18() {
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DrawerCloseRoom03St18");
		GetUpScreen.OnUpScreen("DrawerCloseRoom03St18", true);
	}

	/// <summary>
	/// Once the combination is solved, the drawer opens directly. Otherwise the lock up-screen
	/// appears.
	/// </summary>
	public void TapUpShelfTopRoom03St18() {
		if(Session.GetBoolean("テンキーOK")) {
			AudioController.Play("drawer");
			GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St18");
			GetUpScreen.OnUpScreen("DrawerOpenRoom03St18", true);
		} else {
			GetUpScreen.SelectUpScreenClose("TenkeySt18");
			GetUpScreen.OnUpScreen("TenkeySt18", true);
			AddToStartCommonTextSend("入力装置", 0f, false, true);
		}
	}




	/// <summary>
	/// Increments with wraparound, for example 9 becomes 0. The Change call then updates the digit
	/// objects and rechecks the combination.
	/// </summary>
	public void TapTenkey01Up() {
		AudioController.Play("btn");
		tenkey01Cnt++;
		if (tenkey01Cnt > 9) {
			tenkey01Cnt = 0;
		}
		Tenkey01Change();
	}
	/// <summary>
	/// Decrements with wraparound, for example 0 becomes 9.
	/// </summary>
	public void TapTnekey01Down() {
		AudioController.Play("btn");
		tenkey01Cnt--;
		if (tenkey01Cnt < 0) {
			tenkey01Cnt = 9;
		}
		Tenkey01Change();
	}

	/// <summary>
	/// All ten digit objects are hidden first, then the one matching the counter is shown. The
	/// default case cannot be reached while the counter stays in 0..9.
	/// </summary>
	public void Tenkey01Change() {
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
		switch (tenkey01Cnt) {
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
		default:
			break;
		}
		TenkeyCheck();
	}

	/// <summary>
	/// Dial 2 works the same way as dial 1.
	/// </summary>
	public void TapTenkey02Up() {
		AudioController.Play("btn");
		tenkey02Cnt++;
		if (tenkey02Cnt > 9) {
			tenkey02Cnt = 0;
		}
		Tenkey02Change();
	}

	public void TapTnekey02Down() {
		AudioController.Play("btn");
		tenkey02Cnt--;
		if (tenkey02Cnt < 0) {
			tenkey02Cnt = 9;
		}
		Tenkey02Change();
	}
	public void Tenkey02Change() {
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
		switch (tenkey02Cnt) {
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
		default:
			break;
		}
		TenkeyCheck();
	}

	/// <summary>
	/// Dial 3 works the same way as dial 1.
	/// </summary>
	public void TapTenkey03Up() {
		AudioController.Play("btn");
		tenkey03Cnt++;
		if (tenkey03Cnt > 9) {
			tenkey03Cnt = 0;
		}
		Tenkey03Change();
	}

	public void TapTnekey03Down() {
		AudioController.Play("btn");
		tenkey03Cnt--;
		if (tenkey03Cnt < 0) {
			tenkey03Cnt = 9;
		}
		Tenkey03Change();
	}


	public void Tenkey03Change() {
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
		switch (tenkey03Cnt) {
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
		default:
			break;
		}
		TenkeyCheck();
	}

	/// <summary>
	/// Runs after every dial change. Example: with dials at 5, 1, 1, pressing dial 3 up makes it 2,
	/// which matches 5-1-2 and unlocks.
	/// </summary>
	public void TenkeyCheck() {
		if(tenkey01Cnt == 5 && tenkey02Cnt == 1 && tenkey03Cnt == 2) {
			AudioController.Play("open");
			tenkey01up.GetComponent<Collider2D>().enabled = false;
			tenkey01down.GetComponent<Collider2D>().enabled = false;
			tenkey02up.GetComponent<Collider2D>().enabled = false;
			tenkey02down.GetComponent<Collider2D>().enabled = false;
			tenkey03up.GetComponent<Collider2D>().enabled = false;
			tenkey03down.GetComponent<Collider2D>().enabled = false;

			AddToStartCommonTextSend ("入力正解", 0f, false, true);
			Session.SetBoolean("テンキーOK",true);
			//開く
			StartCoroutine(TenkeyOk());
		}
	}

	/// <summary>
	/// After a 1 s pause, the open-drawer up-screen replaces the lock view.
	/// </summary>
	IEnumerator TenkeyOk() {
		yield return new WaitForSeconds(1f);
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St18");
		GetUpScreen.OnUpScreen("DrawerOpenRoom03St18", true);
	}


	/// <summary>
	/// Shows the clear item, then runs the clear sequence.
	/// </summary>
	public void TapClearCard() {
		GetUpScreen.SelectUpScreenClose("ClearItemSt18");
		GetUpScreen.OnUpScreen("ClearItemSt18", true);
		StartCoroutine(IStageClear());
	}

	/// <summary>
	/// Shows the charge prompt; TapChageNo hides it again.
	/// </summary>
	public void TapEnergyChageButton() {
		moviecheck.SetActive (true);
	}
	public void TapChageNo() {
		moviecheck.SetActive (false);
	}
	/// <summary>
	/// Grants the energy drink, hides the item, and saves the current scene ID under the recovery
	/// key. Init compares that key with 18, so a later pickup in another scene overwrites it.
	/// </summary>
	public void TapRecoverItem() {
		GetPsi.EnergyDrinkGet ();
		canrecover.SetActive(false);
		AddToStartCommonTextSend ("回復アイテム", 0f, false, true);
		stagenum = SceneMerge.GetActiveSceneID ();
		PlayerPrefs.SetInt ("回復アイテム", stagenum);

	}

	#endregion
}
