/*
 * Runs stage 11 as a BaseGameManager subclass. Init caches the stage and up-screen objects that
 * the public Tap handlers later show and hide, and IFade plays the entry fade before enabling the
 * bottom toolbar. The player picks up the 25 and 35 weights and the box, then uses psi power 2 on
 * the box to cut its wire and take the 15 weight. Next the player places three weights on a scale
 * whose left pan already carries 45. The three scale Tap methods, WeightCheckSt11 and WeightMiss
 * share the weight fields. A balanced scale shows scaleopen, and a wrong result gives every weight
 * back after one second.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲームのメインプログラム
/// </summary>
public class GameManager11 : BaseGameManager
{
    [SerializeField]
	private GameObject
		tutorial_start;

    private GameObject boxobj;
    private GameObject boxwireobj;
    private GameObject itemweight35;
    private GameObject itemweight25;
    private GameObject cardobj;
    private GameObject scaleopen;
    private GameObject scaleleft;
    private GameObject scaleparallel;
    private GameObject scaleright;
    /// <summary>
    /// Weight overlays for each scale pose: scaleleft*, scaleparallel* and scaleright*, then the
    /// weight (15, 25 or 35), then the slot (l for the second left slot, r01 and r02 for the two
    /// right slots).
    /// </summary>
    private GameObject scaleleft15l;
    private GameObject scaleleft25l;
    private GameObject scaleleft35l;
    private GameObject scaleleft15r01;
    private GameObject scaleleft25r01;
    private GameObject scaleleft35r01;
    private GameObject scaleleft15r02;
    private GameObject scaleleft25r02;
    private GameObject scaleleft35r02;
    /// <summary>
    /// Parallel overlays exist only for a 15 in the left slot and a 25 or 35 in a right slot, which
    /// matches the balance 45 + 15 = 25 + 35.
    /// </summary>
    private GameObject scaleparallel15l;
    private GameObject scaleparallel25r01;
    private GameObject scaleparallel35r01;
    private GameObject scaleparallel25r02;
    private GameObject scaleparallel35r02;
    private GameObject scaleright15r01;
    private GameObject scaleright25r01;
    private GameObject scaleright35r01;
    private GameObject scaleright15r02;
    private GameObject scaleright25r02;
    private GameObject scaleright35r02;
    /// <summary>
    /// Popup shown by TapEnergyChageButton and hidden by TapChageNo.
    /// </summary>
    private GameObject moviecheck;
    /// <summary>
    /// Recovery pickup, hidden at start if this stage's ID is the one stored under "回復アイテム".
    /// </summary>
    private GameObject canrecover;
    /// <summary>
    /// Fixed weight already on the left pan. It is never changed or reset, so the left side is
    /// always 45 plus weightl02.
    /// </summary>
    private int weightl01 = 45;
    /// <summary>
    /// Weights currently in the three player slots, 0 when empty. WeightMiss resets all three to 0.
    /// </summary>
    private int weightl02;
    private int weightr01;
    private int weightr02;
    /// <summary>
    /// Number of weights placed since the last reset. WeightCheckSt11 judges the result only when
    /// it reaches 3.
    /// </summary>
    private int weightcnt;
    /// <summary>
    /// Routes right-pan taps. At 0 the tap fills right slot 1, otherwise right slot 2.
    /// </summary>
    private int rightcnt;
    /// <summary>
    /// Set when a slot is filled, so a slot cannot take a second weight until WeightMiss clears it.
    /// </summary>
    private bool weightl02flg;
    private bool weightr01flg;
    private bool weightr02flg;
    /// <summary>
    /// Scene ID written to PlayerPrefs when the recovery item is taken.
    /// </summary>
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

        boxobj = StageGroup.GetStageObject("箱St11");
        boxwireobj = UpScreenGroup.GetUpObject("BoxRopeSt11");
        itemweight35 = UpScreenGroup.GetUpObject("Weight35ItemSt11");
        itemweight25 = UpScreenGroup.GetUpObject("Weight25ObjSt11");
        cardobj = UpScreenGroup.GetUpObject("CardObjSt11");
        scaleopen = UpScreenGroup.GetUpObject("ScaleOpenSt11");
        scaleleft = UpScreenGroup.GetUpObject("ScaleLeftSt11");
        scaleparallel = UpScreenGroup.GetUpObject("ScaleParallelSt11");
        scaleright = UpScreenGroup.GetUpObject("ScaleRightSt11");
        scaleleft15l = UpScreenGroup.GetUpObject("ScaleLeftWeightLeft15St11");
        scaleleft25l = UpScreenGroup.GetUpObject("ScaleLeftWeightLeft25St11");
        scaleleft35l = UpScreenGroup.GetUpObject("ScaleLeftWeightLeft35St11");
        scaleleft15r01 = UpScreenGroup.GetUpObject("ScaleLeftWeightRight0115St11");
        scaleleft25r01 = UpScreenGroup.GetUpObject("ScaleLeftWeightRight0125St11");
        scaleleft35r01 = UpScreenGroup.GetUpObject("ScaleLeftWeightRight0135St11");
        scaleleft15r02 = UpScreenGroup.GetUpObject("ScaleLeftWeightRight0215St11");
        scaleleft25r02 = UpScreenGroup.GetUpObject("ScaleLeftWeightRight0225St11");
        scaleleft35r02 = UpScreenGroup.GetUpObject("ScaleLeftWeightRight0235St11");
        scaleparallel15l = UpScreenGroup.GetUpObject("ScaleParallel15St11");
        scaleparallel25r01 = UpScreenGroup.GetUpObject("ScaleParallelLeft25St11");
        scaleparallel35r01 = UpScreenGroup.GetUpObject("ScaleParallelLeft35St11");
        scaleparallel25r02 = UpScreenGroup.GetUpObject("ScaleParallelRight25St11");
        scaleparallel35r02 = UpScreenGroup.GetUpObject("ScaleParallelRight35St11");
        scaleright15r01 = UpScreenGroup.GetUpObject("ScaleRightWeightRight0115St11");
        scaleright25r01 = UpScreenGroup.GetUpObject("ScaleRightWeightRight0125St11");
        scaleright35r01 = UpScreenGroup.GetUpObject("ScaleRightWeightRight0135St11");
        scaleright15r02 = UpScreenGroup.GetUpObject("ScaleRightWeightRight0215St11");
        scaleright25r02 = UpScreenGroup.GetUpObject("ScaleRightWeightRight0225St11");
        scaleright35r02 = UpScreenGroup.GetUpObject("ScaleRightWeightRight0235St11");
        moviecheck  = UpScreenGroup.GetUpObject("MovieAdCheck");
        canrecover = StageGroup.GetStageObject("回復St11");

        // The stored value is the scene ID from TapRecoverItem, so the pickup stays hidden only
        // when it was last taken on scene 11.
        if(PlayerPrefs.GetInt("回復アイテム",0) == 11){
            canrecover.SetActive(false);
        }

        yield return null;
    }

	/// <summary>
	/// Keeps the bottom toolbar inactive and IsObjColl true while the base fade runs. It then shows
	/// both banners and calls IconHide with an empty list when an AdManager instance exists, and
	/// finally starts IEventStart.
	/// </summary>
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

    /// <summary>
    /// Undoes the fade-time settings by enabling the bottom toolbar and setting IsObjColl back to
    /// false.
    /// </summary>
    IEnumerator IEventStart
        ()
    {
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = false;
        yield return null;
    }

	/// <summary>
	/// Waits until the "ステージクリア" text has been sent. It then hides the text window and up-screen
	/// close buttons before starting the stage clear event.
	/// </summary>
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

    /// <summary>
    /// Runs the base handling first, then queues extra text for the three weight items and the box.
    /// Any other item gets only the base handling.
    /// </summary>
    public override void ItemUpScreen (ItemBox itembox)
    {
        base.ItemUpScreen (itembox);
        
        if (itembox.ItemName == "st11_item_weight_35")
            AddToStartStageTextSend ("おもり35アップ",0,false,true);

        if (itembox.ItemName == "st11_item_weight_25")
            AddToStartStageTextSend ("おもり25アップ",0,false,true);

        if (itembox.ItemName == "st11_item_weight_15")
            AddToStartStageTextSend ("おもり15アップ",0,false,true);

        if (itembox.ItemName == "st11_item_up_box")
            AddToStartStageTextSend ("鉄製の箱アップ",0,false,true);
    }

    public void TapRoom01BoxSt11()
    {
        GetUpScreen.OnUpScreen ("Room01BoxSt11", true);
    }

    /// <summary>
    /// Grants the item, closes and reopens its up screen, and hides the scene object so the pickup
    /// cannot be tapped again.
    /// </summary>
    public void TapWeight25ItemSt11()
    {
        GetItem.OnItemGet ("st11_item_weight_25", "ItemWeight25St11", true);
        GetUpScreen.SelectUpScreenClose ("ItemWeight25St11");
        GetUpScreen.OnUpScreen ("ItemWeight25St11", true);
        itemweight25.SetActive(false);
        AddToStartStageTextSend ("おもりゲット",0,false,true);
    }

    public void TapWallShelfRoom02St11()
    {
        GetUpScreen.OnUpScreen ("WallShelfRoom02St11", true);
        AddToStartStageTextSend ("装置",0,false,true);
    }

    public void TapWeight35ItemSt11()
    {
        GetItem.OnItemGet ("st11_item_weight_35", "ItemWeight35St11", true);
        GetUpScreen.SelectUpScreenClose ("ItemWeight35St11");
        GetUpScreen.OnUpScreen ("ItemWeight35St11", true);
        itemweight35.SetActive(false);
        AddToStartStageTextSend ("おもりゲット",0,false,true);
    }

    /// <summary>
    /// Takes the box into the inventory and hides its stage object. The box is consumed later by
    /// TapUpRoom04BoxSt11.
    /// </summary>
    public void TapRoom04BoxSt11()
    {
        GetItem.OnItemGet ("st11_item_up_box", "BoxRoom04St11", true);
        GetUpScreen.OnUpScreen ("BoxRoom04St11", true);
        boxobj.SetActive(false);
        AddToStartStageTextSend ("鉄製の箱ゲット",0,false,true);
    }

    /// <summary>
    /// Two-phase handler gated by Session flags. Until "ワイヤー切った" is set, a tap tries psi on the
    /// box. After that, the first tap spends the box, grants the 15 weight and sets "ボールゲット". Later
    /// taps do nothing.
    /// </summary>
    public void TapUpRoom04BoxSt11()
    {
        if(!Session.GetBoolean("ワイヤー切った")){
            // Nothing happens while GetPsi.handon is true.
            if (!GetPsi.handon) {
                if (PlayerPrefs.GetInt("Point",0) > 0)
                {
                    // Spends psi only when the "Point" preference is above zero. With no points,
                    // only the gauge-empty text is shown, and only if a power is selected.
                    GetPsi.PsiUse();

                    // Power 2 cuts the wire. Powers 1 and 3 show their miss text after a delay.
                    // Power 0 gives no feedback here.
                    if (GetPsi.selectpsi == 2) {
                        // The close button stays disabled until Clairvoyance turns it back on 2.5
                        // seconds later.
                        GetUpScreen.IsCloseButton = false; 
                        boxwireobj.SetActive(false);
                        Session.SetBoolean("ワイヤー切った", true);
                        AddToStartStageTextSend ("鉄製の箱念動力",0,false,true);
                    }else if (GetPsi.selectpsi != 0){
                        GetUpScreen.IsCloseButton = false;
                        StartCoroutine(PsiMiss());
                    }
                }else{
                    if (GetPsi.selectpsi != 0){
                        AddToStartCommonTextSend ("超能力ゲージ0",0,false,true);
                    }
                }
                // Runs on every attempt while handon is false, so a close button disabled above is
                // always re-enabled.
                StartCoroutine (Clairvoyance ());
            }
        }else if(!Session.GetBoolean("ボールゲット")){
            // Uses up the box item before granting the 15 weight.
            GetItem.ItemUsed (new string[]{"st11_item_up_box"});
            GetItem.OnItemGet ("st11_item_weight_15", "ItemWeight15St11", true);
            GetUpScreen.SelectUpScreenClose ("ItemWeight15St11");
            GetUpScreen.OnUpScreen ("ItemWeight15St11", true);
            Session.SetBoolean("ボールゲット", true);
            AddToStartStageTextSend ("おもりゲット",0,false,true);
        }
    }

    IEnumerator ColOn() {
        yield return new WaitForSeconds(3);
    }

    /// <summary>
    /// Re-enables the up-screen close button after 2.5 seconds. It pairs with the IsCloseButton =
    /// false lines in TapUpRoom04BoxSt11.
    /// </summary>
    IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true; 
    }

    /// <summary>
    /// Reads selectpsi after the one-second wait, so the text matches the power selected at that
    /// moment.
    /// </summary>
    IEnumerator PsiMiss()
    {
        yield return new WaitForSeconds(1f);

        if (GetPsi.selectpsi == 1) {
            AddToStartStageTextSend ("鉄製の箱透視",0,false,true);
        }else if (GetPsi.selectpsi == 3) {
            AddToStartStageTextSend ("鉄製の箱電気",0,false,true);
        }
    }

    public void TapDeskRoom03St11()
    {
        GetUpScreen.OnUpScreen ("ScaleSt11", true);
        AddToStartStageTextSend ("天秤",0,false,true);
    }

    public void TapWeight45St11()
    {
        GetUpScreen.OnUpScreen ("WeightSt11", true);
        AddToStartStageTextSend ("おもり45アップ",0,false,true);
    }

    /// <summary>
    /// Places a weight in the second left slot. The weight is the first of the 15, 25 and 35 item
    /// flags that is set in Session, checked in that order. If none is set, or the slot is full,
    /// nothing happens.
    /// </summary>
    public void TapScaleLeftSt11()
    {
        if(weightl02flg == false){
            if (Session.GetBoolean ("st11_item_weight_15", false))
            {
                GetItem.ItemUsed (new string[]{"st11_item_weight_15"});
                scaleleft15l.SetActive(true);
                scaleparallel15l.SetActive(true);
                weightl02 = 15;
                weightl02flg = true;
                weightcnt ++;
                WeightCheckSt11 ();
            }else if (Session.GetBoolean ("st11_item_weight_25", false))
            {
                GetItem.ItemUsed (new string[]{"st11_item_weight_25"});
                scaleleft25l.SetActive(true);
                weightl02 = 25;
                weightl02flg = true;
                weightcnt ++;
                WeightCheckSt11 ();
            }else if (Session.GetBoolean ("st11_item_weight_35", false))
            {
                GetItem.ItemUsed (new string[]{"st11_item_weight_35"});
                scaleleft35l.SetActive(true);
                weightl02 = 35;
                weightl02flg = true;
                weightcnt ++;
                WeightCheckSt11 ();
            }
        }
    }

    /// <summary>
    /// Fills right slot 1 first. After that, rightcnt is 1 or 2, so later taps go to slot 2, whose
    /// own flag blocks a second placement.
    /// </summary>
    public void TapScaleRightSt11()
    {
        if(rightcnt == 0){
            TapScaleRight01St11();
        }else{
            TapScaleRight02St11();
        }
    }

    /// <summary>
    /// Same 15, 25, 35 priority as the left slot, but also increments rightcnt so the next right
    /// tap targets slot 2.
    /// </summary>
    public void TapScaleRight01St11()
    {
        if(weightr01flg == false){
            if (Session.GetBoolean ("st11_item_weight_15", false))
            {
                GetItem.ItemUsed (new string[]{"st11_item_weight_15"});
                scaleleft15r01.SetActive(true);
                scaleright15r01.SetActive(true);
                weightr01 = 15;
                weightr01flg = true;
                weightcnt ++;
                rightcnt ++;
                WeightCheckSt11 ();
            }else if (Session.GetBoolean ("st11_item_weight_25", false))
            {
                GetItem.ItemUsed (new string[]{"st11_item_weight_25"});
                scaleleft25r01.SetActive(true);
                scaleparallel25r01.SetActive(true);
                scaleright25r01.SetActive(true);
                weightr01 = 25;
                weightr01flg = true;
                weightcnt ++;
                rightcnt ++;
                WeightCheckSt11 ();
            }else if (Session.GetBoolean ("st11_item_weight_35", false))
            {
                GetItem.ItemUsed (new string[]{"st11_item_weight_35"});
                scaleleft35r01.SetActive(true);
                scaleparallel35r01.SetActive(true);
                scaleright35r01.SetActive(true);
                weightr01 = 35;
                weightr01flg = true;
                weightcnt ++;
                rightcnt ++;
                WeightCheckSt11 ();
            }
        }
    }

    /// <summary>
    /// Fills right slot 2. It also increments rightcnt, though any nonzero value already routes
    /// here.
    /// </summary>
    public void TapScaleRight02St11()
    {
        if(weightr02flg == false){
            if (Session.GetBoolean ("st11_item_weight_15", false))
            {
                GetItem.ItemUsed (new string[]{"st11_item_weight_15"});
                scaleleft15r02.SetActive(true);
                scaleright15r02.SetActive(true);
                weightr02 = 15;
                weightr02flg = true;
                weightcnt ++;
                rightcnt ++;
                WeightCheckSt11 ();
            }else if (Session.GetBoolean ("st11_item_weight_25", false))
            {
                GetItem.ItemUsed (new string[]{"st11_item_weight_25"});
                scaleleft25r02.SetActive(true);
                scaleparallel25r02.SetActive(true);
                scaleright25r02.SetActive(true);
                weightr02 = 25;
                weightr02flg = true;
                weightcnt ++;
                rightcnt ++;
                WeightCheckSt11 ();
            }else if (Session.GetBoolean ("st11_item_weight_35", false))
            {
                GetItem.ItemUsed (new string[]{"st11_item_weight_35"});
                scaleleft35r02.SetActive(true);
                scaleparallel35r02.SetActive(true);
                scaleright35r02.SetActive(true);
                weightr02 = 35;
                weightr02flg = true;
                weightcnt ++;
                rightcnt ++;
                WeightCheckSt11 ();
            }
        }
    }

    /// <summary>
    /// Called after each placement. Before the third weight it only tilts the scale, and a tie
    /// shows the right tilt. Example: after left 15 alone, 60 &gt; 0 and the scale tilts left.
    /// </summary>
    public void WeightCheckSt11()
    {
        if(weightcnt != 3){

            if(weightl01 + weightl02 > weightr01 + weightr02){
                scaleleft.SetActive(true);
                scaleright.SetActive(false);
            }else{
                scaleright.SetActive(true);
                scaleleft.SetActive(false);
            }

        }else{

            if(weightl01 + weightl02 > weightr01 + weightr02){
                scaleleft.SetActive(true);
                scaleright.SetActive(false);
                StartCoroutine(WeightMiss());
            }else if(weightl01 + weightl02 < weightr01 + weightr02){
                scaleright.SetActive(true);
                scaleleft.SetActive(false);
                StartCoroutine(WeightMiss());
            }else if(weightl01 + weightl02 == weightr01 + weightr02){
                scaleright.SetActive(false);
                scaleleft.SetActive(false);
                scaleparallel.SetActive(true);
                scaleopen.SetActive(true);
                AddToStartCommonTextSend ("入力正解",0,false,true);
            }

        }
    }

    /// <summary>
    /// Resets the puzzle one second after a wrong result. It does this after the heavier side has
    /// been shown.
    /// </summary>
    IEnumerator WeightMiss() {
        yield return new WaitForSeconds(1f);
        // Grants all three weights again, whichever ones had been placed.
        GetItem.OnItemGet ("st11_item_weight_15", "ItemWeight15St11", true);
        GetItem.OnItemGet ("st11_item_weight_25", "ItemWeight25St11", true);
        GetItem.OnItemGet ("st11_item_weight_35", "ItemWeight35St11", true);
        // Hides every weight overlay and clears the counters, slot values and slot flags, so the
        // next taps start from slot 1 on the right.
        scaleleft15l.SetActive(false);
        scaleleft25l.SetActive(false);
        scaleleft35l.SetActive(false);
        scaleleft15r01.SetActive(false);
        scaleleft25r01.SetActive(false);
        scaleleft35r01.SetActive(false);
        scaleleft15r02.SetActive(false);
        scaleleft25r02.SetActive(false);
        scaleleft35r02.SetActive(false);
        scaleparallel15l.SetActive(false);
        scaleparallel25r01.SetActive(false);
        scaleparallel35r01.SetActive(false);
        scaleparallel25r02.SetActive(false);
        scaleparallel35r02.SetActive(false);
        scaleright15r01.SetActive(false);
        scaleright25r01.SetActive(false);
        scaleright35r01.SetActive(false);
        scaleright15r02.SetActive(false);
        scaleright25r02.SetActive(false);
        scaleright35r02.SetActive(false);
        weightcnt = 0;
        rightcnt = 0;
        weightl02 = 0;
        weightr01 = 0;
        weightr02 = 0;
        weightl02flg = false;
        weightr01flg = false;
        weightr02flg = false;
        // Shows the left tilt that fits the remaining 45 against an empty right pan.
        scaleright.SetActive(false);
        scaleleft.SetActive(true);
        scaleparallel.SetActive(false);
        AddToStartCommonTextSend ("入力不正解",0,false,true);
    }

    /// <summary>
    /// Shows the clear item's up screen, then runs the stage clear sequence.
    /// </summary>
    public void TapClearCardSt11()
    {
        GetUpScreen.SelectUpScreenClose ("ClearItemSt11");
        GetUpScreen.OnUpScreen ("ClearItemSt11", true);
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
    /// Gives the energy drink and hides the pickup. It stores the active scene ID under "回復アイテム",
    /// overwriting any ID saved by another stage.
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
