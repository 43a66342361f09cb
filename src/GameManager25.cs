/*
 * Runs stage 25 on top of BaseGameManager. Init looks up the stage's up-screen and stage objects
 * by name and stores them in fields, which the tap handlers wired from the scene then switch on
 * and off. Progress is gated by Session booleans in this order: a psi read of the newspaper
 * reveals the board key, the key opens the board cover, and a successful psi use on the board
 * darkens every room. A successful psi use on the vent then grants the light, the light switches
 * the shelf view, and the exit key lets the exit door load the Ending scene. PlayerPrefs keep the
 * recovery item and stage clear across sessions.
 */
using System.Collections;
using UnityEngine;

public class GameManager25 : BaseGameManager
{
    [SerializeField]
    GameObject tutorial_start;

    GameObject keypsi;          //  透視した新聞
    GameObject keyobj;          //  黒鍵
    GameObject barrierobj;      //  黒いバリア
    GameObject backbarrier;     //  稲光の後ろのバリア
    GameObject shelfblack;      //  黒い本棚部屋２
    GameObject shelflight;      //  光の本棚部屋２
    GameObject keyexitobj;      //  脱出の鍵
    GameObject lightshineobj;   //  黒い通気口閉じ部屋6
    GameObject shineupobj;      //  黒い通気口閉じ部屋6アップ
    GameObject shineobj;        //  通気口閉じ光稲光

    GameObject itemlight;       //  通気口開け部屋6

    GameObject boardcover;      //  配電盤の黒いカバー
    GameObject boardbefore;     //  バリアーをかけている時の黒い配電盤
    GameObject boardafter;      //  バリアーが解除された後の配電盤
    GameObject thunder01;       //  稲光01
    GameObject thunder02;       //  稲光02
    GameObject thunder03;       //  稲光03

    GameObject room01black;
    GameObject room02black;
    GameObject room03black;
    GameObject room04black;
    GameObject room05black;
    GameObject room06black;
    GameObject room07black;
    GameObject room08black;

    GameObject room01light;
    GameObject room02light;
    GameObject room03light;
    GameObject room04light;
    GameObject room05light;
    GameObject room06light;
    GameObject room07light;
    GameObject room08light;

    GameObject moviecheck;

    GameObject canrecover;      // 回復アイテム

    bool drawerflg;             // 通気口フラグ

    /// <summary>
    /// Scene ID written to PlayerPrefs by TapRecoverItem.
    /// </summary>
    int stagenum;               // 回復アイテムセーブ

    [ContextMenu("Cache")]
    void Cache()
    {
        base.Cache();
    }

    protected override IEnumerator Init()
    {

        GetStageGroup.SetLocation("最深部");
        GetStageGroup.ActiveStage("Room01");

        // Each name must match an object in its group. A lookup that finds nothing leaves its
        // field null, and the handler that touches that field will throw, since none of them
        // null-check.
        keypsi = UpScreenGroup.GetUpObject("BoardKeyPsiSt25");
        keyobj = UpScreenGroup.GetUpObject("BoardKeySt25");
        barrierobj = UpScreenGroup.GetUpObject("BarrierSt25");
        backbarrier = StageGroup.GetStageObject("バリアSt25");
        shelfblack = UpScreenGroup.GetUpObject("BlackSt25");
        shelflight = UpScreenGroup.GetUpObject("ShelfLightSt25");
        keyexitobj = UpScreenGroup.GetUpObject("ExitKeyObjSt25");
        lightshineobj = UpScreenGroup.GetUpObject("BlackSt25");
        shineupobj = UpScreenGroup.GetUpObject("VentShineSt25");
        shineobj = StageGroup.GetStageObject("光St25");
        itemlight = UpScreenGroup.GetUpObject("LightObjSt25");
        boardcover = UpScreenGroup.GetUpObject("BoardCoverSt25");
        boardbefore = UpScreenGroup.GetUpObject("BoardOnSt25");
        boardafter = UpScreenGroup.GetUpObject("BoardOffSt25");

        room01black = StageGroup.GetStageObject("Room01真っ暗");
        room02black = StageGroup.GetStageObject("Room02真っ暗");
        room03black = StageGroup.GetStageObject("Room03真っ暗");
        room04black = StageGroup.GetStageObject("Room04真っ暗");
        room05black = StageGroup.GetStageObject("Room05真っ暗");
        room06black = StageGroup.GetStageObject("Room06真っ暗");
        room07black = StageGroup.GetStageObject("Room07真っ暗");
        room08black = StageGroup.GetStageObject("Room08真っ暗");

        room01light = StageGroup.GetStageObject("懐中電灯光Room01St25");
        room02light = StageGroup.GetStageObject("懐中電灯光Room02St25");
        room03light = StageGroup.GetStageObject("懐中電灯光Room03St25");
        room04light = StageGroup.GetStageObject("懐中電灯光Room04St25");
        room05light = StageGroup.GetStageObject("懐中電灯光Room05St25");
        room06light = StageGroup.GetStageObject("懐中電灯光Room06St25");
        room07light = StageGroup.GetStageObject("懐中電灯光Room07St25");
        room08light = StageGroup.GetStageObject("懐中電灯光Room08St25");

        moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
        canrecover = StageGroup.GetStageObject("回復St25");

        // The check compares against 25, but TapRecoverItem stores SceneMerge.GetActiveSceneID, so
        // the item is hidden only when that ID is 25.
        if (PlayerPrefs.GetInt("回復アイテム", 0) == 25)
        {
            canrecover.SetActive(false);
        }

        yield return null;
    }

