/*
 * Runs one room stage with a tutorial, a psychic-power envelope and a three-dial lock. Init looks
 * up the close-up and stage objects by name, and every tap handler uses those fields afterwards.
 * IFade locks the bottom toolbar and stage taps, fades in, shows banners and then the tutorial
 * start panel. The tutorial's finish runs IEventStart, which unlocks both. Progress is kept in
 * Session flags: 透視OK after a successful envelope reveal and 入力OK after the dial combination. The
 * recovery pickup is recorded in PlayerPrefs under 回復アイテム.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameManager01 : BaseGameManager
{
    /// <summary>
    /// Shown at the end of IFade and hidden again by TutorialTap.
    /// </summary>
    [SerializeField]
    private GameObject tutorial_start;

    /// <summary>
    /// Shown by TutorialTap in place of tutorial_start.
    /// </summary>
    [SerializeField]
    private GameObject tutorial_page;

    GameObject boxcover;
    GameObject envelopeobj;
    GameObject tenkeyleftup, tenkeyleftdown;
    GameObject tenkeycenterup, tenkeycenterdown;
    GameObject tenkeyrightup, tenkeyrightdown;
    /// <summary>
    /// Five faces of the left dial; LeftChange keeps exactly one of them active, chosen by leftCnt.
    /// </summary>
    GameObject tenkeyLeft01, tenkeyLeft02,tenkeyLeft03,tenkeyLeft04,tenkeyLeft05;
    GameObject tenkeyCenter01, tenkeyCenter02, tenkeyCenter03, tenkeyCenter04, tenkeyCenter05;
    GameObject tenkeyRight01, tenkeyRight02, tenkeyRight03, tenkeyRight04, tenkeyRight05;
    GameObject highshelfclose,highshelfopen;
    GameObject moviecheck;
    GameObject tapenvelope;
    GameObject canrecover;
    /// <summary>
    /// Dial positions, each held in 0..4 by the wrap-around in the tap handlers; all start at 0.
    /// </summary>
    int leftCnt = 0, centerCnt = 0, rightCnt = 0;
    bool tutorialFlg;
    /// <summary>
    /// Holds the active scene ID that TapRecoverItem writes to PlayerPrefs.
    /// </summary>
    int stagenum;

    /// <summary>
    /// ContextMenu adds this to the component's inspector menu; `new` hides the base Cache so this
    /// private wrapper is the one the menu calls.
    /// </summary>
    [ContextMenu("Cache")]private new void Cache()
    {
        base.Cache();
    }

    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("最深部");

        GetStageGroup.ActiveStage("Room01");

        boxcover = UpScreenGroup.GetUpObject("Box_CoverSt01");
        envelopeobj = UpScreenGroup.GetUpObject("Envelope_PsiSt01");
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
        tenkeyCenter01 = UpScreenGroup.GetUpObject("Center01");
        tenkeyCenter02 = UpScreenGroup.GetUpObject("Center02");
        tenkeyCenter03 = UpScreenGroup.GetUpObject("Center03");
        tenkeyCenter04 = UpScreenGroup.GetUpObject("Center04");
        tenkeyCenter05 = UpScreenGroup.GetUpObject("Center05");
        tenkeyRight01 = UpScreenGroup.GetUpObject("Right01");
        tenkeyRight02 = UpScreenGroup.GetUpObject("Right02");
        tenkeyRight03 = UpScreenGroup.GetUpObject("Right03");
        tenkeyRight04 = UpScreenGroup.GetUpObject("Right04");
        tenkeyRight05 = UpScreenGroup.GetUpObject("Right05");
        moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
        tapenvelope = UpScreenGroup.GetUpObject("EnvelopeSt01");
        // Taken from StageGroup rather than UpScreenGroup. PlayerPrefs.GetInt returns 0 for a
        // missing key, so the pickup stays visible until a stored value of 1 hides it.
        canrecover = StageGroup.GetStageObject("回復St01");
        if(PlayerPrefs.GetInt("回復アイテム") == 1)
        {
            canrecover.SetActive(false);
        }

        yield return null;
    }

    /// <summary>
    /// Toolbar and stage taps are locked before the base fade runs, so nothing can be tapped while
    /// the stage fades in.
    /// </summary>
    protected override IEnumerator IFade()
    {
        //ツールバー
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        //ステージタップ
        GetStageGroup.IsObjColl = true;

        yield return StartCoroutine(base.IFade());

        // The null checks let the stage run when no AdManager instance exists.
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.BannerShow("上段バナー");
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }

        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.IconHide();
        }

        // The locks set above stay in place until TutorialFinish starts IEventStart.
        tutorial_start.SetActive(true);
    }

    /// <summary>
    /// Waits for the opening stage text to finish before it re-enables the toolbar and clears
    /// IsObjColl, undoing IFade's locks.
    /// </summary>
    IEnumerator IEventStart()
    {
        yield return StartCoroutine(GetStageTextSend("ステージ開始イベント"));

        //ツールバー
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);

        //ステージタップ
        GetStageGroup.IsObjColl = false;

        yield return null;
    }

    /// <summary>
    /// ステージクリアイベント
    /// </summary>
    IEnumerator IStageClear()
    {
        // The clear text plays to its end before the close buttons are disabled and the stage
        // clear event starts.
        yield return StartCoroutine(GetStageTextSend("ステージクリア"));
        GetTextWindow.IsCloseButtonActive = false;
        GetUpScreen.IsCloseButton = false;

        GetStageClear.EventStart();
    }

    public void TutorialTap()
    {
        tutorial_start.SetActive(false);
        tutorial_page.SetActive(true);
    }

    public override void TutorialFinish()
    {
        StartCoroutine(IEventStart());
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
    }

    public void TapWallBoxRoom02St01()
    {
        GetUpScreen.OnUpScreen("WallBoxRoom02St01");
        AddToStartStageTextSend("ケース");
    }

    public void TapUpWallBoxEnvelopeSt01()
    {
        GetUpScreen.SelectUpScreenClose("EnvelopeSt01");
        GetUpScreen.OnUpScreen("EnvelopeSt01");
    }

    /// <summary>
    /// Ignored once 透視OK is set or while GetPsi.handon is true. With points above 0, the tap
    /// collider is disabled and the power is used. Selection 1 reveals envelopeobj and sets 透視OK,
    /// so later taps do nothing. Selections 2 and 3 go to PsiMiss. With no points, a chosen power
    /// shows the gauge-zero text.
    /// </summary>
    public void TapUpEnvelopeSt01()
    {
        if (!Session.GetBoolean("透視OK", false) && !GetPsi.handon)
        {
            if(PlayerPrefs.GetInt("Point") > 0)
            {
                tapenvelope.GetComponent<Collider2D>().enabled = false;
                GetPsi.PsiUse();
                if (GetPsi.selectpsi == 1)
                {
                    GetUpScreen.IsCloseButton = false;
                    envelopeobj.SetActive(true);
                    AddToStartStageTextSend("ケース透視");
                    Session.SetBoolean("透視OK", true);
                }
                else if(GetPsi.selectpsi != 0)
                {
                    GetUpScreen.IsCloseButton = false;
                    StartCoroutine(PsiMiss());
                }
            }
            else if(GetPsi.selectpsi != 0)
            {
                AddToStartCommonTextSend("超能力ゲージ0");
            }
            // Both timers start on every tap that passes the guard, whatever the outcome: the
            // close button returns after 2.5 s and the tap collider after 3 s.
            StartCoroutine(Clairvoyance());
            StartCoroutine(ColOn());
        }
    }

    IEnumerator ColOn()
    {
        yield return new WaitForSeconds(3f);
        tapenvelope.GetComponent<Collider2D>().enabled = true;
    }

    IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true;
    }

    /// <summary>
    /// After 1 s, selection 2 or 3 shows its own miss text; any other value shows nothing.
    /// </summary>
    IEnumerator PsiMiss()
    {
        yield return new WaitForSeconds(1f);
        if (GetPsi.selectpsi == 2)
        {
            AddToStartStageTextSend("ケース念動力");
        }
        else if (GetPsi.selectpsi == 3)
        {
            AddToStartStageTextSend("ケース電気");
        }
    }

    /// <summary>
    /// The box text depends on whether the dial combination has already set 入力OK.
    /// </summary>
    public void TapBoxSt01()
    {
        GetUpScreen.OnUpScreen("BoxSt01");
        if (!Session.GetBoolean("入力OK"))
        {
            AddToStartStageTextSend("箱");
        }
        else
        {
            AddToStartStageTextSend("箱開いた");
        }
    }

    /// <summary>
    /// Replaces the current close-up with the keypad view, using the same close-then-open pair as
    /// the other handlers.
    /// </summary>
    public void TapUpBoxSt01()
    {
        GetUpScreen.SelectUpScreenClose("TenkeySt01");
        GetUpScreen.OnUpScreen("TenkeySt01");
        AddToStartCommonTextSend("入力装置");
    }

    #region Puzzle

    /// <summary>
    /// Steps the left dial forward with wrap-around; at 4 a tap gives 5, which resets to 0.
    /// </summary>
    public void TapTenkeyLeftUp()
    {
        AudioController.Play("btn");
        leftCnt += 1;

        if (leftCnt > 4)
        {
            leftCnt = 0;
        }

        LeftChange();
    }
    /// <summary>
    /// Steps the left dial back; at 0 a tap gives -1, which wraps to 4.
    /// </summary>
    public void TapTenkeyLeftDown()
    {
        AudioController.Play("btn");
        leftCnt -= 1;

        if (leftCnt < 0)
        {
            leftCnt = 4;
        }

        LeftChange();
    }
    /// <summary>
    /// Hides all five faces and then shows the one for leftCnt. The default case cannot be reached
    /// because the handlers keep the value in 0..4. The combination is checked after every change,
    /// so it is detected by whichever dial moves last.
    /// </summary>
    public void LeftChange()
    {
        tenkeyLeft01.SetActive(false);
        tenkeyLeft02.SetActive(false);
        tenkeyLeft03.SetActive(false);
        tenkeyLeft04.SetActive(false);
        tenkeyLeft05.SetActive(false);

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
            default:
                break;
        }
        TenkeyCheck();
    }

    /// <summary>
    /// Same forward wrap as the left dial, for the center dial.
    /// </summary>
    public void TapTenkeyCenterUp()
    {
        AudioController.Play("btn");
        centerCnt += 1;

        if (centerCnt > 4)
        {
            centerCnt = 0;
        }

        CenterChange();
    }
    public void TapTenkeyCenterDown()
    {
        AudioController.Play("btn");
        centerCnt -= 1;

        if (centerCnt < 0)
        {
            centerCnt = 4;
        }

        CenterChange();
    }

    /// <summary>
    /// Same show-one-face logic as LeftChange, driven by centerCnt.
    /// </summary>
    public void CenterChange()
    {
        tenkeyCenter01.SetActive(false);
        tenkeyCenter02.SetActive(false);
        tenkeyCenter03.SetActive(false);
        tenkeyCenter04.SetActive(false);
        tenkeyCenter05.SetActive(false);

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
            default:
                break;
        }
        TenkeyCheck();
    }

    /// <summary>
    /// Same forward wrap as the left dial, for the right dial.
    /// </summary>
    public void TapTenkeyRightUp()
    {
        AudioController.Play("btn");
        rightCnt += 1;

        if (rightCnt > 4)
        {
            rightCnt = 0;
        }

        RightChange();
    }
    public void TapTenkeyRightDown()
    {
        AudioController.Play("btn");
        rightCnt -= 1;

        if (rightCnt < 0)
        {
            rightCnt = 4;
        }

        RightChange();
    }
    /// <summary>
    /// Same show-one-face logic as LeftChange, driven by rightCnt.
    /// </summary>
    public void RightChange()
    {
        tenkeyRight01.SetActive(false);
        tenkeyRight02.SetActive(false);
        tenkeyRight03.SetActive(false);
        tenkeyRight04.SetActive(false);
        tenkeyRight05.SetActive(false);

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
            default:
                break;
        }
        TenkeyCheck();
    }

    /// <summary>
    /// The solution is left 4, center 0, right 1, shown as faces Left05, Center01 and Right02. For
    /// example, from the start, one left-down tap (0 to 4) and one right-up tap (0 to 1) solve it.
    /// Disabling all six arrow colliders then freezes the dials.
    /// </summary>
    public void TenkeyCheck()
    {
        if (leftCnt == 4 && centerCnt == 0 && rightCnt == 1)
        {
            AudioController.Play("open");
            tenkeyleftup.GetComponent<Collider2D>().enabled = false;
            tenkeyleftdown.GetComponent<Collider2D>().enabled = false;
            tenkeycenterup.GetComponent<Collider2D>().enabled = false;
            tenkeycenterdown.GetComponent<Collider2D>().enabled = false;
            tenkeyrightup.GetComponent<Collider2D>().enabled = false;
            tenkeyrightdown.GetComponent<Collider2D>().enabled = false;
            boxcover.SetActive(false);
            StartCoroutine(TenkeyOk());
            AddToStartCommonTextSend("入力正解");
            Session.SetBoolean("入力OK", true);
        }
    }

    /// <summary>
    /// After 1 s, swaps the keypad view back to the box view and shows the opened-box text.
    /// </summary>
    IEnumerator TenkeyOk()
    {
        yield return new WaitForSeconds(1f);
        GetUpScreen.SelectUpScreenClose("BoxSt01");
        GetUpScreen.OnUpScreen("BoxSt01");
        AddToStartStageTextSend("箱開いた");
    }

    #endregion

    /// <summary>
    /// Opens the clear-item view and starts the stage clear sequence.
    /// </summary>
    public void TapClearCard()
    {
        GetUpScreen.SelectUpScreenClose("ClearItemSt01");
        GetUpScreen.OnUpScreen("ClearItemSt01");
        StartCoroutine(IStageClear());
    }

    /// <summary>
    /// Only toggles the MovieAdCheck panel; TapChageNo hides it again.
    /// </summary>
    public void TapEnergyChageButton()
    {
        moviecheck.SetActive(true);
    }

    public void TapChageNo()
    {
        moviecheck.SetActive(false);
    }

    /// <summary>
    /// Stores the active scene ID under 回复アイテム. Each stage's Init compares that value with its own
    /// number (1 here), so the pickup stays hidden only in the matching stage.
    /// </summary>
    public void TapRecoverItem()
    {
        GetPsi.EnergyDrinkGet();
        canrecover.SetActive(false);
        AddToStartCommonTextSend("回復アイテム");
        stagenum = SceneMerge.GetActiveSceneID();
        PlayerPrefs.SetInt("回復アイテム", stagenum);
    }
}
