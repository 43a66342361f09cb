/*
 * Runs one puzzle stage. Init looks up the scene objects by name, and IFade keeps the bottom
 * toolbar hidden until the base fade ends. The public Tap methods, called by scene colliders, move
 * the puzzle forward. They share state through Session flags ("透視OK", "カバー開けた", "バルブ使った",
 * "ロックOK"), which earlier taps set and later taps read to pick screens and texts. Several steps
 * turn off colliders or the close button and rely on timed coroutines to turn them back on.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager06 : BaseGameManager
{
    [SerializeField]
    private GameObject tutorial_start;
    private GameObject itemhandle;
    private GameObject handleobj;
    private GameObject clairdoorobj;
    private GameObject railobj;
    private GameObject railobjback;
    private GameObject coverobj;
    private GameObject coverdoor;
    private GameObject pinkwater;
    private GameObject pinkobj;
    private GameObject greenwater;
    private GameObject greenobj;
    private GameObject bluewater;
    private GameObject blueobj;
    private GameObject pinklock;
    private GameObject greenlock;
    private GameObject bluelock;
    private GameObject pinkbtn;
    private GameObject greenbtn;
    private GameObject bluebtn;
    private GameObject clearitem;
    private GameObject moviecheck;
    private GameObject canrecover;
    /// <summary>
    /// Start and end Z angles of the most recent rotation tween for each lock. They are recomputed
    /// on every tap.
    /// </summary>
    private float pinkfrom;
    private float pinkto;
    private float greenfrom;
    private float greento;
    private float bluefrom;
    private float blueto;
    /// <summary>
    /// Number of 45-degree steps each lock has taken, counted modulo 8. These counts are not saved,
    /// so they start at 0 on each load. LockCheck compares them against the target combination.
    /// </summary>
    private int pinkcnt;
    private int greencnt;
    private int bluecnt;
    /// <summary>
    /// Scene ID written to the "回復アイテム" pref when the pickup is taken.
    /// </summary>
    private int stagenum;

    [ContextMenu("Cache")]
    private void Cache()
    {
        base.Cache();
    }

    /// <summary>
    /// Object lookups are by exact name. Up-screen objects come from UpScreenGroup and room objects
    /// from StageGroup, so a renamed object in either group breaks the cached reference.
    /// </summary>
    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("最深部");
        GetStageGroup.ActiveStage("Room01");
        this.itemhandle = UpScreenGroup.GetUpObject("HandleItemObjSt06");
        this.handleobj = UpScreenGroup.GetUpObject("HandleobjSt06");
        this.clairdoorobj = UpScreenGroup.GetUpObject("CoverClairvoyageSt06");
        this.railobj = UpScreenGroup.GetUpObject("RailObjSt06");
        this.railobjback = StageGroup.GetStageObject("レールSt06");
        this.coverobj = UpScreenGroup.GetUpObject("CoverObjSt06");
        this.coverdoor = UpScreenGroup.GetUpObject("CoverDoorSt06");
        this.pinkwater = UpScreenGroup.GetUpObject("PinkWaterSt06");
        this.pinkobj = UpScreenGroup.GetUpObject("PinkLiquidSt06");
        this.greenwater = UpScreenGroup.GetUpObject("GreenWaterSt06");
        this.greenobj = UpScreenGroup.GetUpObject("GreenLiquidSt06");
        this.bluewater = UpScreenGroup.GetUpObject("BlueWaterSt06");
        this.blueobj = UpScreenGroup.GetUpObject("BlueLiquidSt06");
        this.pinklock = UpScreenGroup.GetUpObject("PinkLockSt06");
        this.greenlock = UpScreenGroup.GetUpObject("GreenLockSt06");
        this.bluelock = UpScreenGroup.GetUpObject("BlueLockSt06");
        this.pinkbtn = UpScreenGroup.GetUpObject("PinkLockBaseSt06");
        this.greenbtn = UpScreenGroup.GetUpObject("GreenLockBaseSt06");
        this.bluebtn = UpScreenGroup.GetUpObject("BlueLockBaseSt06");
        this.clearitem = UpScreenGroup.GetUpObject("CardSt06");
        this.moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
        this.canrecover = StageGroup.GetStageObject("回復St06");

        // TapRecoverItem stores the active scene ID under this key. When the stored value is 6,
        // the pickup starts hidden.
        if(PlayerPrefs.GetInt("回復アイテム", 0) == 6)
        {
            this.canrecover.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// The toolbar stays hidden and IsObjColl stays true for the whole base fade. IEventStart
    /// reverses both only after the fade coroutine has finished.
    /// </summary>
    protected override IEnumerator IFade()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = true;
        yield return StartCoroutine(base.IFade());

        // Both ad calls are guarded because the AdManager singleton may be null.
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.BannerShow("上段バナー");
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }

        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.IconHide(new string[0]);
        }

        yield return StartCoroutine(this.IEventStart());
    }

    private IEnumerator IEventStart()
    {
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = false;
        yield return null;
    }

    /// <summary>
    /// Waits for the clear text coroutine to finish. It then disables the toolbar and both close
    /// buttons before the clear event starts, so no further taps can interfere.
    /// </summary>
    private IEnumerator IStageClear()
    {
        yield return StartCoroutine(GetStageTextSend("ステージクリア"));
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetTextWindow.IsCloseButtonActive = false;
        GetUpScreen.IsCloseButton = false;
        GetStageClear.EventStart(null);
        yield break;
    }

    protected override void SetText()
    {
    }

    public override void OnStageMoveed()
    {
        base.OnStageMoveed();
    }

    /// <summary>
    /// The base handling runs first. Only the handle item adds this extra text.
    /// </summary>
    public override void ItemUpScreen(ItemBox itembox)
    {
        base.ItemUpScreen(itembox);
        if (itembox.ItemName == "st6_item_handle")
            AddToStartStageTextSend("バルブアップ");
    }

    public void TapBoxRoom01St06()
    {
        GetUpScreen.OnUpScreen("All_BoxSt06");
        AddToStartCommonTextSend("箱");
    }

    public void TapHandleSt06()
    {
        // Gives the item, then closes and reopens the handle screen. Hiding the scene pickup
        // afterwards stops the item from being collected twice.
        GetItem.OnItemGet("st6_item_handle", "ItemHandleSt06", true);
        GetUpScreen.SelectUpScreenClose("ItemHandleSt06");
        GetUpScreen.OnUpScreen("ItemHandleSt06");
        this.itemhandle.SetActive(false);
        AddToStartStageTextSend("バルブゲット");
    }

    public void TapWallShelfRoom02St06()
    {
        GetUpScreen.OnUpScreen("WallShelfRoom02St06");
        AddToStartStageTextSend("壁棚タップ");
    }

    public void TapUpWallShelfRoom02St06()
    {
        // Before the reveal flag is set, taps try a psi power. After the flag is set, the same tap
        // swaps the rail and cover for the cover door.
        if (!Session.GetBoolean("透視OK", false))
        {
            // While handon is true, the tap is ignored completely and no timers start.
            if (!GetPsi.handon)
            {
                // A stored Point value of 0 or less skips PsiUse and shows only the empty-gauge
                // text, and only when a power is selected.
                if (PlayerPrefs.GetInt("Point", 0) > 0)
                {
                    // The rail collider is disabled before the power fires, so repeated taps
                    // cannot stack effects. ColOn turns it back on after 3 seconds.
                    this.railobj.GetComponent<Collider2D>().enabled = false;
                    GetPsi.PsiUse();
                    // selectpsi 1 performs the reveal. 2 and 3 lead to PsiMiss texts, and 0 shows
                    // nothing.
                    if (GetPsi.selectpsi == 1)
                    {
                        GetUpScreen.IsCloseButton = false;
                        this.clairdoorobj.SetActive(true);
                        Session.SetBoolean("透視OK", true);
                        AddToStartStageTextSend("壁棚透視");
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
                    AddToStartCommonTextSend("超能力ゲージ0");
                }
                // Both timers start on every tap that passes the handon check, even if no power
                // was used. The close button returns after 2.5 s and the collider after 3 s. ColOn
                // also runs when the collider was never disabled.
                StartCoroutine(Clairvoyance());
                StartCoroutine(ColOn());
            }
        }
        else
        {
            this.railobj.SetActive(false);
            this.railobjback.SetActive(false);
            this.clairdoorobj.SetActive(false);
            this.coverdoor.SetActive(true);
        }
    }

    private IEnumerator ColOn()
    {
        yield return new WaitForSeconds(3f);
        this.railobj.GetComponent<Collider2D>().enabled = true;
        yield break;
    }

    private IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true;
        yield break;
    }

    private IEnumerator PsiMiss()
    {
        // The 1-second delay lets the power effect play before the failure text. Any value other
        // than 2 or 3 shows no text.
        yield return new WaitForSeconds(1f);
        if (GetPsi.selectpsi == 2)
        {
            AddToStartStageTextSend("壁棚念動力");
        }
        else if (GetPsi.selectpsi == 3)
        {
            AddToStartStageTextSend("壁棚電気");
        }
        yield break;
    }

    public void TapCoverSt06()
    {
        // The screen is closed and reopened so it refreshes. The text reflects the furthest step
        // reached: the valve flag is checked first, then the cover flag, then the default.
        GetUpScreen.SelectUpScreenClose("CoverOpenSt06");
        GetUpScreen.OnUpScreen("CoverOpenSt06");
        if (Session.GetBoolean("バルブ使った", false))
        {
            AddToStartStageTextSend("壁バルブ使用");
        }
        else if (Session.GetBoolean("カバー開けた", false))
        {
            AddToStartStageTextSend("壁パイプ");
        }
        else
        {
            AddToStartStageTextSend("カバー");
        }
    }

    public void TapCoverDoorSt06()
    {
        // Hiding the cover and setting "カバー開けた" changes what TapCoverSt06 shows from then on.
        this.coverobj.SetActive(false);
        AddToStartStageTextSend("壁パイプ");
        Session.SetBoolean("カバー開けた", true);
    }

    public void TapCoverPipe()
    {
        // Acts only when Session holds true under the handle item's name. Otherwise the tap does
        // nothing.
        if (Session.GetBoolean("st6_item_handle", false))
        {
            GetItem.ItemUsed(new string[] { "st6_item_handle" });
            this.handleobj.SetActive(true);
            AddToStartStageTextSend("壁バルブ使用");
            Session.SetBoolean("バルブ使った", true);
            // The close button stays off across two chained 4-second waits, HandleAnimaEnd and
            // then WaterAnimaEnd. It comes back about 8 seconds after the tap.
            GetUpScreen.IsCloseButton = false;
            StartCoroutine(this.HandleAnimaEnd());
        }
    }

    /// <summary>
    /// After the handle animation, switches to the case screen, grows the three water levels and
    /// shows the liquids. It then hands off to WaterAnimaEnd for the second wait.
    /// </summary>
    private IEnumerator HandleAnimaEnd()
    {
        yield return new WaitForSeconds(4f);
        GetUpScreen.SelectUpScreenClose("WallBoxRoom02St06");
        GetUpScreen.OnUpScreen("WallBoxRoom02St06");
        GetUpScreen.IsCloseButton = false;
        this.pinkwater.GetComponent<TweenScale>().PlayForward();
        this.bluewater.GetComponent<TweenScale>().PlayForward();
        this.greenwater.GetComponent<TweenScale>().PlayForward();
        this.pinkobj.SetActive(true);
        this.blueobj.SetActive(true);
        this.greenobj.SetActive(true);
        AddToStartStageTextSend("ケースバルブ使用後");
        StartCoroutine(this.WaterAnimaEnd());
        yield break;
    }

    private IEnumerator WaterAnimaEnd()
    {
        // Closes the up screen and restores the close button that TapCoverPipe disabled.
        yield return new WaitForSeconds(4f);
        GetUpScreen.OnUpScreenClose();
        GetUpScreen.IsCloseButton = true;
        yield break;
    }

    public void TapCaseSt06()
    {
        GetUpScreen.OnUpScreen("WallBoxRoom02St06");
        AddToStartStageTextSend("ケース");
    }

    public void TapPinkBeaker()
    {
        GetUpScreen.OnUpScreen("BeakerPinkSt06");
    }

    public void TapGreenBeaker()
    {
        GetUpScreen.OnUpScreen("BeakerGreenSt06");

    }

    public void TapBlueBeaker()
    {
        GetUpScreen.OnUpScreen("BeakerBlueSt06");
    }

    public void TapDeskLeftRoom04St06()
    {
        GetUpScreen.OnUpScreen("DeskLeftRoom04St06");
    }

    public void TapUpDeskLeftOpenRoom04St06()
    {
        GetUpScreen.SelectUpScreenClose("DeskLeftRoom04St06");
        GetUpScreen.OnUpScreen("DeskLeftRoom04St06");
    }

    public void TapUpDeskLeftRoom04St06()
    {
        // Until "ロックOK" is set, the drawer opens the lock input screen. Afterwards it plays the
        // drawer sound and opens the drawer screen directly.
        if (!Session.GetBoolean("ロックOK", false))
        {
            GetUpScreen.SelectUpScreenClose("LockSt06");
            GetUpScreen.OnUpScreen("LockSt06");
            AddToStartCommonTextSend("入力装置");
        }
        else
        {
            AudioController.Play("drawer");
            GetUpScreen.SelectUpScreenClose("DeskLeftOpenRoom04St06");
            GetUpScreen.OnUpScreen("DeskLeftOpenRoom04St06");
        }
    }

    public void TapLockPink()
    {
        // All three lock buttons are disabled until LockCheck runs 0.5 s later, so a second tap
        // cannot start during the tween.
        this.pinkbtn.GetComponent<Collider2D>().enabled = false;
        this.greenbtn.GetComponent<Collider2D>().enabled = false;
        this.bluebtn.GetComponent<Collider2D>().enabled = false;
        // The tween starts from the lock's current angle and adds 45 degrees. For example, 315
        // becomes 360, which is the same as 0, matching the count wrapping to 0.
        pinkfrom = pinklock.transform.localEulerAngles.z;
        pinkto = pinkfrom + 45;
        pinklock.GetComponent<TweenRotation>().from = new Vector3(0f, 0f, pinkfrom);
        pinklock.GetComponent<TweenRotation>().to = new Vector3(0f, 0f, pinkto);
        pinklock.GetComponent<TweenRotation>().ResetToBeginning();
        pinklock.GetComponent<TweenRotation>().PlayForward();
        this.pinkcnt += 1;
        // Eight steps make a full 360-degree turn, so the count wraps to 0 at that point.
        if (this.pinkcnt == 8)
        {
            this.pinkcnt = 0;
        }
        StartCoroutine(LockCheck());
    }

    public void TapLockGreen()
    {
        this.pinkbtn.GetComponent<Collider2D>().enabled = false;
        this.greenbtn.GetComponent<Collider2D>().enabled = false;
        this.bluebtn.GetComponent<Collider2D>().enabled = false;
        // Same rotation and counting as the pink lock, applied to the green lock.
        greenfrom = greenlock.transform.localEulerAngles.z;
        greento = greenfrom + 45;
        greenlock.GetComponent<TweenRotation>().from = new Vector3(0f, 0f, greenfrom);
        greenlock.GetComponent<TweenRotation>().to = new Vector3(0f, 0f, greento);
        greenlock.GetComponent<TweenRotation>().ResetToBeginning();
        greenlock.GetComponent<TweenRotation>().PlayForward();
        this.greencnt += 1;
        if (this.greencnt == 8)
        {
            this.greencnt = 0;
        }
        StartCoroutine(LockCheck());
    }

    public void TapLockBlue()
    {
        this.pinkbtn.GetComponent<Collider2D>().enabled = false;
        this.greenbtn.GetComponent<Collider2D>().enabled = false;
        this.bluebtn.GetComponent<Collider2D>().enabled = false;
        // Same rotation and counting as the pink lock, applied to the blue lock.
        bluefrom = bluelock.transform.localEulerAngles.z;
        blueto = bluefrom + 45;
        bluelock.GetComponent<TweenRotation>().from = new Vector3(0f, 0f, bluefrom);
        bluelock.GetComponent<TweenRotation>().to = new Vector3(0f, 0f, blueto);
        bluelock.GetComponent<TweenRotation>().ResetToBeginning();
        bluelock.GetComponent<TweenRotation>().PlayForward();
        this.bluecnt += 1;
        if (this.bluecnt == 8)
        {
            this.bluecnt = 0;
        }
        StartCoroutine(LockCheck());
    }

    /// <summary>
    /// Each tap starts its own check. The target is pink 4, green 1 and blue 2, which is 180, 45
    /// and 90 degrees from each lock's starting angle. On success the buttons stay disabled, so the
    /// solved lock cannot be turned again.
    /// </summary>
    private IEnumerator LockCheck()
    {
        yield return new WaitForSeconds(0.5f);
        if (this.pinkcnt == 4 && this.greencnt == 1 && this.bluecnt == 2)
        {
            AudioController.Play("open");
            Session.SetBoolean("ロックOK", true);
            StartCoroutine(OpenDeskLeft());
        }
        else
        {
            this.pinkbtn.GetComponent<Collider2D>().enabled = true;
            this.greenbtn.GetComponent<Collider2D>().enabled = true;
            this.bluebtn.GetComponent<Collider2D>().enabled = true;
        }
        yield break;
    }

    private IEnumerator OpenDeskLeft()
    {
        // The 1-second delay lets the "open" sound play before the drawer screen replaces the lock
        // screen.
        yield return new WaitForSeconds(1f);
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DeskLeftOpenRoom04St06");
        GetUpScreen.OnUpScreen("DeskLeftOpenRoom04St06");
        AddToStartCommonTextSend("入力正解");
        yield break;
    }

    public void TapClearItemSt06()
    {
        // Shows the clear item, then runs IStageClear, which locks the UI and starts the clear
        // event.
        GetUpScreen.SelectUpScreenClose("ClearItemSt06");
        GetUpScreen.OnUpScreen("ClearItemSt06");
        StartCoroutine(IStageClear());
    }

    public void TapEnergyChageButton()
    {
        // Shows the ad confirmation panel. TapChageNo hides it again.
        this.moviecheck.SetActive(true);
    }

    public void TapChageNo()
    {
        this.moviecheck.SetActive(false);
    }

    public void TapRecoverItem()
    {
        // Grants the drink, hides the pickup and records the active scene ID. Init compares that
        // saved ID with 6 on later loads.
        GetPsi.EnergyDrinkGet();
        this.canrecover.SetActive(false);
        AddToStartCommonTextSend("回復アイテム");
        this.stagenum = SceneMerge.GetActiveSceneID();
        PlayerPrefs.SetInt("回復アイテム", this.stagenum);
    }
}