    protected override IEnumerator IFade()
    {
        // The bottom toolbar is hidden and IsObjColl set to true for the duration of the base
        // fade; IEventStart shows the toolbar again and sets IsObjColl back to false.
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = true;
        yield return StartCoroutine(base.IFade());

        if (AdManager.Instance != null)
        {
            AdManager.Instance.BannerShow("上段バナー");
            AdManager.Instance.BannerShow("下段バナー");
        }

        if(AdManager.Instance != null)
        {
            AdManager.Instance.IconHide();
        }

        yield return StartCoroutine(IEventStart());
    }

    IEnumerator IEventStart()
    {
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = false;

        yield return null;
    }

    /// <summary>
    /// Waits until the clear text has finished, then turns off the toolbar and both close buttons
    /// before GetStageClear starts its event.
    /// </summary>
    IEnumerator IStageClear()
    {
        yield return StartCoroutine(GetStageTextSend("ステージクリア"));

        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetTextWindow.IsCloseButtonActive = false;
        GetUpScreen.IsCloseButton = false;

        GetStageClear.EventStart();
    }

    protected override void SetText()
    {

    }

    public override void OnStageMoveed()
    {
        base.OnStageMoveed();
    }

    /// <summary>
    /// After the base handling, each stage-25 item queues its close-up text. The item names match
    /// those passed to OnItemGet, and only the light uses common text rather than stage text.
    /// </summary>
    public override void ItemUpScreen(ItemBox itembox)
    {
        base.ItemUpScreen(itembox);

        if (itembox.ItemName == "st25_item_key_in")
        {
            AddToStartStageTextSend("鍵アップ");
        }
        if (itembox.ItemName == "st25_item_exit")
        {
            AddToStartStageTextSend("出口鍵アップ");
        }
        if (itembox.ItemName == "st25_item_light")
        {
            AddToStartCommonTextSend("懐中電灯アップ");
        }
    }

    //　部屋１の新聞タップ
    public void TapPaperRoom01St25()
    {
        GetUpScreen.OnUpScreen("Room01_PaperSt25");
    }

    public void TapUpPaperRoom01St25()
    {
        GetUpScreen.SelectUpScreenClose("PaperMemoSt25");
        GetUpScreen.OnUpScreen("PaperMemoSt25");

        AddToStartStageTextSend("メモアップ");

        // 新聞の記事が見れるようになる
    }

