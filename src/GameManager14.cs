/*
 * Runs one stage of a room-to-room puzzle. Init looks up scene objects by name, and IFade blocks
 * input during the fade. After the fade it shows the banner ads, then IEventStart unlocks input
 * and opens the "BallObjsSt16" panel. Public Tap handlers, wired to scene objects, pick up items,
 * open close-up screens and queue text by key. Progress is shared through Session boolean flags
 * and the itemusecnt counter: the three-digit dial must read 1-6-8 before the drawer with the lamp
 * opens, and the lamp, egg and lit match must all be used on the desk before the egg opens to show
 * the card. Tapping the clear item queues the stage-clear text, locks the UI and starts the clear
 * panel.
 */
using System.Collections;
using UnityEngine;

//最深部

public class GameManager14 : BaseGameManager
{
    [SerializeField]
    private GameObject tutorial_start;

    private GameObject itemegg;			//出現する卵
    private GameObject egguseobj;		//使うとでてくる
    private GameObject eggtop;			//卵上
    private GameObject eggbottom;		//卵下
    private GameObject egg80;			//80度のタマゴ
    private GameObject itemmatch;		//マッチ
    private GameObject matchobj;		//引き出しマッチ
    private GameObject itemlamp;		//アルコールランプ
    private GameObject lampuseobj;		//アルコールランプ　使ったとき
    /// <summary>
    /// Card that appears when the egg opens. Init turns its collider off, and CardColOn turns it
    /// back on 0.3 s after the egg tween starts, so it cannot be tapped while hidden or while the
    /// halves are still moving.
    /// </summary>
    private GameObject itemcard;
    private GameObject screenpanel;			//隠れている写真
    private GameObject screenpanelobj;		//透視前
    private GameObject lampfire;		//使ったときの炎演出
    /// <summary>
    /// Up/down buttons of the three dials. TenkeyCheck disables all six colliders once the code
    /// matches, so a solved dial can no longer be changed.
    /// </summary>
    private GameObject tenkey01up;
    private GameObject tenkey01down;
    private GameObject tenkey02up;
    private GameObject tenkey02down;
    private GameObject tenkey03up;
    private GameObject tenkey03down;
    /// <summary>
    /// Digit objects for dial 1, one per value. Tenkey01Change leaves only the one matching
    /// tenkey01Cnt active, and the dial 2 and dial 3 sets work the same way.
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
    /// Confirmation panel shown by TapEnergyChageButton and hidden by TapChageNo.
    /// </summary>
    private GameObject moviecheck;
    /// <summary>
    /// Recovery pickup in this stage. Init hides it when PlayerPrefs records that it was already
    /// taken here, and TapRecoverItem hides it after pickup.
    /// </summary>
    private GameObject canrecover;
    /// <summary>
    /// Current dial values, kept in 0–9 by the up/down handlers, which wrap around. They start at 0
    /// as field defaults.
    /// </summary>
    private int tenkey01Cnt;
    private int tenkey02Cnt;
    private int tenkey03Cnt;
    /// <summary>
    /// Counts successful desk uses of the lamp, egg and match. Whichever use brings it to 3 starts
    /// EggFire.
    /// </summary>
    private int itemusecnt;
    /// <summary>
    /// Scene ID that TapRecoverItem writes to PlayerPrefs.
    /// </summary>
    private int stagenum;

    /// <summary>
    /// ContextMenu lets Cache be run from the component's inspector menu in the editor. It only
    /// forwards to the base class.
    /// </summary>
    [ContextMenu("Cache")]
    void Cache()
    {
        base.Cache();
    }

