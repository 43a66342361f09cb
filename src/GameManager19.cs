/*
 * Runs the puzzle logic for one escape stage. Init looks up the scene objects by name, and IFade
 * plays the entry fade with input locked before restoring it. The public Tap handlers, wired to
 * objects in the scene, drive each puzzle and share progress through Session booleans. A psi use
 * over the vent yields the knife, the knife turns the lemon into st19_item_lemon_cut, the cut
 * lemon turns the test tube blue and sets 変化OK, and that tube swaps the board's paper objects.
 * Four digit wheels feed TenkeyCheck, which sets テンキーOK at 5-7-3-2 so the top shelf drawer opens,
 * and taking the card runs IStageClear.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overrides the Init, IFade, SetText, OnStageMoveed and ItemUpScreen hooks of BaseGameManager.
/// </summary>
public class GameManager19 : BaseGameManager
{
    [SerializeField]
    private GameObject tutorial_start;

    //掲示板
    private GameObject paperbefore;
    /// <summary>
    /// Board objects: TapUpPaperWater hides paperbefore and paperbeforeobj and shows paperafter and
    /// paperafterobj, which swaps the board to its second state.
    /// </summary>
    private GameObject paperbeforeobj;
    private GameObject paperafter;
    private GameObject paperafterobj;

    //レモン
    private GameObject itemlemon;
    /// <summary>
    /// Lemon objects in the up screen; TapItemLemon hides both of these together with the stage
    /// lemon.
    /// </summary>
    private GameObject lemonopen;
    private GameObject lemonobj;

    //ナイフ
    private GameObject itemknife;
    /// <summary>
    /// Knife object in the up screen; PsiEnd hides it together with the stage knife once the psi
    /// use succeeds.
    /// </summary>
    private GameObject knifeobj;

    //試験管
    private GameObject itemtesttube;
    /// <summary>
    /// testtubeobj is hidden on pickup. When the cut lemon is applied, pinkwater is faded by its
    /// TweenAlpha and bluewater is shown.
    /// </summary>
    private GameObject testtubeobj;
    private GameObject pinkwater;
    private GameObject bluewater;

    //テンキー
    private GameObject btn01off;
    private GameObject btn02off;
    private GameObject btn03off;
    private GameObject btn04off;
    private GameObject btn05off;

    /// <summary>
    /// Up and down arrows of the four wheels. TenkeyCheck disables their Collider2D components
    /// after the correct code, so the wheels can no longer be turned.
    /// </summary>
    private GameObject tenkey01up;
    private GameObject tenkey01down;
    private GameObject tenkey02up;
    private GameObject tenkey02down;
    private GameObject tenkey03up;
    private GameObject tenkey03down;
    private GameObject tenkey04up;
    private GameObject tenkey04down;

    /// <summary>
    /// Digit objects for wheel 1, one for each value from 0 to 9. Tenkey01Change keeps only the one
    /// matching tenkey01Cnt active, and the three blocks below do the same for wheels 2 to 4.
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

    private GameObject tenkey04_01;
    private GameObject tenkey04_02;
    private GameObject tenkey04_03;
    private GameObject tenkey04_04;
    private GameObject tenkey04_05;
    private GameObject tenkey04_06;
    private GameObject tenkey04_07;
    private GameObject tenkey04_08;
    private GameObject tenkey04_09;
    private GameObject tenkey04_00;

    //エネルギー回復
    private GameObject moviecheck;//取得OKボタン
    /// <summary>
    /// Recovery pickup in the stage. Init hides it when the saved 回復アイテム value is 19, and
    /// TapRecoverItem hides it when it is taken.
    /// </summary>
    private GameObject canrecover;//回復アイテム

    //テンキー
    private int tenkey01Cnt;
    /// <summary>
    /// Current digit of each wheel, kept in 0 to 9 by the wrap in the up and down handlers. The
    /// counters start at 0 because the fields are not initialised.
    /// </summary>
    private int tenkey02Cnt;
    private int tenkey03Cnt;
    private int tenkey04Cnt;

    //回復アイテム
    private int stagenum;


    /// <summary>
    /// Reachable from the inspector context menu; it hides the base Cache with new and only
    /// forwards to it.
    /// </summary>
    [ContextMenu("Cache")]
    private new void Cache()
    {

        base.Cache();
    }

    protected override IEnumerator Init()
    {
        // Sets the location label and activates Room01 before any objects are looked up.
        GetStageGroup.SetLocation("最深部");
        GetStageGroup.ActiveStage("Room01");

        //掲示板
        paperbefore = UpScreenGroup.GetUpObject("PaperMemoHintSt19");
        paperbeforeobj = UpScreenGroup.GetUpObject("PapeMemoHintUpSt19");
        paperafter = UpScreenGroup.GetUpObject("PaperMemoSt19");
        paperafterobj = UpScreenGroup.GetUpObject("PapeMemoUpSt19");

        //レモン
        itemlemon = StageGroup.GetStageObject("レモンSt19");
        lemonopen = UpScreenGroup.GetUpObject("LemonOpenObjSt19");
        lemonobj = UpScreenGroup.GetUpObject("LemonObjSt19");

        //ナイフ
        itemknife = StageGroup.GetStageObject("ナイフSt19");
        knifeobj = UpScreenGroup.GetUpObject("KnifeObjSt19");

        //試験管
        itemtesttube = StageGroup.GetStageObject("試験管St19");
        testtubeobj = UpScreenGroup.GetUpObject("TestTubeObjSt19");
        pinkwater = UpScreenGroup.GetUpObject("TestTubePinkSt19");
        bluewater = UpScreenGroup.GetUpObject("TestTubeBlueSt19");


        //テンキー
        tenkey01up = UpScreenGroup.GetUpObject("Btn01Up");
        tenkey01down = UpScreenGroup.GetUpObject("Btn01Under");
        tenkey02up = UpScreenGroup.GetUpObject("Btn02Up");
        tenkey02down = UpScreenGroup.GetUpObject("Btn02Under");
        tenkey03up = UpScreenGroup.GetUpObject("Btn03Up");
        tenkey03down = UpScreenGroup.GetUpObject("Btn03Under");
        tenkey04up = UpScreenGroup.GetUpObject("Btn04Up");
        tenkey04down = UpScreenGroup.GetUpObject("Btn04Under");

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

        tenkey04_01 = UpScreenGroup.GetUpObject("Tenkey04_01");
        tenkey04_02 = UpScreenGroup.GetUpObject("Tenkey04_02");
        tenkey04_03 = UpScreenGroup.GetUpObject("Tenkey04_03");
        tenkey04_04 = UpScreenGroup.GetUpObject("Tenkey04_04");
        tenkey04_05 = UpScreenGroup.GetUpObject("Tenkey04_05");
        tenkey04_06 = UpScreenGroup.GetUpObject("Tenkey04_06");
        tenkey04_07 = UpScreenGroup.GetUpObject("Tenkey04_07");
        tenkey04_08 = UpScreenGroup.GetUpObject("Tenkey04_08");
        tenkey04_09 = UpScreenGroup.GetUpObject("Tenkey04_09");
        tenkey04_00 = UpScreenGroup.GetUpObject("Tenkey04_00");

        //エネルギー
        moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
        canrecover = StageGroup.GetStageObject("回復St19");

        //回復取っていた場合
        if (PlayerPrefs.GetInt("回復アイテム") == 19)
        {
            canrecover.SetActive(false);
        }

        // A single frame yield so that Init still runs as a coroutine.
        yield return null;
    }

    protected override IEnumerator IFade()
    {
        // The bottom toolbar is hidden and IsObjColl is set true for the length of the fade;
        // IEventStart reverses both afterwards.
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = true;

        // Waiting on StartCoroutine means the banners appear only after the base fade has
        // finished.
        yield return StartCoroutine(base.IFade());

        // バナーON
        if (AdManager.Instance != null)
        {
            AdManager.Instance.BannerShow("上段バナー");
            AdManager.Instance.BannerShow("下段バナー");
        }
        if (AdManager.Instance != null)
        {
            AdManager.Instance.IconHide();
        }

        yield return StartCoroutine(IEventStart());
    }

    private IEnumerator IEventStart()
    {
        // Restores input after the fade by bringing back the bottom toolbar and clearing
        // IsObjColl.
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = false;
        yield return null;
    }

    private IEnumerator IStageClear()
    {
        // Waits for the stage clear text to finish first. It then hides the toolbar and turns off
        // the text window and up screen close buttons before GetStageClear.EventStart runs.
        yield return StartCoroutine(GetStageTextSend("ステージクリア"));

        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        GetTextWindow.IsCloseButtonActive = false;

        GetUpScreen.IsCloseButton = false;
        GetStageClear.EventStart();
    }

    //会話を送る
    protected override void SetText()
    {
    }

    //ステージが移動
    public override void OnStageMoveed()
    {
        base.OnStageMoveed();
    }

    //アイテムを取った
    public override void ItemUpScreen(ItemBox itembox)
    {
        // The base handling runs first, then the item name picks the follow-up text. Names not
        // listed here get no extra text.
        base.ItemUpScreen(itembox);

        switch (itembox.ItemName)
        {
            case "st19_item_lemon":
                AddToStartStageTextSend("レモンアップ", 0.0f);
                break;
            case "st13_item_knife":
                AddToStartStageTextSend("ナイフアップ", 0.0f);
                break;
            case "st19_item_lemon_cut":
                AddToStartStageTextSend("レモンアップ", 0.0f);
                break;
            case "st19_item_testtube":
                // The tube text depends on 変化OK, so once the cut lemon has been applied the blue
                // variant is sent.
                if (Session.GetBoolean("変化OK"))
                {
                    AddToStartStageTextSend("試験管青アップ", 0.0f);
                }
                else
                {
                    AddToStartStageTextSend("試験管アップ", 0.0f);
                }
                break;
        }
    }


    /* 手記 */
    public void TapDeskRoom06St19()
    {
        GetUpScreen.OnUpScreen("DeskRoom06St19");
    }

    public void TapUpDeskOpenSt19()
    {
        AudioController.Play("drawer");
        // Closes the named screen and opens it again by the same name. The same pattern is used by
        // most close-up switches below.
        GetUpScreen.SelectUpScreenClose("DeskRoom06St19");
        GetUpScreen.OnUpScreen("DeskRoom06St19");
    }

    public void TapUpDeskSt19()
    {
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DeskOpenRoom06St19");
        GetUpScreen.OnUpScreen("DeskOpenRoom06St19");
    }

    public void TapItemLemon()
    {
        // Adds the lemon to the inventory and shows its close-up. It then hides the stage lemon
        // and both up-screen lemon objects so that the pickup disappears.
        GetItem.OnItemGet("st19_item_lemon", "ItemLemonSt19");
        GetUpScreen.SelectUpScreenClose("ItemLemonSt19");
        GetUpScreen.OnUpScreen("ItemLemonSt19");
        itemlemon.SetActive(false);
        lemonobj.SetActive(false);
        lemonopen.SetActive(false);
        AddToStartStageTextSend("レモンゲット", 0.0f);
    }

    /* 通気口 */
    public void TapDrawerRoom06St19()
    {
        GetUpScreen.OnUpScreen("VentRoom06St19");
    }

    public void TapUpDrawerRoom06St19()
    {
        //念動力
        if (Session.GetBoolean("ナイフゲット") == false && GetPsi.handon == false)
        {
            // With Point at 0 or below, no psi is used; if a psi is selected, only the gauge-empty
            // text is sent.
            if (PlayerPrefs.GetInt("Point") > 0)
            {
                // selectpsi is read after PsiUse. A value of 2 succeeds and starts PsiEnd, any
                // other value except 0 starts PsiMiss, and 0 does nothing.
                GetPsi.PsiUse();

                if (GetPsi.selectpsi == 2)
                {
                    // The close button stays off while the timed coroutines run, and Clairvoyance
                    // turns it back on. ナイフゲット is set at once, so a second tap during the wait
                    // fails the outer check.
                    GetUpScreen.IsCloseButton = false;
                    Session.SetBoolean("ナイフゲット", true);
                    AddToStartStageTextSend("通気口念動力", 0.0f);
                    StartCoroutine(PsiEnd());
                }
                else if (GetPsi.selectpsi != 0)
                {
                    GetUpScreen.IsCloseButton = false;
                    StartCoroutine(PsiMiss());
                }
            }
            else
            {
                if (GetPsi.selectpsi != 0)
                {
                    AddToStartCommonTextSend("超能力ゲージ0", 0.0f);
                }
            }
            // Started on every tap that passes the outer check, so the close button is set back to
            // true 2.5 seconds later in every branch.
            StartCoroutine(Clairvoyance());
        }
    }

    private IEnumerator PsiEnd()
    {
        // Uses the same 2.5 second delay as Clairvoyance. It then adds the knife to the inventory,
        // shows its close-up and hides both knife objects.
        yield return new WaitForSeconds(2.5f);
        GetItem.OnItemGet("st13_item_knife", "ItemKnifeSt19");
        GetUpScreen.SelectUpScreenClose("ItemKnifeSt19");
        GetUpScreen.OnUpScreen("ItemKnifeSt19");
        itemknife.SetActive(false);
        knifeobj.SetActive(false);
        AddToStartStageTextSend("ナイフゲット", 0.0f);
    }

    private IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true;
    }

    private IEnumerator PsiMiss()
    {
        // selectpsi is read again after the 1 second wait rather than captured at tap time. A
        // value of 1 or 3 each sends its own text, and any other value sends nothing.
        yield return new WaitForSeconds(1f);

        if (GetPsi.selectpsi == 1)
        {
            AddToStartStageTextSend("通気口透視", 0.0f);
        }
        else if (GetPsi.selectpsi == 3)
        {
            AddToStartStageTextSend("通気口電気", 0.0f);
        }
    }

    /* レモン */
    public void TapUpLemon()
    {
        //ナイフが選ばれていたら
        if(Session.GetBoolean("st13_item_knife"))
        {
            //アイテム削除処理 //選択アイテム使用
            GetItem.ItemUsed("st13_item_knife");

            // Both the knife and the lemon are consumed and replaced by st19_item_lemon_cut, whose
            // close-up opens next.
            GetItem.ItemUsed("st19_item_lemon");

            GetItem.OnItemGet("st19_item_lemon_cut", "ItemLemonCutSt19");
            GetUpScreen.SelectUpScreenClose("ItemLemonCutSt19");
            GetUpScreen.OnUpScreen("ItemLemonCutSt19");
            AddToStartStageTextSend("レモンナイフ使用", 0.0f);
        }
    }

    /* 試験管 */
    public void TapWallShelfRoom02St19()
    {
        GetUpScreen.OnUpScreen("WallShelfRoom02St19");
    }

    public void TapItemTestTubeSt19()
    {
        // Adds the tube to the inventory, shows its close-up and hides the stage and up-screen
        // tube objects.
        GetItem.OnItemGet("st19_item_testtube", "ItemTestTubeSt19");
        GetUpScreen.SelectUpScreenClose("ItemTestTubeSt19");
        GetUpScreen.OnUpScreen("ItemTestTubeSt19");
        itemtesttube.SetActive(false);
        testtubeobj.SetActive(false);
        AddToStartStageTextSend("試験管ゲット", 0.0f);
    }

    public void TapUpTestTubeSt19()
    {
        //レモンの汁が選ばれていたら
        if (Session.GetBoolean("st19_item_lemon_cut"))
        {
            //アイテム削除処理 //選択アイテム使用
            GetItem.ItemUsed("st19_item_lemon_cut");
            // Reopens the tube close-up so that the colour change plays on it.
            GetUpScreen.SelectUpScreenClose("ItemTestTubeSt19");
            GetUpScreen.OnUpScreen("ItemTestTubeSt19");

            // The pink water fades through its TweenAlpha, while the blue water is switched on at
            // once.
            pinkwater.GetComponent<TweenAlpha>().PlayForward();
            bluewater.SetActive(true);

            // 変化OK, set right after this, is the flag ItemUpScreen and TapUpPaperWater check to
            // treat the tube as changed.
            AddToStartStageTextSend("試験管青", 0.0f);
            //変化
            Session.SetBoolean("変化OK", true);
        }
    }

    /* 掲示板 */
    public void TapPaperRoom01St19()
    {
        GetUpScreen.OnUpScreen("Room01_PaperSt19");
    }

    public void TapUpPaperRoom02St19()
    {
        GetUpScreen.SelectUpScreenClose("PaperUpSt19");
        GetUpScreen.OnUpScreen("PaperUpSt19");
        AddToStartStageTextSend("掲示板メモアップ", 0.0f);
    }

    public void TapUpPaperWater()
    {
        //変化した試験管が選ばれていたら
        if (Session.GetBoolean("st19_item_testtube")&&Session.GetBoolean("変化OK"))
        {
            //アイテム削除処理 //選択アイテム使用
            GetItem.ItemUsed("st19_item_testtube");

            // Requires both the tube selection flag and 変化OK. The tube is consumed, and 変化OK stays
            // set.
            paperbefore.SetActive(false);
            paperbeforeobj.SetActive(false);
            paperafter.SetActive(true);
            paperafterobj.SetActive(true);
            AddToStartStageTextSend("掲示板試験管使用",0.0f);
        }
    }

    /* 棚　パズル */
    public void TapShelfRoom03St19()
    {
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St19");
    }

    public void TapUpShelfOpenSt19()
    {
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerCloseRoom03St19");
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St19");
    }

    public void TapUpShelfTopSt19()
    {
        //パスワードOK
        if (Session.GetBoolean("テンキーOK"))
        {
            // With テンキーOK already set by TenkeyCheck, the drawer opens directly; otherwise the
            // wheel screen opens with its prompt.
            AudioController.Play("drawer");
            GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St19");
            GetUpScreen.OnUpScreen("DrawerOpenRoom03St19");
        }
        else
        {
            GetUpScreen.SelectUpScreenClose("TenkeySt19");
            GetUpScreen.OnUpScreen("TenkeySt19");

            AddToStartCommonTextSend("入力装置", 0.0f);
        }
    }


    /* テンキー */

    //デジタル変化
    public void TapTenkey01Up()
    {
        AudioController.Play("btn");
        tenkey01Cnt++;
        // Steps wheel 1 up with wrap: from 9 the count becomes 10 and is reset to 0.
        if (tenkey01Cnt > 9)
        {
            tenkey01Cnt = 0;
        }
        Tenkey01Change();
    }

    public void TapTnekey01Down()
    {
        AudioController.Play("btn");
        tenkey01Cnt--;
        // Steps wheel 1 down with wrap: from 0 the count becomes -1 and is reset to 9.
        if (tenkey01Cnt < 0)
        {
            tenkey01Cnt = 9;
        }
        Tenkey01Change();
    }

    public void Tenkey01Change()
    {
        // Hides all ten digits, then shows the one for tenkey01Cnt, so exactly one is active for
        // any value from 0 to 9. Ending in TenkeyCheck tests the code after every step.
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
        }

        TenkeyCheck();
    }

    /// <summary>
    /// Wheel 2 up, with the same 9 to 0 wrap as wheel 1.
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
    /// Wheel 2 down, with the same 0 to 9 wrap as wheel 1.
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

    public void Tenkey02Change()
    {
        // Same display swap as Tenkey01Change, for tenkey02Cnt and the tenkey02 digit objects.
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
        }

        TenkeyCheck();

    }

    /// <summary>
    /// Wheel 3 up, with the same 9 to 0 wrap as wheel 1.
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
    /// Wheel 3 down, with the same 0 to 9 wrap as wheel 1.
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

    public void Tenkey03Change()
    {
        // Same display swap as Tenkey01Change, for tenkey03Cnt and the tenkey03 digit objects.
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
        }

        TenkeyCheck();

    }

    /// <summary>
    /// Wheel 4 up, with the same 9 to 0 wrap as wheel 1.
    /// </summary>
    public void TapTenkey04Up()
    {
        AudioController.Play("btn");
        tenkey04Cnt++;
        if (tenkey04Cnt > 9)
        {
            tenkey04Cnt = 0;
        }
        Tenkey04Change();
    }

    /// <summary>
    /// Wheel 4 down, with the same 0 to 9 wrap as wheel 1.
    /// </summary>
    public void TapTnekey04Down()
    {
        AudioController.Play("btn");
        tenkey04Cnt--;
        if (tenkey04Cnt < 0)
        {
            tenkey04Cnt = 9;
        }
        Tenkey04Change();
    }

    public void Tenkey04Change()
    {
        // Same display swap as Tenkey01Change, for tenkey04Cnt and the tenkey04 digit objects.
        tenkey04_01.SetActive(false);
        tenkey04_02.SetActive(false);
        tenkey04_03.SetActive(false);
        tenkey04_04.SetActive(false);
        tenkey04_05.SetActive(false);
        tenkey04_06.SetActive(false);
        tenkey04_07.SetActive(false);
        tenkey04_08.SetActive(false);
        tenkey04_09.SetActive(false);
        tenkey04_00.SetActive(false);

        switch (tenkey04Cnt)
        {
            case 0:
                tenkey04_00.SetActive(true);
                break;
            case 1:
                tenkey04_01.SetActive(true);
                break;
            case 2:
                tenkey04_02.SetActive(true);
                break;
            case 3:
                tenkey04_03.SetActive(true);
                break;
            case 4:
                tenkey04_04.SetActive(true);
                break;
            case 5:
                tenkey04_05.SetActive(true);
                break;
            case 6:
                tenkey04_06.SetActive(true);
                break;
            case 7:
                tenkey04_07.SetActive(true);
                break;
            case 8:
                tenkey04_08.SetActive(true);
                break;
            case 9:
                tenkey04_09.SetActive(true);
                break;
        }

        TenkeyCheck();

    }

    public void TenkeyCheck()
    {
        // Checks the full combination after every wheel change: 5, 7, 3 and 2 for wheels 1 to 4.
        // For example, at 5-7-3-1 one up tap on wheel 4 gives 2 and the match fires.
        if (tenkey01Cnt == 5 && tenkey02Cnt == 7 && tenkey03Cnt == 3 && tenkey04Cnt == 2)
        {
            AudioController.Play("open");
            // Disabling the arrow colliders stops the wheels from turning, so the match cannot
            // fire a second time.
            tenkey01up.GetComponent<Collider2D>().enabled = false;
            tenkey01down.GetComponent<Collider2D>().enabled = false;
            tenkey02up.GetComponent<Collider2D>().enabled = false;
            tenkey02down.GetComponent<Collider2D>().enabled = false;
            tenkey03up.GetComponent<Collider2D>().enabled = false;
            tenkey03down.GetComponent<Collider2D>().enabled = false;
            tenkey04up.GetComponent<Collider2D>().enabled = false;
            tenkey04down.GetComponent<Collider2D>().enabled = false;
            AddToStartCommonTextSend("入力正解", 0.0f);
            // テンキーOK lets TapUpShelfTopSt19 open the drawer directly on later taps.
            Session.SetBoolean("テンキーOK", true);
            StartCoroutine(TenkeyOk());
        }
    }

    private IEnumerator TenkeyOk()
    {
        // Opens the drawer close-up with the drawer sound 1 second after the correct code.
        yield return new WaitForSeconds(1f);
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St19");
        GetUpScreen.OnUpScreen("DrawerOpenRoom03St19");
    }

    //カード取った
    public void TapClearCard()
    {
        // Shows the card close-up, then starts IStageClear to end the stage.
        GetUpScreen.SelectUpScreenClose("ClearItemSt19");
        GetUpScreen.OnUpScreen("ClearItemSt19");

        StartCoroutine(IStageClear());
    }

    /* エネルギー回復 */

    // 広告
    public void TapEnergyChageButton()
    {
        // Shows the confirmation object for the energy recharge; TapChageNo hides it again.
        moviecheck.SetActive(true);
    }
    //取得キャンセル
    public void TapChageNo()
    {
        moviecheck.SetActive(false);
    }

    public void TapRecoverItem()
    {
        // Grants the recovery item through GetPsi and hides the pickup. It then saves the active
        // scene ID under 回復アイテム, which Init compares with 19 on later loads.
        GetPsi.EnergyDrinkGet();
        canrecover.SetActive(false);
        AddToStartCommonTextSend("回復アイテム", 0.0f);

        stagenum = SceneMerge.GetActiveSceneID();
        PlayerPrefs.SetInt("回復アイテム", stagenum);
    }

}
