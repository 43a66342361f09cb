/*
 * Runs one escape stage: Init caches the stage and close-up objects, and the public Tap methods,
 * wired to scene objects, move the player through the puzzles. Items form a chain: picking up the
 * key and the case, using the key on the case centre, then opening both side latches yields a
 * bulb; fitting the bulb lets a GetPsi action light the lamp device. The exit is a three-dial code
 * whose counters wrap between 0 and 9, and every dial change calls TenkeyCheck, which starts the
 * clear sequence on 3-8-0. Progress is kept in Session flags, and the recovery item is tracked
 * across runs in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;

public class GameManager10 : BaseGameManager
{

    /// <summary>
    /// Assigned in the Inspector; no code here reads it.
    /// </summary>
    [SerializeField]
    private GameObject tutorial_start; // チュートリアルスタート基準点

    /// <summary>
    /// Scene objects cached once in Init and then only switched on or off or have their colliders
    /// changed; every handler assumes Init has already filled them.
    /// </summary>
    GameObject itemcase;
    GameObject caseobj;
    GameObject itemkey;
    GameObject keyobj;
    GameObject caselockleft;
    GameObject caselockright;
    GameObject caselockopenleft;
    GameObject caselockopenright;
    GameObject lightbulbobj;
    GameObject elekiobj;
    GameObject bluelight;
    GameObject redlight;
    GameObject whitelight;
    GameObject tenkeyleftup;
    GameObject tenkeyleftdown;
    GameObject tenkeycenterup;
    GameObject tenkeycenterdown;
    GameObject tenkeyrightup;
    GameObject tenkeyrightdown;
    GameObject tenkeyLeft01;
    GameObject tenkeyLeft02;
    GameObject tenkeyLeft03;
    GameObject tenkeyLeft04;
    GameObject tenkeyLeft05;
    GameObject tenkeyLeft06;
    GameObject tenkeyLeft07;
    GameObject tenkeyLeft08;
    GameObject tenkeyLeft09;
    GameObject tenkeyLeft00;
    GameObject tenkeyCenter01;
    GameObject tenkeyCenter02;
    GameObject tenkeyCenter03;
    GameObject tenkeyCenter04;
    GameObject tenkeyCenter05;
    GameObject tenkeyCenter06;
    GameObject tenkeyCenter07;
    GameObject tenkeyCenter08;
    GameObject tenkeyCenter09;
    GameObject tenkeyCenter00;
    GameObject tenkeyRight01;
    GameObject tenkeyRight02;
    GameObject tenkeyRight03;
    GameObject tenkeyRight04;
    GameObject tenkeyRight05;
    GameObject tenkeyRight06;
    GameObject tenkeyRight07;
    GameObject tenkeyRight08;
    GameObject tenkeyRight09;
    GameObject tenkeyRight00;
    GameObject moviecheck;
    GameObject canrecover;

    /// <summary>
    /// Latch states for the case close-up. Each tap flips one of them, and the case yields the bulb
    /// only while both are true.
    /// </summary>
    bool lockleftflg = false;
    bool lockrightflg = false;

    /// <summary>
    /// Current digit on each dial, always kept in 0..9 by the wrap in the Up and Down handlers.
    /// </summary>
    int leftCnt = 0;
    int centerCnt = 0;
    int rightCnt = 0;

    /// <summary>
    /// Scene ID saved when the recovery item is taken, so a later Init can compare against it.
    /// </summary>
    int stagenum;

    /// <summary>
    /// The ContextMenu attribute lets this be run from the Inspector; it only forwards to the base
    /// cache.
    /// </summary>
    [ContextMenu("Cache")]
    private void Cache()
    {
        // 継承した初期化メソッド
        base.Cache();
    }
    /// <summary>
    /// Sets the location and starting room, then looks up each object by name. Stage objects come
    /// from StageGroup and close-up objects from UpScreenGroup, so a renamed object in the scene
    /// leaves its field null.
    /// </summary>
    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("最深部");
        GetStageGroup.ActiveStage("Room01");

        itemcase = StageGroup.GetStageObject("ケースSt10");
        caseobj = UpScreenGroup.GetUpObject("CaseObjSt10");
        itemkey = StageGroup.GetStageObject("鍵St10");
        keyobj = UpScreenGroup.GetUpObject("KeyObjSt10");
        caselockleft = UpScreenGroup.GetUpObject("CaseLockLeftCloseSt10");
        caselockright = UpScreenGroup.GetUpObject("CaseLockRightCloseSt10");
        caselockopenleft = UpScreenGroup.GetUpObject("CaseLockLeftOpenSt10");
        caselockopenright = UpScreenGroup.GetUpObject("CaseLockRightOpenSt10");
        lightbulbobj = UpScreenGroup.GetUpObject("LightBulbInObjSt10");
        elekiobj = UpScreenGroup.GetUpObject("ThunderObjSt10");
        bluelight = UpScreenGroup.GetUpObject("LightBlueSt10");
        redlight = UpScreenGroup.GetUpObject("LightRedSt10");
        whitelight = UpScreenGroup.GetUpObject("LightWhiteSt10");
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
        tenkeyLeft06 = UpScreenGroup.GetUpObject("Left06");
        tenkeyLeft07 = UpScreenGroup.GetUpObject("Left07");
        tenkeyLeft08 = UpScreenGroup.GetUpObject("Left08");
        tenkeyLeft09 = UpScreenGroup.GetUpObject("Left09");
        tenkeyLeft00 = UpScreenGroup.GetUpObject("Left00");
        tenkeyCenter01 = UpScreenGroup.GetUpObject("Center01");
        tenkeyCenter02 = UpScreenGroup.GetUpObject("Center02");
        tenkeyCenter03 = UpScreenGroup.GetUpObject("Center03");
        tenkeyCenter04 = UpScreenGroup.GetUpObject("Center04");
        tenkeyCenter05 = UpScreenGroup.GetUpObject("Center05");
        tenkeyCenter06 = UpScreenGroup.GetUpObject("Center06");
        tenkeyCenter07 = UpScreenGroup.GetUpObject("Center07");
        tenkeyCenter08 = UpScreenGroup.GetUpObject("Center08");
        tenkeyCenter09 = UpScreenGroup.GetUpObject("Center09");
        tenkeyCenter00 = UpScreenGroup.GetUpObject("Center00");
        tenkeyRight01 = UpScreenGroup.GetUpObject("Right01");
        tenkeyRight02 = UpScreenGroup.GetUpObject("Right02");
        tenkeyRight03 = UpScreenGroup.GetUpObject("Right03");
        tenkeyRight04 = UpScreenGroup.GetUpObject("Right04");
        tenkeyRight05 = UpScreenGroup.GetUpObject("Right05");
        tenkeyRight06 = UpScreenGroup.GetUpObject("Right06");
        tenkeyRight07 = UpScreenGroup.GetUpObject("Right07");
        tenkeyRight08 = UpScreenGroup.GetUpObject("Right08");
        tenkeyRight09 = UpScreenGroup.GetUpObject("Right09");
        tenkeyRight00 = UpScreenGroup.GetUpObject("Right00");
        moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
        canrecover = StageGroup.GetStageObject("回復St10");
        // The recovery pickup is hidden only when the saved value is exactly 10; with no saved
        // value the default 0 keeps it visible.
        if(PlayerPrefs.GetInt("回復アイテム", 0) == 10)
        {
            canrecover.SetActive(false);
        }
        yield return null;
    }
    // オーバーライドした初回フェードインの演出
    protected override IEnumerator IFade()
    {
        // ツールバーを非表示
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        // ステージ上のオブジェクトのコライダーを操作不可に
        GetStageGroup.IsObjColl = true;

        // 継承した初回フェードインの演出
        yield return StartCoroutine(base.IFade());

        // The AdManager singleton can be absent, so each ad call is guarded; without one the stage
        // still starts.
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.BannerShow("上段バナー");
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.IconHide();
        }

        // Input stays blocked from the start of this method until IEventStart runs after the base
        // fade and the ad calls, so taps cannot land mid-fade.
        yield return StartCoroutine(IEventStart());
    }

    /// <summary>
    /// Undoes the two blocking steps from IFade, restoring the bottom toolbar and making stage
    /// colliders tappable again.
    /// </summary>
    private IEnumerator IEventStart()
    {
        // ツールバーを有効
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);

        // ステージ上のオブジェクトのコライダーを操作可に
        GetStageGroup.IsObjColl = false;

        yield return null;
    }

    /// <summary>
    /// Waits for the clear text to finish sending before hiding both close buttons, so the player
    /// cannot close the window before EventStart begins the clear sequence.
    /// </summary>
    private IEnumerator IStageClear()//クリア演出
    {
        yield return StartCoroutine(GetStageTextSend("ステージクリア", 0.02f, true));
        GetTextWindow.IsCloseButtonActive = false;
        GetUpScreen.IsCloseButton = false;
        GetStageClear.EventStart();
    }

    // 返却文セット
    protected override void SetText()
    {
    }

    public override void OnStageMoveed()
    {
        base.OnStageMoveed();
    }

    /// <summary>
    /// The base class opens the item's close-up first; the three independent checks then add a line
    /// of text only for this stage's items, and any other item gets none.
    /// </summary>
    public override void ItemUpScreen(ItemBox itembox)
    {
        base.ItemUpScreen(itembox);

        if (itembox.ItemName == "st10_item_case")//ケースアップ
        {
            AddToStartStageTextSend("アタッシュケースアップ");
        }
        if (itembox.ItemName == "st10_item_key")//鍵アップ
        {
            AddToStartStageTextSend("鍵アップ");
        }
        if (itembox.ItemName == "st10_item_light_bulb")//豆電球アップ
        {
            AddToStartStageTextSend("豆電球アップ");
        }

    }

    public void TapRoom02BenchSt10()//ベンチタップ
    {
        GetUpScreen.OnUpScreen("Room02BenchSt10");
    }

    /// <summary>
    /// Adds the key to the inventory, swaps to its close-up, and hides both the stage copy and the
    /// close-up copy so it cannot be taken twice.
    /// </summary>
    public void TapItemKeySt10()//鍵タップ
    {
        GetItem.OnItemGet("st10_item_key", "ItemKeySt10");
        GetUpScreen.SelectUpScreenClose("ItemKeySt10");
        GetUpScreen.OnUpScreen("ItemKeySt10");
        itemkey.SetActive(false);
        keyobj.SetActive(false);
        AddToStartStageTextSend("鍵ゲット");
    }

    public void TapRoom03DeskSt10()//机タップ
    {
        GetUpScreen.OnUpScreen("DeskRoom03St10");
    }

    /// <summary>
    /// Same pickup order as the key: inventory first, then the close-up, then both the stage and
    /// close-up copies are hidden.
    /// </summary>
    public void TapItemCaseSt10()//ケースタップ
    {
        GetItem.OnItemGet("st10_item_case", "ItemCaseSt10");
        GetUpScreen.SelectUpScreenClose("ItemCaseSt10");
        GetUpScreen.OnUpScreen("ItemCaseSt10");
        itemcase.SetActive(false);
        caseobj.SetActive(false);
        AddToStartStageTextSend("アタッシュケースゲット");
    }

    /// <summary>
    /// Opens the case's lock close-up, where the latch and centre handlers below take over.
    /// </summary>
    public void TapUpCaseSt10()//ケースアップ
    {
        GetUpScreen.SelectUpScreenClose("ItemCaseUpSt10");
        GetUpScreen.OnUpScreen("ItemCaseUpSt10");
        AddToStartStageTextSend("ケース鍵部分");
    }

    /// <summary>
    /// Toggles the left latch: closed shows the open sprite and sets the flag, and a second tap
    /// reverses both. Taps are not limited, so the latch can be flipped back and forth freely.
    /// </summary>
    public void TapCaseLockLeftSt10()//ケース左
    {
        if (!lockleftflg)
        {
            caselockleft.SetActive(false);
            caselockopenleft.SetActive(true);
            lockleftflg = true;
        }
        else
        {
            caselockleft.SetActive(true);
            caselockopenleft.SetActive(false);
            lockleftflg = false;
        }
    }

    /// <summary>
    /// Mirror of the left latch for the right side, with its own flag.
    /// </summary>
    public void TapCaseLockRightSt10()//ケース右
    {
        if (!lockrightflg)
        {
            caselockright.SetActive(false);
            caselockopenright.SetActive(true);
            lockrightflg = true;
        }
        else
        {
            caselockright.SetActive(true);
            caselockopenright.SetActive(false);
            lockrightflg = false;
        }
    }

    public void TapCaseLockCenter()//ケース中央
    {
        // Holding the key takes priority: the key is consumed and the unlocked flag is set, and
        // this happens regardless of the latches. Because the key is then gone, later taps fall
        // through to the next check.
        if (Session.GetBoolean("st10_item_key", false))
        {
            AudioController.Play("key");
            GetItem.ItemUsed(new string[1] { "st10_item_key" });
            AddToStartStageTextSend("ケース解錠");
            Session.SetBoolean("鍵開けた", true);
        }
        else if (lockleftflg && lockrightflg && Session.GetBoolean("鍵開けた", false))
        {
            // Reached only without the key, with both latches open and the unlocked flag set. The
            // case is consumed and the bulb is granted; for example, tapping the centre with the
            // key and then opening both latches gives the bulb on the next centre tap.
            AudioController.Play("key");
            GetItem.ItemUsed(new string[1] { "st10_item_case" });
            GetItem.OnItemGet("st10_item_light_bulb", "ItemLightBulbSt10");
            GetUpScreen.SelectUpScreenClose("ItemLightBulbSt10");
            GetUpScreen.OnUpScreen("ItemLightBulbSt10");
            AddToStartStageTextSend("豆電球ゲット");
        }
        else
        {
            // Any other state, such as one latch still closed, just repeats the lock description.
            AddToStartStageTextSend("ケース鍵部分");
        }
    }

    public void TapWallShelfSt10()//壁棚タップ
    {
        GetUpScreen.OnUpScreen("WallShelfRoom02St10");
    }

    public void TapLightSt10()//電球装置タップ
    {
        GetUpScreen.SelectUpScreenClose("LightSt10");
        GetUpScreen.OnUpScreen("LightSt10");
        AddToStartStageTextSend("電球装置");

    }

    /// <summary>
    /// Only acts when the bulb is in the inventory; the bulb is consumed, shown in the device, and
    /// the fitted flag is set for TapUpLightSt10.
    /// </summary>
    public void TapUpLightCenterSt10()//電球装置中央
    {
        if(Session.GetBoolean("st10_item_light_bulb", false))
        {
            GetItem.ItemUsed(new string[1] { "st10_item_light_bulb" });
            lightbulbobj.SetActive(true);
            AddToStartStageTextSend("豆電球使用");
            Session.SetBoolean("ライトはめた", true);
        }
    }

    /// <summary>
    /// Lights the device through the GetPsi action chosen with selectpsi.
    /// </summary>
    public void TapUpLightSt10()//電球装置通常
    {
        // Runs only with the bulb fitted, the lamp not yet lit and handon false. Once the lit flag
        // is set, every later tap does nothing.
        if (Session.GetBoolean("ライトはめた", false) && !Session.GetBoolean("電気つけた", false) && !GetPsi.handon)
        {
            // 残り回数があるか
            if (PlayerPrefs.GetInt("Point", 0) > 0)
            {
                // PsiUse is called before the branch on selectpsi, so any chosen action with
                // points left goes through it, whether or not it lights the lamp.
                GetPsi.PsiUse();

                // Value 3 lights the lamp by switching on all three light objects and the effect
                // object, and records the lit flag. The close button is hidden until Clairvoyance
                // restores it.
                if (GetPsi.selectpsi == 3)
                {
                    GetUpScreen.IsCloseButton = false;
                    bluelight.SetActive(true);
                    redlight.SetActive(true);
                    whitelight.SetActive(true);
                    elekiobj.SetActive(true);
                    AddToStartStageTextSend("電球装置電気");
                    Session.SetBoolean("電気つけた", true);
                }
                else if(GetPsi.selectpsi != 0)
                {
                    // Values other than 0 and 3 hide the close button and show a reply after a
                    // delay. PsiMiss adds text only for 1 and 2, so any other value shows nothing.
                    GetUpScreen.IsCloseButton = false;
                    StartCoroutine(PsiMiss());
                }
            }
            else if(GetPsi.selectpsi != 0)
            {
                // With no points left, a message is shown only if an action is selected. The
                // PlayerPrefs check treats a missing value as 0, so it counts as no points.
                AddToStartCommonTextSend("超能力ゲージ0");
            }
            // Started on every pass through the outer check, including when nothing was shown, so
            // the close button is always turned back on 2.5 seconds later.
            StartCoroutine(Clairvoyance());
        }
    }

    /// <summary>
    /// Restores the close button hidden by TapUpLightSt10. Its 2.5 second delay is longer than
    /// PsiMiss's 1 second, so the miss text appears while the button is still hidden.
    /// </summary>
    private IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true;
    }

    /// <summary>
    /// Reads selectpsi after the wait, not at tap time, so a selection changed within that second
    /// picks the text, or none.
    /// </summary>
    private IEnumerator PsiMiss()
    {
        yield return new WaitForSeconds(1.0f);
        if(GetPsi.selectpsi == 1)
        {
            AddToStartStageTextSend("電球装置透視");
        }
        else if(GetPsi.selectpsi == 2)
        {
            AddToStartStageTextSend("電球装置念動力");
        }
    }

    /// <summary>
    /// Opens the three-dial input close-up for the exit.
    /// </summary>
    public void TapRoom05DoorSt10()//出入口タップ
    {
        GetUpScreen.SelectUpScreenClose("TenkeySt10");
        GetUpScreen.OnUpScreen("TenkeySt10");
        AddToStartCommonTextSend("入力装置");
    }

    /// <summary>
    /// Steps the left dial up with wraparound: 9 becomes 0.
    /// </summary>
    public void TapTenkeyLeftUp()
    {
        AudioController.Play("btn");
        leftCnt++;
        if(leftCnt > 9)
        {
            leftCnt = 0;
        }
        LeftChange();
    }

    /// <summary>
    /// Steps the left dial down with wraparound: 0 becomes 9.
    /// </summary>
    public void TapTenkeyLeftDown()
    {
        AudioController.Play("btn");
        leftCnt--;
        if(leftCnt < 0)
        {
            leftCnt = 9;
        }
        LeftChange();
    }

    /// <summary>
    /// Hides all ten left digit objects and then shows one, so exactly one is visible after each
    /// call.
    /// </summary>
    public void LeftChange()
    {
        tenkeyLeft01.SetActive(false);
        tenkeyLeft02.SetActive(false);
        tenkeyLeft03.SetActive(false);
        tenkeyLeft04.SetActive(false);
        tenkeyLeft05.SetActive(false);
        tenkeyLeft06.SetActive(false);
        tenkeyLeft07.SetActive(false);
        tenkeyLeft08.SetActive(false);
        tenkeyLeft09.SetActive(false);
        tenkeyLeft00.SetActive(false);

        // The count maps to the object one place later by name: 0 shows Left01, 8 shows Left09,
        // and 9 shows Left00.
        switch(leftCnt)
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
            case 5:
                tenkeyLeft06.SetActive(true);
                break;
            case 6:
                tenkeyLeft07.SetActive(true);
                break;
            case 7:
                tenkeyLeft08.SetActive(true);
                break;
            case 8:
                tenkeyLeft09.SetActive(true);
                break;
            case 9:
                tenkeyLeft00.SetActive(true);
                break;
        }
        // Each dial change checks the whole code, so the stage clears as soon as the last dial
        // reaches its digit, in any order.
        TenkeyCheck();
    }

    /// <summary>
    /// Centre dial counterpart of the left Up handler, with the same 9 to 0 wrap.
    /// </summary>
    public void TapTenkeyCenterUp()
    {
        AudioController.Play("btn");
        centerCnt++;
        if(centerCnt > 9)
        {
            centerCnt = 0;
        }
        CenterChange();
    } 

    public void TapTenkeyCenterDown()
    {
        AudioController.Play("btn");
        centerCnt--;
        if(centerCnt < 0)
        {
            centerCnt = 9;
        }
        CenterChange();
    }

    /// <summary>
    /// Same hide-all-then-show-one update as LeftChange, using the centre objects and centerCnt
    /// with the same shifted mapping.
    /// </summary>
    public void CenterChange()
    {
        tenkeyCenter01.SetActive(false);
        tenkeyCenter02.SetActive(false);
        tenkeyCenter03.SetActive(false);
        tenkeyCenter04.SetActive(false);
        tenkeyCenter05.SetActive(false);
        tenkeyCenter06.SetActive(false);
        tenkeyCenter07.SetActive(false);
        tenkeyCenter08.SetActive(false);
        tenkeyCenter09.SetActive(false);
        tenkeyCenter00.SetActive(false);

        switch(centerCnt)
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
            case 5:
                tenkeyCenter06.SetActive(true);
                break;
            case 6:
                tenkeyCenter07.SetActive(true);
                break;
            case 7:
                tenkeyCenter08.SetActive(true);
                break;
            case 8:
                tenkeyCenter09.SetActive(true);
                break;
            case 9:
                tenkeyCenter00.SetActive(true);
                break;
        }
        TenkeyCheck();
    }

    /// <summary>
    /// Right dial counterpart with the same wraparound rules.
    /// </summary>
    public void TapTenkeyRightUp()
    {
        AudioController.Play("btn");
        rightCnt++;
        if(rightCnt > 9)
        {
            rightCnt = 0;
        }
        RightChange();
    }

    public void TapTenkeyRightDown()
    {
        AudioController.Play("btn");
        rightCnt--;
        if(rightCnt < 0)
        {
            rightCnt = 9;
        }
        RightChange();
    }

    /// <summary>
    /// Same update for the right dial; for example rightCnt 0 shows Right01.
    /// </summary>
    public void RightChange()
    {
        tenkeyRight01.SetActive(false);
        tenkeyRight02.SetActive(false);
        tenkeyRight03.SetActive(false);
        tenkeyRight04.SetActive(false);
        tenkeyRight05.SetActive(false);
        tenkeyRight06.SetActive(false);
        tenkeyRight07.SetActive(false);
        tenkeyRight08.SetActive(false);
        tenkeyRight09.SetActive(false);
        tenkeyRight00.SetActive(false);

        switch(rightCnt)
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
            case 5:
                tenkeyRight06.SetActive(true);
                break;
            case 6:
                tenkeyRight07.SetActive(true);
                break;
            case 7:
                tenkeyRight08.SetActive(true);
                break;
            case 8:
                tenkeyRight09.SetActive(true);
                break;
            case 9:
                tenkeyRight00.SetActive(true);
                break;
        }
        TenkeyCheck();
    }

    /// <summary>
    /// Only the three counters are compared, so no lamp or item flags are needed here. A match at
    /// 3-8-0 shows Left04, Center09 and Right01.
    /// </summary>
    public void TenkeyCheck()
    {
        if(leftCnt == 3 && centerCnt == 8 && rightCnt == 0)
        {
            AudioController.Play("open");
            // All six dial buttons lose their colliders, so no further tap can change a counter or
            // reach this check again, which keeps IStageClear from starting twice.
            tenkeyleftup.GetComponent<Collider2D>().enabled = false;
            tenkeyleftdown.GetComponent<Collider2D>().enabled = false;
            tenkeycenterup.GetComponent<Collider2D>().enabled = false;
            tenkeycenterdown.GetComponent<Collider2D>().enabled = false;            
            tenkeyrightup.GetComponent<Collider2D>().enabled = false;
            tenkeyrightdown.GetComponent<Collider2D>().enabled = false;
            StartCoroutine(IStageClear());
        }
    }

    /// <summary>
    /// Only shows the prompt object; the No button below hides it again.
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
    /// Grants the item, hides the pickup, and saves the current scene ID under the same key Init
    /// reads. Init hides the pickup only when that saved ID is 10.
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
