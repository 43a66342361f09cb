/*
 * Runs stage 4's puzzle chain with the same Init, fade, ad and stage-clear flow as GameManager03.
 * The player takes the transparent case and uses power 2 on it to free the wire, then uses power 2
 * on the wire after reading the memo to get the wire key. That key unlocks the cabinet drawer
 * screen, where tapping the clear item starts the stage clear. The fields memolook and unlock
 * track the memo and the lock for this instance only. Items go through GetItem and Session, and
 * the recovery pickup uses the shared 回復アイテム PlayerPrefs key.
 */
using UnityEngine;
using System.Collections;

public class GameManager04 : BaseGameManager
{
    [SerializeField] GameObject tutorial_start;
    GameObject itemcase,caseobj, wirebefore;
    GameObject wireafter, itemwire, itemwirekey;
    GameObject moviecheck,canrecover;
    /// <summary>
    /// TapUpPaperSt04 sets memolook, which gates the wire power, and unlock is set once the key is
    /// used. Neither is saved, so both start false for each new instance.
    /// </summary>
    bool memolook, unlock;
    int stagenum;

	[ContextMenu("Cache")]
	void Cache ()
	{
		base.Cache ();
	}

    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("最深部");
        GetStageGroup.ActiveStage("Room01");
        itemcase = StageGroup.GetStageObject("ケースSt04");
        caseobj = UpScreenGroup.GetUpObject("CaseItemSt04");
        wirebefore = UpScreenGroup.GetUpObject("WireObj01St04");
        wireafter = UpScreenGroup.GetUpObject("WireObj02St04");
        itemwire = UpScreenGroup.GetUpObject("ItemWireSt04");
        itemwirekey = UpScreenGroup.GetUpObject("ItemWireKeySt04");
        moviecheck = UpScreenGroup.GetUpObject ("MovieAdCheck");
        canrecover = StageGroup.GetStageObject("回復St04");
        // Hides the pickup when the stored ID is 4; an ID saved by another stage lets it show
        // again.
        if (PlayerPrefs.GetInt("回復アイテム", 0) == 4)
        {
            canrecover.SetActive(false);
        }

