/*
 * Runs one escape-room stage with a three-digit dial lock, two puzzles that depend on the selected
 * psychic power, a stage-clear card, an ad prompt and a one-time recovery item. Init caches every
 * scene and up-screen object by name, and later handlers reach them only through those fields.
 * IFade keeps the bottom toolbar and object collision switched off while the base fade runs, then
 * IEventStart switches them back. The dial's three counters wrap from 0 to 9 and are checked after
 * every change, so reaching 8-3-1 sets a session flag that the desk handler reads. Power puzzles
 * spend a point through GetPsi and lock the close button, and the Clairvoyance coroutine releases
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager16 : BaseGameManager {

	//テンキー
	[SerializeField] private GameObject tutorial_start;
	/// <summary>
	/// Black cover over Room06, hidden only when power 3 is used on it in TapRoom06Black.
	/// </summary>
	private GameObject room06black;
	/// <summary>
	/// Up and down arrows for each dial column; their colliders are disabled together once the code
	/// is solved.
	/// </summary>
	private GameObject tenkey01up;
	private GameObject tenkey01down;
	private GameObject tenkey02up;
	private GameObject tenkey02down;
	private GameObject tenkey03up;
	private GameObject tenkey03down;
	/// <summary>
	/// Ten digit objects per column, and exactly one per column is shown by the matching
	/// TenkeyNNChange. The field suffix is the counter value, but Init binds it to the object name
	/// one higher, mod 10: tenkey01_01 is "Left02" and tenkey01_00 is "Left01".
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
	/// Ad prompt panel, shown and hidden by the energy charge buttons.
	/// </summary>
	private GameObject moviecheck;
	/// <summary>
	/// Recovery item in the stage, hidden in Init when the saved item stage equals 16 and hidden
	/// again when picked up.
	/// </summary>
	private GameObject canrecover;
	/// <summary>
	/// Current digit per column, kept in 0..9 by the tap handlers. These start at the int default
	/// of 0 and are not restored from Session.
	/// </summary>
	private int tenkey01Cnt;
	private int tenkey02Cnt;
	private int tenkey03Cnt;

	/// <summary>
	/// Holds the active scene ID only long enough to save it in TapRecoverItem.
	/// </summary>
	private int stagenum;

	/// <summary>
	/// ContextMenu lets this be run from the component's menu in the Unity editor; `new` hides the
	/// base Cache so the attribute applies here.
	/// </summary>
	[ContextMenu("Cache")]
	private new void Cache() {
		base.Cache();
	}

	protected override IEnumerator Init() {
		
		//ロケーション変更
		GetStageGroup.SetLocation("最深部");
		//ステージメニューの選択ステージの色替え
		GetStageGroup.ActiveStage("Room01");
		// Every lookup below has to finish before any tap handler runs, because the handlers use
		// these fields without null checks.
		room06black = StageGroup.GetStageObject("真っ暗St16"); 
		//Room06
		tenkey01up = UpScreenGroup.GetUpObject("LeftBtnUp");
		tenkey01down = UpScreenGroup.GetUpObject("LeftBtnUnder");
		tenkey02up = UpScreenGroup.GetUpObject("CenterBtnUp");
		tenkey02down = UpScreenGroup.GetUpObject("CenterBtnUnder");
		tenkey03up = UpScreenGroup.GetUpObject("RightBtnUp");
		tenkey03down = UpScreenGroup.GetUpObject("RightBtnDown");
		tenkey01_01 = UpScreenGroup.GetUpObject("Left02");
		tenkey01_02 = UpScreenGroup.GetUpObject("Left03");
		tenkey01_03 = UpScreenGroup.GetUpObject("Left04");
		tenkey01_04 = UpScreenGroup.GetUpObject("Left05");
		tenkey01_05 = UpScreenGroup.GetUpObject("Left06");
		tenkey01_06 = UpScreenGroup.GetUpObject("Left07");
		tenkey01_07 = UpScreenGroup.GetUpObject("Left08");
		tenkey01_08 = UpScreenGroup.GetUpObject("Left09");
		tenkey01_09 = UpScreenGroup.GetUpObject("Left00");
		tenkey01_00 = UpScreenGroup.GetUpObject("Left01");
		tenkey02_01 = UpScreenGroup.GetUpObject("Center02");
		tenkey02_02 = UpScreenGroup.GetUpObject("Center03");
		tenkey02_03 = UpScreenGroup.GetUpObject("Center04");
		tenkey02_04 = UpScreenGroup.GetUpObject("Center05");
		tenkey02_05 = UpScreenGroup.GetUpObject("Center06");
		tenkey02_06 = UpScreenGroup.GetUpObject("Center07");
		tenkey02_07 = UpScreenGroup.GetUpObject("Center08");
		tenkey02_08 = UpScreenGroup.GetUpObject("Center09");
		tenkey02_09 = UpScreenGroup.GetUpObject("Center00");
		tenkey02_00 = UpScreenGroup.GetUpObject("Center01");
		tenkey03_01 = UpScreenGroup.GetUpObject("Right02");
		tenkey03_02 = UpScreenGroup.GetUpObject("Right03");
		tenkey03_03 = UpScreenGroup.GetUpObject("Right04");
		tenkey03_04 = UpScreenGroup.GetUpObject("Right05");
		tenkey03_05 = UpScreenGroup.GetUpObject("Right06");
		tenkey03_06 = UpScreenGroup.GetUpObject("Right07");
		tenkey03_07 = UpScreenGroup.GetUpObject("Right08");
		tenkey03_08 = UpScreenGroup.GetUpObject("Right09");
		tenkey03_09 = UpScreenGroup.GetUpObject("Right00");
		tenkey03_00 = UpScreenGroup.GetUpObject("Right01");

		moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");

		//ライフ回復
		canrecover = StageGroup.GetStageObject("回復St16"); 
		// The key stores the scene ID written by TapRecoverItem, so the item stays hidden only
		// when that saved ID is 16.
		if(PlayerPrefs.GetInt("回復アイテム", 0) == 16) {
			canrecover.SetActive(false);
		}
		
		yield return null;
	}

	protected override IEnumerator IFade() {
		//黒フェード
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		// Object collision stays on only for the length of the base fade; IEventStart turns it off
		// again.
		GetStageGroup.IsObjColl = true;
		yield return StartCoroutine(base.IFade());
		if (AdManager.Instance != null) {
			//バナー表示
			AdManager.Instance.BannerShow("上段バナー");
			AdManager.Instance.BannerShow("下段バナー");
		}
		if (AdManager.Instance != null) {
			//アイコン非表示
			AdManager.Instance.IconHide();
		}
		// Runs only after the base fade and the ad calls have finished, so the toolbar comes back
		// last.
		yield return StartCoroutine(IEventStart());
	}

	private IEnumerator IEventStart() {
		//吹き出しを表示させる
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = false;

		yield return null;
	}

	//ステージクリアの時
	private IEnumerator IStageClear() {
		// Waiting on the text coroutine means the clear event starts only after the clear message
		// has been sent.
		yield return StartCoroutine(GetStageTextSend("ステージクリア", 0.02f, true));
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		GetTextWindow.IsCloseButtonActive = false;
		// Both close buttons are turned off so the clear sequence cannot be dismissed.
		GetUpScreen.IsCloseButton = false;
		GetStageClear.EventStart();

	}

	//テキストの初期化
	protected override void SetText() {
	}

	//場所移動した時
	public override void OnStageMoveed() {
		base.OnStageMoveed();
	}

	//アイテムを取得したら呼ばれる
	public override void ItemUpScreen(ItemBox itembox) {
		base.ItemUpScreen(itembox);
	}

	//ケース内ボール
	public void TapWallCaseRoom02St16() {
		GetUpScreen.OnUpScreen("WallBoxRoom02St16");
		AddToStartStageTextSend("ケース内ボール");
	}
	public void TapUpWallCaseRoom02St16() {
		// Once power 2 has set the flag, later taps open the ball screen directly and spend no
		// points.
		if (!Session.GetBoolean("浮かせた", false)) {
			if (!GetPsi.handon) {
                // A point is spent on any power, even power 0, which does nothing here. With no
                // points, only a non-zero selection shows the empty-gauge message.
                if(PlayerPrefs.GetInt("Point", 0) > 0) {
					GetPsi.PsiUse();
					switch (GetPsi.selectpsi) {
						case 0:
							break;
						case 1:
							GetUpScreen.IsCloseButton = false;
							// The miss message comes one second later from CasePsiMiss, which
							// reads selectpsi again at that moment.
							StartCoroutine(CasePsiMiss());
							break;
						case 2:
							GetUpScreen.IsCloseButton = false;
							Session.SetBoolean("浮かせた", true);
							GetUpScreen.SelectUpScreenClose("BallObjsSt16");
							GetUpScreen.OnUpScreen("BallObjsSt16");
							AddToStartStageTextSend("ケース内ボール念動力");
							break;
						default:
							GetUpScreen.IsCloseButton = false;
							StartCoroutine(CasePsiMiss());
							break;
					}
				} else if (GetPsi.selectpsi != 0) {
                    AddToStartCommonTextSend("超能力ゲージ0");
                }
				// Runs whether or not a point was spent, and re-enables the close button 2.5
				// seconds later. This undoes the lock set in the cases above, including on a miss.
				StartCoroutine(Clairvoyance());
			}
		} else {
			GetUpScreen.SelectUpScreenClose("BallObjsSt16");
			GetUpScreen.OnUpScreen("BallObjsSt16");
        }
	}

	private IEnumerator Clairvoyance() {
		yield return new WaitForSeconds(2.5f);
		GetUpScreen.IsCloseButton = true;
	}

	private IEnumerator CasePsiMiss() {
		yield return new WaitForSeconds(1f);
		// Only powers 1 and 3 have a message here, so power 2 or any other value shows nothing.
		switch (GetPsi.selectpsi) {
			case 1:
				AddToStartStageTextSend("ケース内ボール透視");
				break;
			case 3:
				AddToStartStageTextSend("ケース内ボール電気");
				break;
		}
	}

	//Room06が開かない
	public void TapRoom06Black() {
		
		// Unlike the ball case, this check has no session flag, so the black cover can be tapped
		// again while it is still active.
		if (!GetPsi.handon) {
                if (PlayerPrefs.GetInt("Point", 0) > 0) {
                // The close button is locked before the power switch, so every case, even 0,
                // relies on Clairvoyance to unlock it.
                GetUpScreen.IsCloseButton = false;
				GetPsi.PsiUse();
					switch (GetPsi.selectpsi) {
						case 0:
						AddToStartStageTextSend("Room06タップ");
						break;
						case 1:
							StartCoroutine(Room06PsiMiss());
							break;
						case 3:
							// Only power 3 removes the cover, and this state is not saved to
							// Session or PlayerPrefs.
							room06black.SetActive(false);
							break;
						default:
							StartCoroutine(Room06PsiMiss());
							break;
					}
				} else if (GetPsi.selectpsi != 0) {
                    AddToStartCommonTextSend("超能力ゲージ0");
                }
				StartCoroutine(Clairvoyance());
			}
	
	}

	private IEnumerator Room06PsiMiss() {
		yield return new WaitForSeconds(1f);
		// Power 3 never reaches this coroutine, and values other than 1 and 2 give no message.
		switch (GetPsi.selectpsi) {
			case 1:
				AddToStartStageTextSend("Room06透視");
				break;
			case 2:
				AddToStartStageTextSend("Room06念動力");
				break;
		}
	}


	//机タップ
	public void TapDeskRomm06St16() {
        GetUpScreen.OnUpScreen("DeskRoom06St16");
		AddToStartStageTextSend("机");
    }
	public void TapUpDeskRoom06St16() {
		// Set by TenkeyCheck when the code is solved, so the drawer opens straight away and the
		// dial is skipped.
		if (Session.GetBoolean("テンキーOK", false)) {
			AudioController.Play("drawer");
			GetUpScreen.SelectUpScreenClose("DeskOpenRoom06St16");
			GetUpScreen.OnUpScreen("DeskOpenRoom06St16");
        } else {
			// Every other up-screen switch in this file passes the same name to
			// SelectUpScreenClose and OnUpScreen before showing a screen.
			GetUpScreen.SelectUpScreenClose("TenkeySt05");
			GetUpScreen.OnUpScreen("TenkeySt05");
        }
    }

	//テンキー
	public void TapTenkey01Up() {
		AudioController.Play("btn");
		tenkey01Cnt++;
		// Wraps upward, so a tap at 9 goes to 10 and becomes 0.
		if (tenkey01Cnt > 9) { tenkey01Cnt = 0; }
		Tenkey01Change();
	}

	public void TapTnekey01Down() {
		AudioController.Play("btn");
		tenkey01Cnt--;
		// Wraps downward, so a tap at 0 goes to -1 and becomes 9.
		if (tenkey01Cnt < 0) { tenkey01Cnt = 9; }
		Tenkey01Change();
	}

	public void Tenkey01Change() {
		// All ten digits are hidden first so that only the one chosen below stays visible. The
		// default branch is unreachable because the tap handlers keep the counter in 0..9.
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
		// Runs after every single step, so the lock opens as soon as the dials pass through 8-3-1
		// on the way to another number.
		TenkeyCheck();
	}

	public void TapTenkey02Up() {
		AudioController.Play("btn");
		tenkey02Cnt++;
		if (tenkey02Cnt > 9) { tenkey02Cnt = 0; }
		Tenkey02Change();
	}

	public void TapTnekey02Down() {
		AudioController.Play("btn");
		tenkey02Cnt--;
		if (tenkey02Cnt < 0) { tenkey02Cnt = 9; }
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

	public void TapTenkey03Up() {
		AudioController.Play("btn");
		tenkey03Cnt++;
		if (tenkey03Cnt > 9) { tenkey03Cnt = 0; }
		Tenkey03Change();
	}

	public void TapTnekey03Down() {
		AudioController.Play("btn");
		tenkey03Cnt--;
		if (tenkey03Cnt < 0) { tenkey03Cnt = 9; }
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

	public void TenkeyCheck() {
		// Example: left at 8 and center at 3, with the right column tapped up from 0 to 1, gives
		// 8-3-1 and opens the lock.
		if (tenkey01Cnt == 8 && tenkey02Cnt == 3 && tenkey03Cnt == 1) {
			AudioController.Play("open");
			// Disabling all six arrow colliders freezes the dial at the solved code, so this block
			// cannot run a second time.
			tenkey01up.GetComponent<Collider2D>().enabled = false;
			tenkey01down.GetComponent<Collider2D>().enabled = false;
			tenkey02up.GetComponent<Collider2D>().enabled = false;
			tenkey02down.GetComponent<Collider2D>().enabled = false;
			tenkey03up.GetComponent<Collider2D>().enabled = false;
			tenkey03down.GetComponent<Collider2D>().enabled = false;
			StartCoroutine(TenkeyOk());
			// The flag is set right away, before the one-second delay in TenkeyOk, so a desk tap
			// during that delay already opens the drawer.
			Session.SetBoolean("テンキーOK", true);
			AddToStartCommonTextSend("入力正解");
		}
	}

	private IEnumerator TenkeyOk() {
		// The delay gives the "open" sound and the correct-input text time to play before the
		// drawer screen replaces the dial.
		yield return new WaitForSeconds(1f);
		AudioController.Play("drawer");
		GetUpScreen.SelectUpScreenClose("DeskOpenRoom06St16");
		GetUpScreen.OnUpScreen("DeskOpenRoom06St16");
    }

	//クリアカードをつかむ
	public void TapClearCard() {
		GetUpScreen.SelectUpScreenClose("ClearItemSt16");
		GetUpScreen.OnUpScreen("ClearItemSt16");
		// The clear card screen is shown first and the clear sequence starts alongside it, with no
		// wait between them.
		StartCoroutine(IStageClear());
	}

	//エネルギー充電
	//広告再生
	public void TapEnergyChageButton() {
		// Only the panel's visibility changes here; playing the ad is left to whatever the panel's
		// own controls do.
		moviecheck.SetActive(true);
	}
	public void TapChageNo() {
		moviecheck.SetActive(false);
	}

	//ライフ回復
	public void TapRecoverItem() {
		GetPsi.EnergyDrinkGet();
		canrecover.SetActive(false);
		AddToStartCommonTextSend("回復アイテム");
		// Saving the scene ID is what lets Init hide the item on a later load, and only when that
		// ID is 16.
		stagenum = SceneMerge.GetActiveSceneID();
		PlayerPrefs.SetInt("回復アイテム", stagenum);
		
	}

}