    /// <summary>
    /// Once Session "透視した" is set, later taps only show MemoUpSt25. Before that, a psi attempt runs
    /// only while GetPsi.handon is false. With Point above zero, PsiUse runs: selectpsi 1 reveals
    /// keypsi and sets the flag, and any other nonzero value starts PsiMiss01. With no points, a
    /// nonzero selection shows the empty-gauge text. In both cases Clairvoyance restores the close
    /// button 2.5 s later.
    /// </summary>
    public void TapUpPaperSt25()    // タップした新聞
    {
        if (Session.GetBoolean("透視した", false) == false)
        {
            if (GetPsi.handon == false)
            {
                if (PlayerPrefs.GetInt("Point", 0) > 0)
                {
                    GetPsi.PsiUse();

                    if (GetPsi.selectpsi == 1)
                    {
                        // 透視した
                        GetUpScreen.IsCloseButton = false;
                        keypsi.SetActive(true);
                        AddToStartStageTextSend("メモ透視");
                        Session.SetBoolean("透視した", true);
                    }
                    else if (GetPsi.selectpsi != 0)
                    {
                        // 失敗
                        GetUpScreen.IsCloseButton = false;
                        StartCoroutine(PsiMiss01());
                    }
                }
                else
                {
                    if (GetPsi.selectpsi != 0)
                    {
                        AddToStartCommonTextSend("超能力ゲージ0");
                    }
                }
                StartCoroutine(Clairvoyance());
            }
        }
        else
        {
            GetUpScreen.SelectUpScreenClose("MemoUpSt25");
            GetUpScreen.OnUpScreen("MemoUpSt25");
        }
    }