    /// <summary>
    /// Fills every cached field by name lookup. Handlers that touch these fields rely on these
    /// lookups having run, and a name missing from the scene leaves its field null.
    /// </summary>
    protected override IEnumerator Init()
    {
        // Sets the location label and activates "Room01" as the starting room.
        GetStageGroup.SetLocation("最深部");
        GetStageGroup.ActiveStage("Room01");
        itemegg = UpScreenGroup.GetUpObject("EggObjSt14");
        egguseobj = UpScreenGroup.GetUpObject("EggUseObjSt14");
        eggtop = UpScreenGroup.GetUpObject("EggHeadSt14");
        eggbottom = UpScreenGroup.GetUpObject("EggBottomSt14");
        egg80 = UpScreenGroup.GetUpObject("Egg80St14");
        itemmatch = StageGroup.GetStageObject("マッチSt14");
        matchobj = UpScreenGroup.GetUpObject("MatchObjSt14");
        itemlamp = UpScreenGroup.GetUpObject("LampItemObjSt14");
        lampuseobj = UpScreenGroup.GetUpObject("LampObjSt14");
        itemcard = UpScreenGroup.GetUpObject("CardObjSt14");
        screenpanel = StageGroup.GetStageObject("スクリーンSt12");
        screenpanelobj = UpScreenGroup.GetUpObject("ScreenChikaSt14");
        lampfire = UpScreenGroup.GetUpObject("FireObjSt14");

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
        tenkey03_04= UpScreenGroup.GetUpObject("Tenkey03_04");
        tenkey03_05 = UpScreenGroup.GetUpObject("Tenkey03_05");
        tenkey03_06 = UpScreenGroup.GetUpObject("Tenkey03_06");
        tenkey03_07 = UpScreenGroup.GetUpObject("Tenkey03_07");
        tenkey03_08 = UpScreenGroup.GetUpObject("Tenkey03_08");
        tenkey03_09 = UpScreenGroup.GetUpObject("Tenkey03_09");
        tenkey03_00 = UpScreenGroup.GetUpObject("Tenkey03_00");
        moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
        canrecover = StageGroup.GetStageObject("回復St14");

        // The card starts untappable, even though it sits inside the egg close-up, until CardColOn
        // enables it.
        itemcard.GetComponent<Collider2D>().enabled = false;

        //回復アイテム取得はなしの状態
        if (PlayerPrefs.GetInt("回復アイテム", 0) == 14)
        {
            canrecover.SetActive(false);

        }

        // Init finishes after one frame.
        yield return null;
    }

    /// <summary>
    /// Bottom toolbar and stage clicks are blocked before the base fade and are only restored in
    /// IEventStart, so nothing can be tapped mid-fade.
    /// </summary>
    protected override IEnumerator IFade()
    {
        // 下部分ツールバーを表示不可
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        // StageのObjがクリック出来ないように
        GetStageGroup.IsObjColl = true;

        // Fadeの待機
        yield return StartCoroutine(base.IFade());

        // 上下段バナー広告表示
        if (AdManager.Instance != null)
        {
            AdManager.Instance.BannerShow("上段バナー");
            AdManager.Instance.BannerShow("下段バナー");
        }

        // アイコン広告を全て非表示にします。
        if (AdManager.Instance != null)
        {
            // Icon ads are hidden only when an AdManager instance exists. Without one, the stage
            // runs with no ads.
            AdManager.Instance.IconHide();
        }

        // ゲームスタート演出
        yield return StartCoroutine(IEventStart());
    }

    // ゲームスタート演出
    private IEnumerator IEventStart()
    {
        // 下部分ツールバーを表示
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);

        // StageのObjがクリック出来るように
        GetStageGroup.IsObjColl = false;

        // st16を呼んで正解しないと選択できないようにします
        GetUpScreen.OnUpScreen("BallObjsSt16");