        yield return null;
    }
    
    /// <summary>
    /// Same sequence as stage 3: the toolbar and IsObjColl are locked through the base fade, and
    /// banners are shown and the icon hidden if an AdManager exists. IEventStart then restores the
    /// toolbar and IsObjColl.
    /// </summary>
    protected override IEnumerator IFade()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = true;

        // フェード終了まで待つ
        yield return StartCoroutine(base.IFade());

		if (AdManager.Instance != null) {
			AdManager.Instance.BannerShow("上段バナー");
			AdManager.Instance.BannerShow ("下段バナー");
		}

		if (AdManager.Instance != null) {
			AdManager.Instance.IconHide ();
		}

        yield return StartCoroutine(IEventStart());
    }

    // ゲーム開始
    IEnumerator IEventStart()
    {
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
		GetStageGroup.IsObjColl = false;

        yield return null;
    }

    // ステージクリア
    IEnumerator IStageClear()
    {
        // Waits until the clear text has finished, then hides both close buttons and starts the
        // clear event.
        yield return StartCoroutine(GetStageTextSend("ステージクリア", 0.02f, true, true, null, null));
        GetTextWindow.IsCloseButtonActive = false;
		GetUpScreen.IsCloseButton = false;
        GetStageClear.EventStart(null);
    }

    // シーンで設定してるテキストを拾う
    protected override void SetText()
    {

    }

    // ステージに二度目以降
    public override void OnStageMoveed()
    {
        base.OnStageMoveed();
    }

    // アップスクリーンに渡される
    public override void ItemUpScreen(ItemBox itembox)
    {
        base.ItemUpScreen(itembox);

        // After the base handling, adds the matching text for each of the three stage items; other
        // item names get no extra text.
        if(itembox.ItemName == "st4_item_case_on")
        {
            AddToStartStageTextSend("透明箱アップ", 0f, false, true, null, null);
        }
        if(itembox.ItemName == "st4_item_wire")
        {
            AddToStartStageTextSend("金属の棒アイテム", 0f, false, true, null, null);
        }
        if(itembox.ItemName == "st4_item_wire_key")
        {
            AddToStartStageTextSend("掲示板後金属", 0f, false, true, null, null);
        }
    }
        
    public void TapPaperSt04()
    {
        GetUpScreen.OnUpScreen("Room01_PaperSt04", true);
        AddToStartCommonTextSend("掲示板", 0f, false, true, null, null);
    }

    public void TapUpPaperSt04()
    {
        GetUpScreen.SelectUpScreenClose("MemoUpSt04");
        GetUpScreen.OnUpScreen("MemoUpSt04", true);
        // TapUpWireItemSt04 can succeed with power 2 only after this flag is set.
        memolook = true;
        AddToStartStageTextSend("掲示板紙", 0f, false, true, null, null);
    }

    public void TapDeskSt04()
    {
        GetUpScreen.OnUpScreen("DeskRoom03St04", true);
        AddToStartCommonTextSend("机03", 0f, false, true, null, null);
    }

    /// <summary>
    /// Moves the case into the inventory, shows its item screen and hides both the stage object and
    /// the up-screen copy.
    /// </summary>
    public void TapCaseSt04()
    {
        GetItem.OnItemGet("st4_item_case_on", "ItemCaseSt04", true);
        GetUpScreen.SelectUpScreenClose("ItemCaseSt04");
        GetUpScreen.OnUpScreen("ItemCaseSt04", true);
        itemcase.SetActive(false);
        caseobj.SetActive(false);
        AddToStartStageTextSend("透明箱アップ", 0f, false, true, null, null);
    }

    /// <summary>
    /// Same gating as the wire handler: nothing runs while handon is true, a power is spent only
    /// when Point is positive, and wirebefore's collider stays off until ColOn.
    /// </summary>
    public void TapUpCaseSt04()
    {
        if (!GetPsi.handon)
        {
            if (PlayerPrefs.GetInt("Point", 0) > 0)
            {
                wirebefore.GetComponent<Collider2D>().enabled = false;
                GetPsi.PsiUse();
                // Power 2 is the only success: it fades the old wire and activates wireafter.
                if (GetPsi.selectpsi == 2)
                {
                    GetUpScreen.IsCloseButton = false;
                    wirebefore.GetComponent<TweenAlpha>().PlayForward();
                    wireafter.SetActive(true);
                    AddToStartStageTextSend("針金念動力", 0f, false, true, null, null);
                }
                else if (GetPsi.selectpsi != 0)
                {
                    // Powers 1 and 3 get their own messages through PsiMiss01, and selectpsi 0
                    // shows nothing.
                    GetUpScreen.IsCloseButton = false;
                    StartCoroutine(PsiMiss01());
                }
            }
            else if (GetPsi.selectpsi != 0)
            {
                AddToStartCommonTextSend("超能力ゲージ0", 0f, false, true, null, null);
            }
            // The close button returns after 2.5 s and the colliders after 3 s, whatever the
            // result.
            StartCoroutine(Clairvoyance());
            StartCoroutine(ColOn());
        }
    }

    IEnumerator PsiMiss01()
    {
        yield return new WaitForSeconds(1f);
        if(GetPsi.selectpsi == 1)
        {
            AddToStartStageTextSend("針金透視", 0f, false, true, null, null);
        }
        else if(GetPsi.selectpsi == 3)
        {
            AddToStartStageTextSend("針金電気", 0f, false, true, null, null);
        }

    }

    /// <summary>
    /// Both power handlers share this coroutine, so either one re-enables the colliders of
    /// wirebefore and itemwire after 3 s.
    /// </summary>
    IEnumerator ColOn()
    {
        yield return new WaitForSeconds(3f);
        wirebefore.GetComponent<Collider2D>().enabled = true;
        itemwire.GetComponent<Collider2D>().enabled = true;
    }

    IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true;
    }

    /// <summary>
    /// Consumes the case and gives the wire item along with its up screen.
    /// </summary>
    public void TapWireAfterSt04()
    {
        GetItem.ItemUsed("st4_item_case_on");
        GetItem.OnItemGet("st4_item_wire", "ItemWireSt04", true);
        GetUpScreen.SelectUpScreenClose("ItemWireSt04");
        GetUpScreen.OnUpScreen("ItemWireSt04", true);
        AddToStartStageTextSend("金属の棒", 0f, false, true, null, null);
    }

    public void TapUpWireItemSt04()
    {
        if (!GetPsi.handon)
        {
            if (PlayerPrefs.GetInt("Point", 0) > 0)
            {
                itemwire.GetComponent<Collider2D>().enabled = false;
                GetPsi.PsiUse();
                // Both conditions are needed. Power 2 before the memo has been read goes to
                // PsiMiss and shows the power 2 miss text instead. On success the wire is swapped
                // for the wire key in the inventory and the key object is shown.
                if(GetPsi.selectpsi == 2 && memolook)
                {
                    GetUpScreen.IsCloseButton = false;
                    GetItem.ItemUsed("st4_item_wire");
                    GetItem.OnItemGet("st4_item_wire_key", "ItemWireSt04", true);
                    itemwire.GetComponent<TweenAlpha>().PlayForward();
                    itemwirekey.SetActive(true);
                    AddToStartStageTextSend("掲示板後金属", 0f, false, true, null, null);
                }
                else if (GetPsi.selectpsi != 0)
                {
                    GetUpScreen.IsCloseButton = false;
                    StartCoroutine(PsiMiss());
                }
            }
            else if (GetPsi.selectpsi != 0)
            {
                AddToStartCommonTextSend("超能力ゲージ0", 0f, false, true, null, null);
            }
            StartCoroutine(Clairvoyance());
            StartCoroutine(ColOn());
        }
    }

    /// <summary>
    /// Like the other miss handlers, this reads selectpsi after 1 s. Each of powers 1 to 3 has its
    /// own message, which covers power 2 failing only because memolook is false.
    /// </summary>
    IEnumerator PsiMiss()
    {
        yield return new WaitForSeconds(1f);
        if(GetPsi.selectpsi == 1)
        {
            AddToStartStageTextSend("掲示板後金属透視", 0f, false, true, null, null);
        }
        else if(GetPsi.selectpsi == 2)
        {
            AddToStartStageTextSend("掲示板後金属念動力", 0f, false, true, null, null);
        }
        else if(GetPsi.selectpsi == 3)
        {
            AddToStartStageTextSend("掲示板後金属電気", 0f, false, true, null, null);
        }
    }

    public void TapShelfRoom03St04()
    {
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St04", true);
        AddToStartCommonTextSend("チェスト", 0f, false, true, null, null);
    }

    public void TapUpShelfCenterOpenSt04()
    {
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerCloseRoom03St04");
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St04", true);
    }

    /// <summary>
    /// The key is used up on the first opening. After that, unlock lets later taps open the drawer
    /// without a key until a new instance resets the field.
    /// </summary>
    public void TapUpShelfCenterSt04()
    {
        if (!unlock)
        {
            // Reads the Session flag keyed by the wire key item's name.
            if (Session.GetBoolean("st4_item_wire_key", false))
            {
                AudioController.Play("key");
                GetItem.ItemUsed("st4_item_wire_key");
                GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St04");
                GetUpScreen.OnUpScreen("DrawerOpenRoom03St04", true);
                AddToStartStageTextSend("鍵開け", 0f, false, true, null, null);
                unlock = true;
            }
            else
            {
                AddToStartStageTextSend("キャビネット", 0f, false, true, null, null);
            }
        }
        else
        {
            AudioController.Play("drawer");
            GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St04");
            GetUpScreen.OnUpScreen("DrawerOpenRoom03St04", true);
        }
    }

    public void TapClearItemSt04()
    {
        GetUpScreen.SelectUpScreenClose("ClearItemSt04");
        GetUpScreen.OnUpScreen("ClearItemSt04", true);
        StartCoroutine(IStageClear());
    }

    /// <summary>
    /// Same steps as TapUpShelfCenterOpenSt04.
    /// </summary>
    public void TapShelfOpenRoom03()
    {
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerCloseRoom03St04");
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St04", true);
    }

    /// <summary>
    /// Activates moviecheck; TapChageNo deactivates it.
    /// </summary>
    public void TapEnergyChageButton()
    {
        moviecheck.SetActive (true);
    }

    public void TapChageNo()
    {
        moviecheck.SetActive (false);
    }

    /// <summary>
    /// Gives the drink, hides the pickup and stores the active scene ID, which Init compares with
    /// 4.
    /// </summary>
    public void TapRecoverItem()
    {
        GetPsi.EnergyDrinkGet();
        canrecover.SetActive(false);

        AddToStartCommonTextSend("回復アイテム", 0f, false, true, null, null);
        stagenum = SceneMerge.GetActiveSceneID();
        PlayerPrefs.SetInt ("回復アイテム", stagenum);

    }
}
