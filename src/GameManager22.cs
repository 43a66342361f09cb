/*
 * Drives a single puzzle stage: Init caches the up-screen objects, IFade shows the stage and
 * banners, and public Tap handlers wired to scene buttons move the player through the puzzle
 * chain. That chain runs from psi power 2 on the vent, which yields the ice, to psi power 3 on the
 * heating wire, which sets the "電気流した" session flag. Using the ice on the powered wire reveals the
 * capsule, the capsule yields the memo, and a four-key pad code reveals the clear card that starts
 * the stage-clear event. Progress lives in Session booleans and PlayerPrefs, so the Tap handlers
 * depend on earlier steps having set them.
 */
using System.Collections;
using UnityEngine;

public class GameManager22 : BaseGameManager
{
  [SerializeField] private GameObject tutorial_start;
  /// <summary>
  /// Filled by Init from up-screen object names, so every handler that toggles these relies on Init
  /// having run first.
  /// </summary>
  private GameObject heatwaveoff;
  private GameObject heatwaveon;
  private GameObject itemice;
  private GameObject itemiceobj;
  private GameObject iceuseobj;
  private GameObject itemcapsule;
  private GameObject clearcard;
  private GameObject tenkey01;
  private GameObject tenkey02;
  private GameObject tenkey03;
  private GameObject tenkey04;
  private GameObject tenkey05;
  private GameObject tenkey06;
  private GameObject tenkey07;
  private GameObject tenkey08;
  private GameObject tenkey09;
  private GameObject tenkey00;
  private GameObject moviecheck;
  private GameObject canrecover;
  /// <summary>
  /// Counts key presses since the last reset; TenkeyCheck only judges the code once this reaches 4.
  /// </summary>
  int tenkeyCnt;
  /// <summary>
  /// One flag per key, set on press; because the check reads flags rather than a sequence, the
  /// order of presses never matters.
  /// </summary>
  bool tenkey01flg;
  bool tenkey02flg;
  bool tenkey03flg;
  bool tenkey04flg;
  bool tenkey05flg;
  bool tenkey06flg;
  bool tenkey07flg;
  bool tenkey08flg;
  bool tenkey09flg;
  /// <summary>
  /// Only written in TapRecoverItem, holding the scene ID just before it is saved.
  /// </summary>
  int stagenum;

  /// <summary>
  /// Re-exposes the base Cache under the Unity inspector context menu "Cache"; `new` hides the base
  /// member rather than overriding it.
  /// </summary>
  [ContextMenu("Cache")]
  private new void Cache() => base.Cache();

  protected override IEnumerator Init()
  {
    // Sets the location label and activates "Room01" before any gimmick objects are looked up.
    GetStageGroup.SetLocation("最深部");
    GetStageGroup.ActiveStage("Room01");

    // Create Gimmick
    heatwaveoff = UpScreenGroup.GetUpObject("HeatwaveOffSt22");
    heatwaveon = UpScreenGroup.GetUpObject("HeatwaveOnSt22");
    itemice = UpScreenGroup.GetUpObject("IceObjSt22");
    itemiceobj = UpScreenGroup.GetUpObject("IceItemObjSt22");
    iceuseobj = UpScreenGroup.GetUpObject("IceUseObjSt22");
    itemcapsule = UpScreenGroup.GetUpObject("CapsuleObjSt22");
    clearcard = UpScreenGroup.GetUpObject("CardObjSt22");
    tenkey01 = UpScreenGroup.GetUpObject("Btn01Off");
    tenkey02 = UpScreenGroup.GetUpObject("Btn02Off");
    tenkey03 = UpScreenGroup.GetUpObject("Btn03Off");
    tenkey04 = UpScreenGroup.GetUpObject("Btn04Off");
    tenkey05 = UpScreenGroup.GetUpObject("Btn05Off");
    tenkey06 = UpScreenGroup.GetUpObject("Btn06Off");
    tenkey07 = UpScreenGroup.GetUpObject("Btn07Off");
    tenkey08 = UpScreenGroup.GetUpObject("Btn08Off");
    tenkey09 = UpScreenGroup.GetUpObject("Btn09Off");
    moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
    canrecover = StageGroup.GetStageObject("回復St22");
    // Hides the recovery pickup when the single PlayerPrefs slot written by TapRecoverItem holds
    // 22; a value stored by any other stage does not match, so the pickup shows again.
    if (PlayerPrefs.GetInt("回復アイテム") == 22)
    {
      canrecover.SetActive(false);
    }
    yield return null;
  }