        yield return null;
    }

    // ステージクリア文
    private IEnumerator IStageClear()
    {
        // Waits for the clear text to finish before the UI is locked.
        yield return StartCoroutine(GetStageTextSend("ステージクリア"));

        //最後にクリック不可に
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        // Turns off the close buttons of the text window and the up-screen before the clear panel
        // starts, so neither can be dismissed first.
        GetTextWindow.IsCloseButtonActive = false;

        GetUpScreen.IsCloseButton = false;

        //ステージクリアパネル出現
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
    /// Runs the base behaviour first, then queues a description for the egg, the lamp or the match.
    /// The match is identified by the "st9_item_match" name, which the match pickup also uses.
    /// Other items get only the base behaviour.
    /// </summary>
    public override void ItemUpScreen(ItemBox itembox)
    {
        base.ItemUpScreen(itembox);
        if (itembox.ItemName == "st14_item_egg")
        {
            AddToStartStageTextSend("卵アップ", 0);
        }
        if (itembox.ItemName == "st14_item_lamp")
        {
            AddToStartStageTextSend("アルコールランプアップ", 0);
        }
        if (itembox.ItemName == "st9_item_match")
        {
            AddToStartStageTextSend("マッチアップ", 0);
        }
    }

    //
    //部屋
    //

    public void TapBoxRoom05St14()
    {
        GetUpScreen.OnUpScreen("Room05BoxSt14");

    }

    /// <summary>
    /// Adds the egg, closes and then reopens the "ItemEggSt14" up-screen, and hides the scene egg
    /// so it cannot be picked up twice.
    /// </summary>
    public void TapItemEggSt14()
    {
        GetItem.OnItemGet("st14_item_egg", "ItemEggSt14");
        GetUpScreen.SelectUpScreenClose("ItemEggSt14");
        GetUpScreen.OnUpScreen("ItemEggSt14");
        itemegg.SetActive(false);
        AddToStartStageTextSend("卵ゲット", 0);
    }

    public void TapShelfRoom05St14()
    {
        GetUpScreen.OnUpScreen("ShelfRoom05St14");
    }

    /// <summary>
    /// The match is hidden in two places, the stage object and the drawer close-up object, so
    /// neither copy stays tappable after pickup.
    /// </summary>
    public void TapMatchObjSt14()
    {
        GetItem.OnItemGet("st9_item_match", "ItemMatchSt09");
        GetUpScreen.SelectUpScreenClose("ItemMatchSt09");
        GetUpScreen.OnUpScreen("ItemMatchSt09");
        itemmatch.SetActive(false);
        matchobj.SetActive(false);
        AddToStartStageTextSend("マッチゲット", 0);
    }

    /// <summary>
    /// The screen description depends on whether the hidden photo was already revealed, which sets
    /// "電気使った".
    /// </summary>
    public void TapScreenRoom04St14()
    {
        GetUpScreen.OnUpScreen("ScreenRoom04St14");

        //切り替え
        if (Session.GetBoolean("電気使った", false))
        {
            AddToStartStageTextSend("スクリーン電気", 0);
        }
        else
        {
            AddToStartStageTextSend("スクリーン", 0);
        }
    }

    /// <summary>
    /// Does nothing after the photo is revealed or while GetPsi.handon is true. With points left,
    /// PsiUse runs. Selection 3 reveals the photo and sets the flag for good. Any other nonzero
    /// selection locks the close button and shows a miss text after 1 s. With no points and a
    /// selection made, the gauge-empty text is queued. Every path past the guard starts
    /// Clairvoyance, which re-enables closing after 2.5 s. Example: selection 2 gives the close
    /// button off, "スクリーン念動力" at 1 s, and closing possible again at 2.5 s.
    /// </summary>
    public void TapUpScreenRoom04St14()
    {
        //一回でも使ったらおしまい
        if (!Session.GetBoolean("電気使った", false) && !GetPsi.handon)
        {
            if (PlayerPrefs.GetInt("Point", 0) > 0)
            {
                GetPsi.PsiUse();

                //透視の時＆初めてのみ
                if (GetPsi.selectpsi == 3)
                {
                    //押せなくして
                    GetUpScreen.IsCloseButton = false;
                    //写真表示
                    screenpanel.SetActive(true);
                    //透視前消す
                    screenpanelobj.SetActive(false);
                    //電気を使った事でカメラ切り替え
                    Session.SetBoolean("電気使った", true);

                    AddToStartStageTextSend("スクリーン電気", 0);
                }
                else if (GetPsi.selectpsi != 0)
                {
                    //押せなくして
                    GetUpScreen.IsCloseButton = false;

                    StartCoroutine(PsiMiss());
                }
            }
            else if (GetPsi.selectpsi != 0)
            {
                AddToStartCommonTextSend("超能力ゲージ0", 0);
            }

            StartCoroutine(Clairvoyance());
        }
    }

    /// <summary>
    /// Delay that matches the psi effect before the close-up can be dismissed again.
    /// </summary>
    IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);

        //押せる状態に戻して
        GetUpScreen.IsCloseButton = true;
    }

    /// <summary>
    /// selectpsi is read after the 1 s wait, so the message follows the selection at that moment.
    /// Values other than 1 or 2 show no text.
    /// </summary>
    IEnumerator PsiMiss()
    {
        yield return new WaitForSeconds(1f);

        if (GetPsi.selectpsi == 1)
        {
            //透視
            AddToStartStageTextSend("スクリーン透視", 0);
        }
        else if (GetPsi.selectpsi == 2)
        {
            //念動力
            AddToStartStageTextSend("スクリーン念動力", 0);
        }

    }

    //
    //実装前室
    //

    public void TapShelfRoom03St14()
    {
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St14");

    }

    /// <summary>
    /// Plays the drawer sound and closes and reopens the closed-drawer close-up.
    /// </summary>
    public void TapUpShelfOpenRoom03St14()
    {
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerCloseRoom03St14");
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St14");
    }

    /// <summary>
    /// A drawer that is already unlocked opens directly. Otherwise the dial close-up opens with a
    /// hint, so the code must be entered first.
    /// </summary>
    public void TapUpShelfRoom03St14()
    {
        if (Session.GetBoolean("テンキーOK", false))
        {
            AudioController.Play("drawer");
            GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St14");
            GetUpScreen.OnUpScreen("DrawerOpenRoom03St14");
        }
        else
        {
            GetUpScreen.SelectUpScreenClose("TenkeySt14");
            GetUpScreen.OnUpScreen("TenkeySt14");

            AddToStartCommonTextSend("入力装置", 0);
        }
    }


    //テンキー処理
    public void TapTenkey01Up()
    {
        AudioController.Play("btn");
        tenkey01Cnt++;
        if(tenkey01Cnt > 9)
        {
            tenkey01Cnt = 0;
        }
        Tenkey01Change();
    }
    /// <summary>
    /// Lowers dial 1, wrapping 0 to 9: with a count of 0, one press gives -1, which becomes 9.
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
    /// Hides all ten digits before showing the one for the current value, so exactly one is
    /// visible. It calls TenkeyCheck after every change, so the code is tested on each press of any
    /// dial.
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
            // Not reached while the counts stay in 0–9 through the tap handlers.
            default:
                break;
        }
        TenkeyCheck();
    }

    /// <summary>
    /// Dial 2 wraps the same way as dial 1.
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
    /// Dial 3 wraps the same way as dial 1.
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
    /// The code is 1-6-8, read left to right. It can be completed by the last press on any dial. On
    /// a match, the button colliders are disabled, so this block runs once through taps.
    /// </summary>
    public void TenkeyCheck()
    {
        if (tenkey01Cnt==1 && tenkey02Cnt==6 && tenkey03Cnt==8)
        {
            AudioController.Play("open");
            tenkey01up.GetComponent<Collider2D>().enabled = false;
            tenkey01down.GetComponent<Collider2D>().enabled = false;
            tenkey02up.GetComponent<Collider2D>().enabled = false;
            tenkey02down.GetComponent<Collider2D>().enabled = false;
            tenkey03up.GetComponent<Collider2D>().enabled = false;
            tenkey03down.GetComponent<Collider2D>().enabled = false;

            // The flag is set at once, while the drawer only opens after TenkeyOk's 1 s wait.
            StartCoroutine(TenkeyOk());
            Session.SetBoolean("テンキーOK", true);

            AddToStartCommonTextSend("入力正解", 0);
        }
    }

    /// <summary>
    /// Waits 1 s, then plays the drawer sound and swaps to the open-drawer close-up.
    /// </summary>
    private IEnumerator TenkeyOk()
    {
        yield return new WaitForSeconds(1f);
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St14");
        GetUpScreen.OnUpScreen("DrawerOpenRoom03St14");
    }

    /// <summary>
    /// Adds the lamp and hides its close-up object so it cannot be picked up twice.
    /// </summary>
    public void TapItemLampSt14()
    {
        GetItem.OnItemGet("st14_item_lamp", "ItemLampSt14");
        GetUpScreen.SelectUpScreenClose("ItemLampSt14");
        GetUpScreen.OnUpScreen("ItemLampSt14");
        itemlamp.SetActive(false);
        AddToStartStageTextSend("アルコールランプゲット", 0);
    }

    public void TapDeskRoom03St14()
    {
        GetUpScreen.OnUpScreen("DeskRoom03St14");
        AddToStartStageTextSend("装置", 0);

    }
    
    /// <summary>
    /// Acts on one item per tap, checking Session flags keyed by item name in a fixed order: lamp,
    /// then egg, then match (only after the lamp is placed), then opening once heating is done.
    /// Example: lamp (count 1), match (count 2, flame shown), egg (count 3) starts EggFire. The
    /// match branch waits for "ランプ設置", so the match cannot be used before the lamp.
    /// </summary>
    public void TapUpDeskSt14()
    {
        //ランプ使う
        if (Session.GetBoolean("st14_item_lamp", false))
        {
            GetItem.ItemUsed(new[] { "st14_item_lamp" });
            itemusecnt++;
            lampuseobj.SetActive(true);
            Session.SetBoolean("ランプ設置", true);
            AddToStartStageTextSend("ランプ使用", 0);
        }
        //タマゴ使う
        else if (Session.GetBoolean("st14_item_egg", false) )
        {
            GetItem.ItemUsed(new[] { "st14_item_egg" });
            itemusecnt++;
            egguseobj.SetActive(true);

            // The egg and the match can each be the third use, so both branches test for 3 and
            // lock closing during the heating.
            if (itemusecnt == 3)
            {
                GetUpScreen.IsCloseButton = false;
                StartCoroutine(EggFire());
            }

            AddToStartStageTextSend("卵使用", 0);
        }
        //ランプとマッチ使う
        else if (Session.GetBoolean("st9_item_match", false) && Session.GetBoolean("ランプ設置", false))
        {
            AudioController.Play("match");
            GetItem.ItemUsed(new[] { "st9_item_match" });
            itemusecnt++;
            lampfire.SetActive(true);

            if(itemusecnt == 3)
            {
                GetUpScreen.IsCloseButton = false;
                StartCoroutine(EggFire());
            }

            AddToStartStageTextSend("マッチ使用", 0);
        }
        //開く
        else if (Session.GetBoolean("加熱OK", false) )
        {
            GetUpScreen.SelectUpScreenClose("ItemEggSt14");
            GetUpScreen.OnUpScreen("ItemEggSt14");
            StartCoroutine(EggTween());
        }

    }
    /// <summary>
    /// After 2 s, hides the flame, re-enables closing and sets the flag that makes the next desk
    /// tap open the egg.
    /// </summary>
    private IEnumerator EggFire()
    {
        yield return new WaitForSeconds(2.0f);
        lampfire.SetActive(false);
        GetUpScreen.IsCloseButton = true;
        Session.SetBoolean("加熱OK", true);
    }
    /// <summary>
    /// After 0.5 s, slides both egg halves with their tweens, hides the whole-egg object and shows
    /// the card.
    /// </summary>
    private IEnumerator EggTween()
    {
        yield return new WaitForSeconds(0.5f);
        eggtop.GetComponent<TweenPosition>().PlayForward();
        eggbottom.GetComponent<TweenPosition>().PlayForward();
        egg80.SetActive(false);
        itemcard.SetActive(true);
        AddToStartStageTextSend("卵開く", 0);

        //トゥイーンがはじまったら呼ぶ
        StartCoroutine(CardColOn());

    }
    /// <summary>
    /// Re-enables the card collider that Init disabled, 0.3 s after the tween starts.
    /// </summary>
    private IEnumerator CardColOn()
    {
        yield return new WaitForSeconds(0.3f);
        itemcard.GetComponent<Collider2D>().enabled = true;

    }

    /// <summary>
    /// Shows the clear-item close-up, then runs the clear sequence: text, UI lock and clear panel.
    /// </summary>
    public void TapClearItemSt14()
    {
        GetUpScreen.SelectUpScreenClose("ClearItemSt14");
        GetUpScreen.OnUpScreen("ClearItemSt14");
        // ステージクリア文
        StartCoroutine(IStageClear());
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
    /// Grants an energy drink, hides the pickup and records the current scene ID under "回復アイテム".
    /// That key holds a single ID, so a pickup recorded in another stage replaces this one, and
    /// Init here then shows the pickup again.
    /// </summary>
    public void TapRecoverItem()
    {
        GetPsi.EnergyDrinkGet();
        canrecover.SetActive(false);
        AddToStartCommonTextSend("回復アイテム", 0);


        //どこで取ったか保存しておく
        stagenum = SceneMerge.GetActiveSceneID();
        PlayerPrefs.SetInt("回復アイテム", stagenum);


    }
}
