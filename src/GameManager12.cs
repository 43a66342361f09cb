/*
 * Runs stage 12 as a BaseGameManager subclass. It shares stage 11's fade, psi, recovery and clear
 * flow but has its own puzzles. One shelf object toggles between two poses, and the desk drawer
 * opens only after a five-button red and blue code is entered. Psi power 2 on the opened drawer
 * cuts its wire. The code buffer lives in tenkeys and tenkeyCnt, shared by the two color buttons
 * and the OK button.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲームのメインプログラム
/// </summary>
public class GameManager12 : BaseGameManager
{
    [SerializeField]
	private GameObject
		tutorial_start;

    private GameObject canbefore;
    private GameObject canafter;
    private GameObject wirebefore;
    private GameObject wireafter;
    private GameObject moviecheck;
    private GameObject canrecover;
    /// <summary>
    /// Index of the next code slot to fill, from 0 to 5. At 5 further color taps are ignored until
    /// OK resets the buffer.
    /// </summary>
    private int tenkeyCnt;
    private int budcnt;
    /// <summary>
    /// Which of the two shelf poses is showing. Each tap flips it.
    /// </summary>
    private bool canflg;
    private bool pillowrightflg;
    /// <summary>
    /// Entered colors. Unfilled slots stay null and so never match the code.
    /// </summary>
    private string[] tenkeys = new string[5];
    private int stagenum;

    [ContextMenu ("Cache")]
    void Cache()
    {
        base.Cache();
    }

    protected override IEnumerator Init
       ()
    {
        GetStageGroup.SetLocation("最深部");
        // ステージ初期化
        GetStageGroup.ActiveStage("Room01");

        //ここからゲームデータ
        canbefore = UpScreenGroup.GetUpObject("CanDownSt12");
        canafter = UpScreenGroup.GetUpObject("CanupSt12");
        wirebefore = UpScreenGroup.GetUpObject("WireObjSt12");
        wireafter = UpScreenGroup.GetUpObject("WireCutObjSt12");
        moviecheck  = UpScreenGroup.GetUpObject("MovieAdCheck");
        canrecover = StageGroup.GetStageObject("回復St12");

        // Hides the recovery pickup only if scene 12 is the ID last stored under "回復アイテム".
        if(PlayerPrefs.GetInt("回復アイテム",0) == 12){
            canrecover.SetActive(false);
        }

        yield return null;
    }

	protected override IEnumerator IFade
	()
	{
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = true;
		yield return StartCoroutine (base.IFade ());

        if(Singleton<AdManager>.Instance != null)
            {
                Singleton<AdManager>.Instance.BannerShow("上段バナー");
                Singleton<AdManager>.Instance.BannerShow("下段バナー");
            }

        if(Singleton<AdManager>.Instance != null){
            Singleton<AdManager>.Instance.IconHide(new string[0]);
        }
	
		yield return StartCoroutine (IEventStart ());
	}

    IEnumerator IEventStart
        ()
    {
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = false;
        yield return null;
    }

	IEnumerator IStageClear () 
	{
                yield return StartCoroutine (GetStageTextSend ("ステージクリア"
								, 0.02f
								, true
								, true));
		GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;
		GetStageClear.EventStart ();
	}

	protected override void SetText ()
	{
	}

    public override void OnStageMoveed()
    {
        base.OnStageMoveed();
    }

    public override void ItemUpScreen (ItemBox itembox)
    {
        base.ItemUpScreen (itembox);
    }

    public void TapWallShelfRoom02St12()
    {
        GetUpScreen.OnUpScreen ("WallShelfRoom02St12", true);
        AddToStartStageTextSend ("缶ペットボトルアップ",0,false,true);
    }

    /// <summary>
    /// Swaps canbefore and canafter on every tap. Only the switch to canafter queues text.
    /// </summary>
    public void TapUpWallShelfRoom02St12()
    {
        if(canflg == false){
            canbefore.SetActive(false);
            canafter.SetActive(true);
            canflg = true;
            AddToStartStageTextSend ("缶ペットボトルタップ",0,false,true);
        }else{
            canbefore.SetActive(true);
            canafter.SetActive(false);
            canflg = false;
        }
    }

    public void TapDeskLeftRoom04St12()
    {
        GetUpScreen.OnUpScreen ("DeskLeftRoom04St12", true);
    }

    public void TapUpDeskLeftOpenRoom04St12()
    {
        AudioController.Play ("drawer");
        GetUpScreen.SelectUpScreenClose ("DeskLeftRoom04St12");
        GetUpScreen.OnUpScreen ("DeskLeftRoom04St12", true);
    }

    /// <summary>
    /// Opens the drawer directly once "テンキーOK" is set, and otherwise shows the code panel.
    /// </summary>
    public void TapUpDeskLeftRoom04St12()
    {
        if(Session.GetBoolean("テンキーOK")){
            AudioController.Play ("drawer");
            GetUpScreen.SelectUpScreenClose ("DeskLeftOpenRoom04St12");
            GetUpScreen.OnUpScreen ("DeskLeftOpenRoom04St12", true);
        }else{
            GetUpScreen.SelectUpScreenClose ("TenkeySt12");
            GetUpScreen.OnUpScreen ("TenkeySt12", true);
            AddToStartCommonTextSend ("入力装置",0,false,true);
        }
    }

    /// <summary>
    /// Records red in the next slot if fewer than five colors are entered. The click sound plays
    /// either way.
    /// </summary>
    public void TapRedButtonSt12()
    {
        AudioController.Play("btn");
        if(tenkeyCnt < 5){
            tenkeys[tenkeyCnt] = "赤";
            tenkeyCnt ++;
        }
    }

    public void TapBlueButtonSt12()
    {
        AudioController.Play("btn");
        if(tenkeyCnt < 5){
            tenkeys[tenkeyCnt] = "青";
            tenkeyCnt ++;
        }
    }

    /// <summary>
    /// Needs exactly blue, red, red, blue, red. A short entry fails because the slots it left empty
    /// are null.
    /// </summary>
    public void TapOkButtonSt12()
    {
        AudioController.Play("btn");
        if(tenkeys[0] == "青" && tenkeys[1] == "赤" && tenkeys[2] == "赤" && tenkeys[3] == "青" && tenkeys[4] == "赤"){
            AudioController.Play("open");
            GetUpScreen.SelectUpScreenClose ("DeskLeftOpenRoom04St12");
            GetUpScreen.OnUpScreen ("DeskLeftOpenRoom04St12", true);
            AddToStartCommonTextSend ("入力正解",0,false,true);
            // Setting "テンキーOK" makes later drawer taps skip the code panel. The buffer is not
            // cleared on success.
            Session.SetBoolean ("テンキーOK", true);
        }else{
            AudioController.Play("ng");
            // A wrong code clears both the count and the array, so entry restarts from slot 0.
            tenkeyCnt = 0;
            tenkeys = new string[5];
            AddToStartCommonTextSend ("入力不正解",0,false,true);
        }
    }

    /// <summary>
    /// Same psi rules as stage 11's box. Power 2 swaps the wire objects and sets "ワイヤー切った", powers
    /// 1 and 3 show delayed miss text, and power 0 with points left shows the plain tap text.
    /// </summary>
    public void TapDeskLeftOpenSt12()
    {
        if (!GetPsi.handon) {
            if (PlayerPrefs.GetInt("Point",0) > 0)
            {
                GetPsi.PsiUse();

                if (GetPsi.selectpsi == 2) {
                    GetUpScreen.IsCloseButton = false; 
                    wirebefore.SetActive(false);
                    wireafter.SetActive(true);
                    Session.SetBoolean("ワイヤー切った", true);
                    AddToStartStageTextSend ("引き出し念動力",0,false,true);                
                }else if (GetPsi.selectpsi != 0){
                    GetUpScreen.IsCloseButton = false;
                    StartCoroutine(PsiMiss());
                }else{
                    AddToStartStageTextSend ("引き出しタップ",0,false,true); 
                }
            }else{
                if (GetPsi.selectpsi != 0){
                    AddToStartCommonTextSend ("超能力ゲージ0",0,false,true);
                }
            }
            // Runs on every attempt while handon is false, re-enabling the close button after 2.5
            // seconds.
            StartCoroutine (Clairvoyance ());
        }   
    }

    IEnumerator ColOn() {
        yield return new WaitForSeconds(3);
    }

    IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true; 
    }

    IEnumerator PsiMiss()
    {
        yield return new WaitForSeconds(1f);

        if (GetPsi.selectpsi == 1) {
            AddToStartStageTextSend ("引き出し透視",0,false,true);
        }else if (GetPsi.selectpsi == 3) {
            AddToStartStageTextSend ("引き出し電気",0,false,true);
        }
    }

    public void TapClearCardSt12()
    {
        GetUpScreen.SelectUpScreenClose ("ClearItemSt12");
        GetUpScreen.OnUpScreen ("ClearItemSt12", true);
        StartCoroutine (IStageClear ());
    }

    public void TapEnergyChageButton()
    {
        moviecheck.SetActive(true);
    }

    public void TapChageNo()
    {
        moviecheck.SetActive(false);
    }

    /// <summary>
    /// Stores this scene's ID under "回復アイテム", replacing any earlier stage's ID.
    /// </summary>
    public void TapRecoverItem() 
    {
        GetPsi.EnergyDrinkGet();
        canrecover.SetActive(false);
        AddToStartCommonTextSend ("回復アイテム",0,false,true);
        stagenum = SceneMerge.GetActiveSceneID ();
        PlayerPrefs.SetInt("回復アイテム",stagenum);
    }
}
