/*
 * Runs one puzzle stage. Init looks up the stage's objects by name. IFade blocks the toolbar and
 * object taps during the opening fade, and IEventStart unblocks them. The public Tap methods
 * answer taps on scene objects. Progress is kept in Session flags that later taps read to choose a
 * branch, such as whether the box was already seen through or the code already entered. Three
 * digit wheels each hold a count from 0 to 9; every change redraws that wheel and calls
 * TenkeyCheck, which opens the drawer once the counts read 7, 9 and 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GameManager09 : BaseGameManager
{
    /// <summary>チュートリアルスタート</summary>
    [SerializeField]
    private GameObject tutorial_start;

    /// <summary>
    /// Item and reveal objects that Init looks up; handlers toggle them to show or hide pickups and
    /// the revealed text.
    /// </summary>
    private GameObject itemmemo, memotext, matchpsi, itemmatch, clearcard;
    /// <summary>
    /// Up and down buttons of the three wheels; TenkeyCheck turns off their colliders once the code
    /// is right, so the digits can no longer change.
    /// </summary>
    private GameObject tenkey01up, tenkey01down, tenkey02up, tenkey02down, tenkey03up, tenkey03down;
    /// <summary>
    /// One object per digit of wheel 1, where the suffix _00 is digit 0; Tenkey01Change keeps just
    /// the one matching tenkey01Cnt active.
    /// </summary>
    private GameObject tenkey01_01, tenkey01_02, tenkey01_03, tenkey01_04, tenkey01_05, tenkey01_06, tenkey01_07, tenkey01_08, tenkey01_09, tenkey01_00;
    private GameObject tenkey02_01, tenkey02_02, tenkey02_03, tenkey02_04, tenkey02_05, tenkey02_06, tenkey02_07, tenkey02_08, tenkey02_09, tenkey02_00;
    private GameObject tenkey03_01, tenkey03_02, tenkey03_03, tenkey03_04, tenkey03_05, tenkey03_06, tenkey03_07, tenkey03_08, tenkey03_09, tenkey03_00;
    /// <summary>
    /// moviecheck is a panel shown by TapEnergyChageButton and hidden by TapChageNo; canrecover is
    /// the recovery pickup in the stage itself.
    /// </summary>
    private GameObject moviecheck,canrecover;

    /// <summary>
    /// Digit values of the three wheels, kept in 0..9 by the wrap in the up and down handlers; all
    /// start at 0 because they are never set in Init.
    /// </summary>
    private int tenkey01Cnt, tenkey02Cnt, tenkey03Cnt;
    /// <summary>
    /// Holds the active scene ID just long enough for TapRecoverItem to save it.
    /// </summary>
    private int stagenum;
    /// <summary>
    /// ContextMenu lets Cache be run from the component's context menu in the Unity editor; it only
    /// forwards to the base class.
    /// </summary>
    [ContextMenu("Cache")]
    void Cache()
    {
        base.Cache();
    }

    protected override IEnumerator Init()
    {
        // Sets the location label and makes Room01 the active room before any object lookups.
        GetStageGroup.SetLocation("最深部");
        GetStageGroup.ActiveStage("Room01");

        // Each field is filled by name from the up-screen group, so renaming a scene object breaks
        // the matching lookup here.
        itemmemo = UpScreenGroup.GetUpObject("MemoObjSt09");
        memotext = UpScreenGroup.GetUpObject("MemoPsiTextSt09");
        matchpsi = UpScreenGroup.GetUpObject("MatchObjPsiSt09");
        itemmatch = UpScreenGroup.GetUpObject("MatchObjSt09");
        clearcard = UpScreenGroup.GetUpObject("CardObjSt09");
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
        // The recovery pickup comes from the stage group, unlike the up-screen objects above.
        canrecover = StageGroup.GetStageObject("回復St09");
        // TapRecoverItem stores the active scene ID under this key; when the stored value is 9 the
        // pickup stays hidden, and the default 0 leaves it visible.
        if(PlayerPrefs.GetInt("回復アイテム", 0) == 9)
        {
            canrecover.SetActive(false);
        }

        // Ends the coroutine after one frame; all setup above runs synchronously.
        yield return null;
    }

    /// <summary>
    /// ゲーム開始Zoom中アイテム選択等を防ぐ
    /// ToolBar非表示
    /// </summary>
    protected override IEnumerator IFade()
    {
        //ToolBar非表示（別枠で表示）
        this.GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        //Objのタップをできないように
        GetStageGroup.IsObjColl = true;

        // Waits for the base fade to finish before showing ads and unblocking taps, so the player
        // can't act during the zoom.
        yield return StartCoroutine(base.IFade());

        //広告
        if( AdManager.Instance != null){
            // Both banners and the icon hide are skipped when there is no AdManager instance, so
            // the stage still runs without ads.
            AdManager.Instance.BannerShow("上段バナー");
            AdManager.Instance.BannerShow("下段バナー");
           }
        if( AdManager.Instance != null){
            AdManager.Instance.IconHide(); 
        }
        // Runs only after the fade and the ad calls, and undoes the toolbar and tap blocks set at
        // the start of IFade.
        yield return StartCoroutine(IEventStart());
    }
    /// <summary> イベントスタート</summary>
    IEnumerator IEventStart()
    {
        //ツールバー表示
        this.GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);

        //オブジェクト当たり判定オン
        GetStageGroup.IsObjColl = false;

        yield return null;
    }

    IEnumerator IStageClear()
    {
        // Waits until the clear text finishes; only then are the close buttons disabled and the
        // clear event started.
        yield return StartCoroutine(base.GetStageTextSend("ステージクリア"));

        // Turning off both close buttons keeps the player from dismissing the card screen once the
        // clear sequence starts.
        GetTextWindow.IsCloseButtonActive = false;
        GetUpScreen.IsCloseButton = false;
        GetStageClear.EventStart(null);
    }

    /// <summary>
    /// Left empty on purpose in the sense that no stage text is set here; messages are queued per
    /// event below.
    /// </summary>
    protected override void SetText()
    {
    }

    /// <summary>
    /// Adds nothing to the base behaviour.
    /// </summary>
    public override void OnStageMoveed()
    {
        base.OnStageMoveed();
    }

    /// <summary>
    /// Runs the base zoom first, then queues a line for the item; the paper's line depends on
    /// whether the 紙炙った flag was set by TapUpMemoSt09.
    /// </summary>
    public override void ItemUpScreen(ItemBox itembox)
    {
        base.ItemUpScreen(itembox);
        if (itembox.ItemName == "st9_item_paper")
        {
            if (Session.GetBoolean("紙炙った"))
            {
                AddToStartStageTextSend("マッチ紙に使用");
            }
            else
            {
                AddToStartStageTextSend("焦げ紙アップ");
            }
        }
        if (itembox.ItemName == "st9_item_match")
        {
            AddToStartStageTextSend("マッチアップ");
        }
    }

    public void TapRoom01BoxSt09()
    {
        GetUpScreen.OnUpScreen("Room01BoxSt09");
        AddToStartCommonTextSend("箱");
    }

    public void TapMemoSt09()
    {
        // Adds the paper to the inventory and opens its up screen; hiding itemmemo removes the
        // pickup so it can't be taken twice.
        this.GetItem.OnItemGet("st9_item_paper", "ItemMemoSt09");
        this.GetUpScreen.SelectUpScreenClose("ItemMemoSt09");
        this.GetUpScreen.OnUpScreen("ItemMemoSt09");
        itemmemo.SetActive(false);
        AddToStartStageTextSend("焦げ紙ゲット");
    }

    public void TapRoom04BoxSt09()
    {
        GetUpScreen.OnUpScreen("Room04BoxSt09");
        AddToStartStageTextSend("？箱アップ");
    }

    /// <summary>
    /// Before the box has been seen through, a tap uses a psi power: choice 1 succeeds, 2 or 3
    /// miss, and 0 does nothing. After success the tap opens the box's next screen instead.
    /// </summary>
    public void TapUpBox04St09()
    {
        if (!Session.GetBoolean("透視した",false))
        {
            // Nothing happens while GetPsi.handon is true, not even the close-button restore
            // coroutine.
            if (!GetPsi.handon)
            {
                // A stored Point of 0 or less skips PsiUse and shows the empty-gauge message,
                // unless no power is selected.
                if (PlayerPrefs.GetInt("Point", 0) > 0)
                {
                    GetPsi.PsiUse();
                    if (GetPsi.selectpsi == 1)
                    {
                        GetUpScreen.IsCloseButton = false;
                        // Revealing matchpsi shows the match inside the box; the flag set below
                        // switches later taps to the else branch.
                        matchpsi.SetActive(true);
                        AddToStartStageTextSend("？箱透視");
                        Session.SetBoolean("透視した", true);
                    }
                    else if (GetPsi.selectpsi != 0)
                    {
                        GetUpScreen.IsCloseButton = false;
                        // Close is disabled here and on success so the message can play;
                        // Clairvoyance, started below in every case, turns it back on.
                        StartCoroutine(PsiMiss());
                    }
                }
                else if (GetPsi.selectpsi != 0)
                {
                    AddToStartCommonTextSend("超能力ゲージ0");
                }
                // Also runs when the gauge is empty or no power was chosen, setting IsCloseButton
                // to true after 2.5 seconds either way.
                StartCoroutine(Clairvoyance());
            }
        }
        else
        {
            GetUpScreen.OnUpScreen("Room04BoxMoveSt09");
        }
    }

    IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true;
    }

    /// <summary>
    /// Reads selectpsi after a 1 second delay, so it uses whatever choice is current then; values
    /// other than 2 and 3 queue no text.
    /// </summary>
    IEnumerator PsiMiss()
    {
        yield return new WaitForSeconds(1.0f);
        if (GetPsi.selectpsi == 2)
        {
            AddToStartStageTextSend("？箱念動力");
        }
        else if (GetPsi.selectpsi == 3)
        {
            AddToStartStageTextSend("？箱電気");
        }
    }

    public void TapMatchSt09()
    {
        this.GetItem.OnItemGet("st9_item_match", "ItemMatchSt09");
        this.GetUpScreen.SelectUpScreenClose("ItemMatchSt09");
        this.GetUpScreen.OnUpScreen("ItemMatchSt09");
        // Hides both the seen-through match and the match pickup, so neither can be tapped again
        // after the match is taken.
        matchpsi.SetActive(false);
        itemmatch.SetActive(false);
        AddToStartStageTextSend("マッチゲット");
    }

    public void TapUpMemoSt09()
    {
        // Does nothing unless the Session flag keyed by the match's item ID is true. On success
        // the match is used up, the hidden text on the paper appears, and 紙炙った changes later paper
        // zoom text.
        if (Session.GetBoolean("st9_item_match"))
        {
            AudioController.Play("match");
            this.GetItem.ItemUsed("st9_item_match");
            GetUpScreen.SelectUpScreenClose("ItemMemoSt09");
            GetUpScreen.OnUpScreen("ItemMemoSt09");
            memotext.SetActive(true);
            AddToStartStageTextSend("マッチ紙に使用");
            Session.SetBoolean("紙炙った", true);
        }
    }

    public void TapRoom03ShelfSt09()
    {
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St09");
        AddToStartCommonTextSend("チェスト");
    }

    /// <summary>
    /// Plays the drawer sound and reopens the closed-drawer screen by name.
    /// </summary>
    public void TapUpRoom03ShelfOpenSt09()
    {
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerCloseRoom03St09");
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St09");
    }

    /// <summary>
    /// Until the code is solved, tapping the drawer shows the wheel panel; after TenkeyCheck sets
    /// テンキーOK it opens the drawer directly.
    /// </summary>
    public void TapUpRoom03ShelfSt09()
    {
        if (!Session.GetBoolean("テンキーOK"))
        {
            GetUpScreen.SelectUpScreenClose("TenkeySt09");
            GetUpScreen.OnUpScreen("TenkeySt09");
            AddToStartCommonTextSend("入力装置");
        }
        else
        {
            AudioController.Play("drawer");
            GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St09");
            GetUpScreen.OnUpScreen("DrawerOpenRoom03St09");
        }
    }

    /// <summary>
    /// Counts up with wrap-around: 9 goes to 0, so the value never leaves 0..9.
    /// </summary>
    public void TapTenkey01Up()
    {
        AudioController.Play("btn");
        tenkey01Cnt++;
        if (tenkey01Cnt > 9)
        {
            tenkey01Cnt = 0;
        }
        Tenkey01Change();
    }

    /// <summary>
    /// Counts down with wrap-around: 0 goes to -1 and is reset to 9.
    /// </summary>
    public void TapTnekey01Down()
    {
        AudioController.Play("btn");
        tenkey01Cnt--;
        if (tenkey01Cnt < 0)
        {
            tenkey01Cnt = 9;
        }
        Tenkey01Change();
    }

    /// <summary>
    /// Hides all ten digits first, then shows just the one for the current count, so exactly one
    /// digit is visible after each change.
    /// </summary>
    public void Tenkey01Change()
    {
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

        // The default case can't be reached while the up and down handlers keep the count in 0..9.
        switch (tenkey01Cnt)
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
            default:
                break;
        }
        // The code is checked after every digit change, so it opens as soon as the last wheel
        // lands on its digit.
        TenkeyCheck();
    }

    /// <summary>
    /// Same wrap as wheel 1: 9 goes to 0.
    /// </summary>
    public void TapTenkey02Up()
    {
        AudioController.Play("btn");
        tenkey02Cnt++;
        if (tenkey02Cnt > 9)
        {
            tenkey02Cnt = 0;
        }
        Tenkey02Change();
    }

    /// <summary>
    /// Same wrap as wheel 1: 0 goes to 9.
    /// </summary>
    public void TapTnekey02Down()
    {
        AudioController.Play("btn");
        tenkey02Cnt--;
        if (tenkey02Cnt < 0)
        {
            tenkey02Cnt = 9;
        }
        Tenkey02Change();
    }

    /// <summary>
    /// Same hide-all-then-show-one redraw as Tenkey01Change, for wheel 2.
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

        switch (tenkey02Cnt)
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
            default:
                break;
        }
        TenkeyCheck();
    }

    /// <summary>
    /// Same wrap as wheel 1, for wheel 3.
    /// </summary>
    public void TapTenkey03Up()
    {
        AudioController.Play("btn");
        tenkey03Cnt++;
        if (tenkey03Cnt > 9)
        {
            tenkey03Cnt = 0;
        }
        Tenkey03Change();
    }

    /// <summary>
    /// Same wrap as wheel 1, for wheel 3.
    /// </summary>
    public void TapTnekey03Down()
    {
        AudioController.Play("btn");
        tenkey03Cnt--;
        if (tenkey03Cnt < 0)
        {
            tenkey03Cnt = 9;
        }
        Tenkey03Change();
    }

    /// <summary>
    /// Same redraw as Tenkey01Change, for wheel 3, then the code check.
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

        switch (tenkey03Cnt)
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
            default:
                break;
        }
        TenkeyCheck();
    }

    /// <summary>
    /// Matches only when the wheels read 7, 9 and 5 in order; for example 7, 9, 4 does nothing, and
    /// one more up tap on wheel 3 opens the drawer.
    /// </summary>
    public void TenkeyCheck()
    {
        if (tenkey01Cnt == 7)
        {
            if (tenkey02Cnt == 9)
            {
                if (tenkey03Cnt == 5)
                {
                    AudioController.Play("open");
                    // Turning off the six button colliders freezes the correct digits, so no later
                    // tap can change them or run the check again.
                    tenkey01up.GetComponent<Collider2D>().enabled = false;
                    tenkey01down.GetComponent<Collider2D>().enabled = false;
                    tenkey02up.GetComponent<Collider2D>().enabled = false;
                    tenkey02down.GetComponent<Collider2D>().enabled = false;
                    tenkey03up.GetComponent<Collider2D>().enabled = false;
                    tenkey03down.GetComponent<Collider2D>().enabled = false;
                    StartCoroutine(TenkeyOk());
                    AddToStartCommonTextSend("入力正解");
                    // Saved in Session so TapUpRoom03ShelfSt09 later opens the drawer without the
                    // wheels.
                    Session.SetBoolean("テンキーOK", true);
                }
            }
        }
    }

    /// <summary>
    /// Delays the drawer by one second after the success sound and message, then opens the
    /// open-drawer screen.
    /// </summary>
    IEnumerator TenkeyOk()
    {
        yield return new WaitForSeconds(1.0f);
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St09");
        GetUpScreen.OnUpScreen("DrawerOpenRoom03St09");
    }

    public void TapClearCard()
    {
        GetUpScreen.SelectUpScreenClose("ClearItemSt09");
        GetUpScreen.OnUpScreen("ClearItemSt09");
        // Shows the card's screen before the clear coroutine queues its text and starts the clear
        // event.
        StartCoroutine(IStageClear());
    }

    public void TapEnergyChageButton()
    {
        // Shows the panel; TapChageNo hides it again.
        moviecheck.SetActive(true);
    }

    public void TapChageNo()
    {
        moviecheck.SetActive(false);
    }

    public void TapRecoverItem()
    {
        // Gives the energy drink, hides the pickup, and saves the current scene ID, which Init
        // compares with 9 next time.
        GetPsi.EnergyDrinkGet();
        this.canrecover.SetActive(false);
        this.AddToStartCommonTextSend("回復アイテム");
        stagenum = SceneMerge.GetActiveSceneID();
        PlayerPrefs.SetInt("回復アイテム", stagenum);
    }
}