  protected override IEnumerator IFade()
  {
    // The bottom toolbar is hidden and IsObjColl is set for the length of the base fade;
    // IEventStart undoes both once the fade and banner setup finish.
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
    GetStageGroup.IsObjColl = true;

    yield return StartCoroutine(base.IFade());


    // Both banners and the icon call are guarded separately, so with no AdManager instance the
    // fade still completes and IEventStart still runs.
    if (AdManager.Instance != null)
    {
      AdManager.Instance.BannerShow("上段バナー");
      AdManager.Instance.BannerShow("下段バナー");

    }
    if (AdManager.Instance != null)
      AdManager.Instance.IconHide();

    yield return StartCoroutine(IEventStart());
  }

  IEnumerator IEventStart()
  {
    // Restores the toolbar and clears IsObjColl, reversing what IFade set before the base fade.
    GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
    GetStageGroup.IsObjColl = false;

    yield return null;
  }

  private IEnumerator IStageClear()
  {
    // Waits for the clear text to finish before locking the toolbar and both close buttons, so the
    // player cannot leave the screens once the clear event fires.
    yield return StartCoroutine(GetStageTextSend("ステージクリア", 0.02f, true, true));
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

  public override void ItemUpScreen(ItemBox itembox)
  {
    // Base handling runs first; the item names are distinct, so at most one extra text is queued.
    base.ItemUpScreen(itembox);


    if (itembox.ItemName == "st22_item_capsule")
    {
      AddToStartStageTextSend("カプセルアップ"); // Capsule up.
    }

    if (itembox.ItemName == "st22_item_ice")
    {
      AddToStartStageTextSend("氷塊アップ"); // Iceblock up.
    }
    if (itembox.ItemName == "st22_item_memo")
    {
      AddToStartStageTextSend("メモアップ"); // Memo up.

    }
  }

  public void TapDrawerRoom06St22()
  {
    // Opens the closed vent view; the two handlers below swap between the closed and open views.
    GetUpScreen.OnUpScreen("VentRoom06St22", true);
  }

  public void TapUpDrawerRoom06St22()
  {
    GetUpScreen.SelectUpScreenClose("VentOpenRoom06St22");
    GetUpScreen.OnUpScreen("VentOpenRoom06St22", true);
  }

  public void TapUpDrawerOpenRoom06St22()
  {
    GetUpScreen.SelectUpScreenClose("VentRoom06St22");
    GetUpScreen.OnUpScreen("VentRoom06St22", true);
  }

  public void TapIceItem()
  {
    // Ignored while handon is true. With points left, PsiUse runs and only power 2 succeeds, while
    // powers 1 and 3 get a delayed miss text; with no points, a nonzero selection shows the
    // empty-gauge text. In every branch that passes the handon check, Clairvoyance re-enables the
    // close button after 2.5 s.
    if (GetPsi.handon == false)
    {
      if (PlayerPrefs.GetInt("Point") > 0)
      {
        GetPsi.PsiUse();
        if (GetPsi.selectpsi == 2)
        {
          GetUpScreen.IsCloseButton = false;
          AddToStartStageTextSend("通気口念動力"); // Telekinesis via vent
          StartCoroutine(PsiEnd());
        }
        else if (GetPsi.selectpsi != 0)
        {
          GetUpScreen.IsCloseButton = false;
          StartCoroutine(PsiMiss01());
        }
      }
      else if (GetPsi.selectpsi != 0)
      {
        AddToStartCommonTextSend("超能力ゲージ0"); // Superpower gauge 0.

      }
      StartCoroutine(Clairvoyance());
    }
  }

  IEnumerator PsiEnd()
  {
    // The 2.5 s wait matches Clairvoyance, so the ice is granted and its world objects are hidden
    // at about the moment the close button returns.
    yield return new WaitForSeconds(2.5f);
    GetItem.OnItemGet("st22_item_ice", "ItemIceSt22", true);
    GetUpScreen.SelectUpScreenClose("ItemIceSt22");
    GetUpScreen.OnUpScreen("ItemIceSt22", true);
    itemice.SetActive(false);
    itemiceobj.SetActive(false);
    AddToStartStageTextSend("氷塊ゲット"); // Get ice.
  }

  IEnumerator Clairvoyance()
  {
    yield return new WaitForSeconds(2.5f);
    GetUpScreen.IsCloseButton = true;
  }

  IEnumerator PsiMiss01()
  {
    // Only powers 1 and 3 reach here, since power 2 takes the success path and 0 never starts this
    // coroutine.
    yield return new WaitForSeconds(1f);
    if (GetPsi.selectpsi == 1)
    {
      AddToStartStageTextSend("通気口透視"); // See-through via vent
    }
    else if (GetPsi.selectpsi == 3)
    {
      AddToStartStageTextSend("通気口電気"); // Electric through vent
    }
  }

  public void TapWallShelfRoom02St22()
  {
    GetUpScreen.OnUpScreen("WallShelfRoom02St22", true);
    AddToStartStageTextSend("電熱線アップ"); // Heating wire up
  }

  public void TapUpWallShelfRoom02St22()
  {
    // Until the session flag is set, the wire takes psi like the vent and only power 3 succeeds.
    // Once it is set, later taps skip psi entirely and instead use the ice if the session says it
    // is held.
    if (Session.GetBoolean("電気流した") == false)
    {
      if (GetPsi.handon == false)
      {
        if (PlayerPrefs.GetInt("Point") > 0)
        {
          GetPsi.PsiUse();
          if (GetPsi.selectpsi == 3)
          {
            GetUpScreen.IsCloseButton = false;
            AddToStartStageTextSend("電熱線電気"); // Electricity from heating wire
            StartCoroutine(ElekiEnd());
            // Setting the flag right after starting ElekiEnd means the next tap goes to the ice
            // branch even before the 2.5 s heat-wave swap has played.
            Session.SetBoolean("電気流した", true);
          }
          else if (GetPsi.selectpsi != 0)
          {
            GetUpScreen.IsCloseButton = false;
            StartCoroutine(PsiMiss02());
          }
        }
        else if (GetPsi.selectpsi != 0)
        {
          AddToStartCommonTextSend("超能力ゲージ0"); // Superpower gauge 0.

        }
        StartCoroutine(Clairvoyance());
      }
    }
    else
    {
      if (Session.GetBoolean("st22_item_ice", false))
      {
        // The ice is consumed and its use effect is shown; WaveAfter replaces that effect with the
        // capsule after 2 s.
        GetItem.ItemUsed("st22_item_ice");
        iceuseobj.SetActive(true);
        StartCoroutine(WaveAfter());
      }
    }
  }
  IEnumerator ElekiEnd()
  {
    yield return new WaitForSeconds(2.5f);
    // Swaps the wire from its off to its on visual.
    heatwaveoff.SetActive(false);
    heatwaveon.SetActive(true);
  }

  IEnumerator WaveAfter()
  {
    yield return new WaitForSeconds(2f);
    iceuseobj.SetActive(false);
    itemcapsule.SetActive(true);
    AddToStartStageTextSend("氷塊使用"); // Use ice block
  }

  IEnumerator PsiMiss02()
  {
    // Only powers 1 and 2 reach here, because power 3 succeeds and 0 never starts this coroutine.
    yield return new WaitForSeconds(1f);
    if (GetPsi.selectpsi == 1)
    {
      AddToStartStageTextSend("電熱線透視"); // Heating wire see-through
    }
    else if (GetPsi.selectpsi == 2)
    {
      AddToStartStageTextSend("電熱線念動力"); // Heating wire telekinesis
    }
  }

  public void TapItemCapsule()
  {
    // Grants the capsule, opens its item view and removes the world object so it cannot be taken
    // twice.
    GetItem.OnItemGet("st22_item_capsule", "ItemCapsuleSt22", true);
    GetUpScreen.SelectUpScreenClose("ItemCapsuleSt22");
    GetUpScreen.OnUpScreen("ItemCapsuleSt22", true);
    itemcapsule.SetActive(false);
    AddToStartStageTextSend("カプセルゲット"); // Get a capsule
  }

  public void TapUpCapsule()
  {
    // Consumes the capsule and grants the memo in its place.
    GetItem.ItemUsed("st22_item_capsule");
    GetItem.OnItemGet("st22_item_memo", "ItemMemoSt22", true);
    GetUpScreen.SelectUpScreenClose("ItemMemoSt22");
    GetUpScreen.OnUpScreen("ItemMemoSt22", true);
    AddToStartStageTextSend("メモゲット"); // Memo get

  }

  public void TapCardboardRoom07St22()
  {
    GetUpScreen.OnUpScreen("CardboardRoom07St22", true);
  }

  public void TapUpCardboardSt22()
  {
    // The pad screen opens only until the code is solved; after "テンキーOK" is set, taps on the
    // cardboard do nothing here.
    if (Session.GetBoolean("テンキーOK", false) == false)
    {
      GetUpScreen.SelectUpScreenClose("TenkeySt17");
      GetUpScreen.OnUpScreen("TenkeySt17", true);
      AddToStartCommonTextSend("入力装置"); // Input device
    }
  }

  /// <summary>
  /// Each of the nine key handlers follows the same pattern: hide the pressed key, which takes it
  /// out of further taps, mark its flag, count the press and check.
  /// </summary>
  public void TapTenkey01()
  {
    AudioController.Play("btn");
    tenkey01.SetActive(false);
    tenkey01flg = true;
    tenkeyCnt++;
    TenkeyCheck();
  }
  public void TapTenkey02()
  {
    AudioController.Play("btn");
    tenkey02.SetActive(false);
    tenkey02flg = true;
    tenkeyCnt++;
    TenkeyCheck();
  }
  public void TapTenkey03()
  {
    AudioController.Play("btn");
    tenkey03.SetActive(false);
    tenkey03flg = true;
    tenkeyCnt++;
    TenkeyCheck();
  }
  public void TapTenkey04()
  {
    AudioController.Play("btn");
    tenkey04.SetActive(false);
    tenkey04flg = true;
    tenkeyCnt++;
    TenkeyCheck();
  }
  public void TapTenkey05()
  {
    AudioController.Play("btn");
    tenkey05.SetActive(false);
    tenkey05flg = true;
    tenkeyCnt++;
    TenkeyCheck();
  }
  public void TapTenkey06()
  {
    AudioController.Play("btn");
    tenkey06.SetActive(false);
    tenkey06flg = true;
    tenkeyCnt++;
    TenkeyCheck();
  }
  public void TapTenkey07()
  {
    AudioController.Play("btn");
    tenkey07.SetActive(false);
    tenkey07flg = true;
    tenkeyCnt++;
    TenkeyCheck();
  }
  public void TapTenkey08()
  {
    AudioController.Play("btn");
    tenkey08.SetActive(false);
    tenkey08flg = true;
    tenkeyCnt++;
    TenkeyCheck();
  }
  public void TapTenkey09()
  {
    AudioController.Play("btn");
    tenkey09.SetActive(false);
    tenkey09flg = true;
    tenkeyCnt++;
    TenkeyCheck();
  }

  public void TenkeyCheck() { // Tenkey check
    // Example: pressing 8, 1, 6, 3 makes the count 4 with flags 01, 03, 06 and 08 set, which is
    // correct. Pressing 1, 2, 3, 6 also reaches 4, but flag 08 is false, so the pad resets.
    if (tenkeyCnt == 4)
    {
      if (tenkey01flg && tenkey03flg && tenkey06flg && tenkey08flg)
      {
        AudioController.Play("open");
        // All nine colliders are disabled, so no further presses can change the count after
        // success.
        tenkey01.GetComponent<Collider2D>().enabled = false;
        tenkey02.GetComponent<Collider2D>().enabled = false;
        tenkey03.GetComponent<Collider2D>().enabled = false;
        tenkey04.GetComponent<Collider2D>().enabled = false;
        tenkey05.GetComponent<Collider2D>().enabled = false;
        tenkey06.GetComponent<Collider2D>().enabled = false;
        tenkey07.GetComponent<Collider2D>().enabled = false;
        tenkey08.GetComponent<Collider2D>().enabled = false;
        tenkey09.GetComponent<Collider2D>().enabled = false;
        clearcard.SetActive(true);
        Session.SetBoolean("テンキーOK", true);
        StartCoroutine(TenkeyOk());
        AddToStartCommonTextSend("入力正解"); // Input correct answer
      }
      else
      {
        // A wrong code shows all keys again and clears the count and every flag, so the next
        // attempt starts from zero.
        AudioController.Play("ng");
        tenkey01.SetActive(true);
        tenkey02.SetActive(true);
        tenkey03.SetActive(true);
        tenkey04.SetActive(true);
        tenkey05.SetActive(true);
        tenkey06.SetActive(true);
        tenkey07.SetActive(true);
        tenkey08.SetActive(true);
        tenkey09.SetActive(true);
        tenkeyCnt = 0;
        tenkey01flg = false;
        tenkey02flg = false;
        tenkey03flg = false;
        tenkey04flg = false;
        tenkey05flg = false;
        tenkey06flg = false;
        tenkey07flg = false;
        tenkey08flg = false;
        tenkey09flg = false;
        AddToStartCommonTextSend("入力不正解"); // Input incorrect.
      }
    }
  }

  IEnumerator TenkeyOk()
  {
    // After 1 s the cardboard view is reopened so the revealed card can be tapped.
    yield return new WaitForSeconds(1f);
    GetUpScreen.SelectUpScreenClose("CardboardRoom07St22");
    GetUpScreen.OnUpScreen("CardboardRoom07St22", true);
  }
  public void TapClearCard()
  {
    GetUpScreen.SelectUpScreenClose("ClearItemSt22");
    GetUpScreen.OnUpScreen("ClearItemSt22", true);
    // Opens the clear item view and starts IStageClear, which then locks the UI.
    StartCoroutine(IStageClear());
  }
  public void TapEnergyChageButton()
  {
    // moviecheck is only toggled here and in TapChageNo.
    moviecheck.SetActive(true);
  }

  public void TapChageNo()
  {
    moviecheck.SetActive(false);
  }

  public void TapRecoverItem()
  {
    // Grants the energy drink, hides the pickup and records the current scene ID in a single
    // PlayerPrefs slot. That overwrites any earlier stage's value, and Init compares it against
    // 22.
    GetPsi.EnergyDrinkGet();
    canrecover.SetActive(false);
    AddToStartCommonTextSend("回復アイテム"); // Recovery item
    stagenum = SceneMerge.GetActiveSceneID();
    PlayerPrefs.SetInt("回復アイテム", stagenum);
  }

}