    /// <summary>
    /// Each attempt branch that turns off the up-screen close button relies on this coroutine to
    /// turn it back on after 2.5 s.
    /// </summary>
    IEnumerator Clairvoyance()  // 透視
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true;
    }

    /// <summary>
    /// selectpsi is read after the one-second wait, so it reflects the selection at that moment.
    /// Here only 2 and 3 have failure texts, because 1 is the success case for the newspaper.
    /// </summary>
    IEnumerator PsiMiss01()
    {
        yield return new WaitForSeconds(1f);

        if (GetPsi.selectpsi == 2)
        {
            AddToStartStageTextSend("メモ念動力");
        }
        else if (GetPsi.selectpsi == 3)
        {
            AddToStartStageTextSend("メモ電気");
        }
    }

    /// <summary>
    /// Adds the board key item, shows its close-up, and hides both the plain and the revealed key
    /// objects.
    /// </summary>
    public void TapItemKeySt25()
    {
        GetItem.OnItemGet("st25_item_key_in", "ItemBoardKeySt25");
        GetUpScreen.SelectUpScreenClose("ItemBoardKeySt25");
        GetUpScreen.OnUpScreen("ItemBoardKeySt25");

        keyobj.SetActive(false);
        keypsi.SetActive(false);

        AddToStartStageTextSend("鍵ゲット");
    }

    public void TapBenchRoom08St25()
    {
        GetUpScreen.OnUpScreen("Room02BenchSt25");
    }

    // 配電盤タップ
    public void TapCover()
    {
        // The accompanying text depends on whether Session "カバー開けた" is set.
        GetUpScreen.SelectUpScreenClose("BoardSt25");
        GetUpScreen.OnUpScreen("BoardSt25");

        if (Session.GetBoolean("カバー開けた", false) == false)
        {
            AddToStartStageTextSend("カバーアップ");
        }
        else
        {
            AddToStartStageTextSend("配電盤アップ");
        }
    }

    /// <summary>
    /// While the cover is closed, a tap uses the key if it is held, hides the cover and sets
    /// "カバー開けた"; without the key nothing happens. Once the cover is open and until "電気流した" is set,
    /// each tap runs the same psi pattern as the newspaper, but here selectpsi 3 is the success
    /// case. Success removes both barriers, switches the board to its after state, turns on the
    /// shine and shows the dark overlay in every room.
    /// </summary>
    public void TapUpCover()    // カバーアップ画面の配電盤
    {
        if (Session.GetBoolean("カバー開けた", false) == false)
        {
            // Whether the item is held is checked through the Session flag named after the item,
            // as in TapUpWallShelfRoom02St25 and TapExitDoor.
            if (Session.GetBoolean("st25_item_key_in", false) == true)
            {
                AudioController.Play("key");
                GetItem.ItemUsed("st25_item_key_in");
                boardcover.SetActive(false);
                Session.SetBoolean("カバー開けた", true);
                AddToStartStageTextSend("カバー鍵開け");
            }
        }
        else
        {
            if (Session.GetBoolean("電気流した", false) == false)
            {
                if (GetPsi.handon == false)
                {
                    if (PlayerPrefs.GetInt("Point", 0) > 0)
                    {
                        GetPsi.PsiUse();

                        if (GetPsi.selectpsi == 3)
                        {
                            // 成功
                            GetUpScreen.IsCloseButton = false;
                            backbarrier.SetActive(false);
                            boardbefore.SetActive(false);
                            boardafter.SetActive(true);
                            barrierobj.SetActive(false);
                            shineobj.SetActive(true);

                            // The rooms stay dark until PsiEnd hides these overlays and turns on
                            // the flashlight views.
                            room01black.SetActive(true);
                            room02black.SetActive(true);
                            room03black.SetActive(true);
                            room04black.SetActive(true);
                            room05black.SetActive(true);
                            room06black.SetActive(true);
                            room07black.SetActive(true);
                            room08black.SetActive(true);

                            Session.SetBoolean("電気流した", true);

                            AddToStartStageTextSend("配電盤電気");
                        }
                        else if (GetPsi.selectpsi != 0)
                        {
                            // 失敗
                            GetUpScreen.IsCloseButton = false;
                            StartCoroutine(PsiMiss02());
                        }

                    }
                    else
                    {
                        if (GetPsi.selectpsi != 0)
                        {
                            AddToStartCommonTextSend("超能力ゲージ0");
                        }
                    }
                    StartCoroutine(Clairvoyance());
                }
            }
        }
    }

    /// <summary>
    /// Failure texts for the board: 1 and 2 each have one, because 3 is the success case.
    /// </summary>
    IEnumerator PsiMiss02()
    {
        yield return new WaitForSeconds(1f);

        if (GetPsi.selectpsi == 1)
        {
            AddToStartStageTextSend("配電盤透視");
        }
        else if (GetPsi.selectpsi == 2)
        {
            AddToStartStageTextSend("配電盤念動力");
        }
    }

    // 通気口タップ
    public void TapDrawerRoom06St25()
    {
        // Before power has been sent, the plain VentRoom06 screen opens with no text; afterwards
        // the stage-25 vent screen opens with its text.
        if (Session.GetBoolean("電気流した", false) == false)
        {
            GetUpScreen.OnUpScreen("VentRoom06");
        }
        else
        {
            GetUpScreen.OnUpScreen("VentRoom06St25");
            AddToStartStageTextSend("通気口アップ");
        }
    }

    /// <summary>
    /// This method and TapUpDrawerOpenRoom06St25 swap between the open and closed vent close-ups.
    /// </summary>
    public void TapUpDrawerRoom06St25()    // 通気口閉じ
    {
        GetUpScreen.SelectUpScreenClose("VentOpenRoom06St25");
        GetUpScreen.OnUpScreen("VentOpenRoom06St25");
    }

    public void TapUpDrawerOpenRoom06St25()
    {
        GetUpScreen.SelectUpScreenClose("VentRoom06St25");
        GetUpScreen.OnUpScreen("VentRoom06St25");
    }

    // 通気口アップ画面の通気口と懐中電灯
    public void TapItemLightSt25()
    {
        // Same psi pattern as the newspaper and board, with selectpsi 2 as the success case. No
        // Session flag is set here; on success PsiEnd grants the light after 2.5 s, the same delay
        // as the Clairvoyance call below.
        if (GetPsi.handon == false)
        {
            if (PlayerPrefs.GetInt("Point", 0) > 0)
            {
                GetPsi.PsiUse();

                if (GetPsi.selectpsi == 2)
                {
                    // 成功
                    GetUpScreen.IsCloseButton = false;
                    AddToStartStageTextSend("通気口念動力");
                    StartCoroutine(PsiEnd());
                }
                else if (GetPsi.selectpsi != 0)
                {
                    // 失敗
                    GetUpScreen.IsCloseButton = false;
                    StartCoroutine(PsiMiss03());
                }
            }
            else
            {
                if (GetPsi.selectpsi != 0)
                {
                    AddToStartCommonTextSend("超能力ゲージ0");
                }
            }

            StartCoroutine(Clairvoyance());
        }
    }

    /// <summary>
    /// Failure texts for the vent: 1 and 3 each have one, because 2 is the success case.
    /// </summary>
    IEnumerator PsiMiss03()
    {
        yield return new WaitForSeconds(1f);

        if (GetPsi.selectpsi == 1)
        {
            AddToStartStageTextSend("通気口透視");
        }
        else if (GetPsi.selectpsi == 3)
        {
            AddToStartStageTextSend("通気口電気");
        }
    }

    /// <summary>
    /// Undoes the darkness set in TapUpCover. It gives the light item, hides the vent and shine
    /// objects and every room's dark overlay, and shows every room's flashlight overlay.
    /// </summary>
    IEnumerator PsiEnd()
    {
        yield return new WaitForSeconds(2.5f);

        GetItem.OnItemGet("st25_item_light", "ItemLightSt25");
        GetUpScreen.SelectUpScreenClose("ItemLightSt25");
        GetUpScreen.OnUpScreen("ItemLightSt25");
        itemlight.SetActive(false);   // 通気口閉じ
        lightshineobj.SetActive(false);   // 通気口閉じ
        shineobj.SetActive(false);      // 部屋6光
        shineupobj.SetActive(false);    // 通気口壊す光
        room01black.SetActive(false);
        room02black.SetActive(false);
        room03black.SetActive(false);
        room04black.SetActive(false);
        room05black.SetActive(false);
        room06black.SetActive(false);
        room07black.SetActive(false);
        room08black.SetActive(false);
        room01light.SetActive(true);
        room02light.SetActive(true);
        room03light.SetActive(true);
        room04light.SetActive(true);
        room05light.SetActive(true);
        room06light.SetActive(true);
        room07light.SetActive(true);
        room08light.SetActive(true);
        AddToStartStageTextSend("懐中電灯ゲット");
    }

    // 本棚タップ
    public void TapWallShelfRoom02St25()
    {
        GetUpScreen.OnUpScreen("WallShelfRoom02St25");
    }

    // バリア
    public void TapBarrierSt25()
    {
        AddToStartStageTextSend("バリアーアップ");
    }

    public void TapUpWallShelfRoom02St25()
    {

        if (Session.GetBoolean("st25_item_light", false) == true)
        {
            GetItem.ItemUsed("st25_item_light");
            shelfblack.SetActive(false);
            shelflight.SetActive(true);
        }
    }

    public void TapExitKey()
    {
        GetItem.OnItemGet("st25_item_exit", "ItemExitKeySt25");
        GetUpScreen.SelectUpScreenClose("ItemExitKeySt25");
        GetUpScreen.OnUpScreen("ItemExitKeySt25");
        keyexitobj.SetActive(false);
        AddToStartStageTextSend("出口鍵ゲット");
    }

        /// <summary>
        /// With the exit key, stores "ステージ25_クリア", the same key pattern SceneLabel reads to show
        /// the cleared mark, then fades to the Ending scene.
        /// </summary>
        public void TapExitDoor()
    {

        if (Session.GetBoolean("st25_item_exit", false) == true)
        {
            GetItem.ItemUsed("st25_item_exit");
            PlayerPrefs.SetInt("ステージ25_クリア", 1);
            Singleton<FadeManager>.Instance.LoadLevel("Ending", 1f, 1f);
        }
    }

    public void TapBlackSt25()
    {
        AddToStartStageTextSend("全部屋タップ");
    }

    /// <summary>
    /// This method and TapChageNo show and hide the MovieAdCheck object.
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
    /// Only one scene ID is kept under "回復アイテム", so taking the item in another stage overwrites
    /// this value.
    /// </summary>
    public void TapRecoverItem()
    {
        GetPsi.EnergyDrinkGet();
        canrecover.SetActive(false);
        AddToStartCommonTextSend("回復アイテム");

        //回復アイテムゲットステージのセーブ
        stagenum = SceneMerge.GetActiveSceneID();
        PlayerPrefs.SetInt("回復アイテム", stagenum);
    }

}
