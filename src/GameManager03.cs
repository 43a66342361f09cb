/*
 * Runs stage 3's puzzle flow in a Unity scene. Init looks up stage and up-screen objects by name,
 * IFade runs the base fade and the ad setup, and the public Tap methods, wired to scene objects,
 * react to taps. Progress lives in the Session flags 電気つけた and テンキーOK, in a three-slot code buffer
 * with its counter, and in the PlayerPrefs key 回復アイテム, which records the scene whose recovery item
 * was taken. Power 3 on the black case turns the light on and enables the trump object's collider.
 * Entering 3-4-2 opens the drawer screen, and tapping the clear item starts the stage clear.
 */
using UnityEngine;
using System.Collections;

public class GameManager03 : BaseGameManager
{
    [SerializeField] GameObject tutorial_start;
    GameObject btn01off, btn01on, btn02off;
    GameObject btn02on, btn03off, btn03on;
    GameObject btn04off, btn04on, boxblack;
    GameObject darkobj, moviecheck, canrecover;
    GameObject trumpobj;
    /// <summary>
    /// btncnt counts the code buttons pressed in the current attempt and is the next index into
    /// btns; TapTopDrawerRoom03St03 and a wrong entry reset it to 0.
    /// </summary>
    int btncnt, stagenum;
    /// <summary>
    /// Holds up to three pressed digits as strings, which ButtonCheck compares against 3, 4, 2.
    /// </summary>
    string[] btns = new string[3];

	[ContextMenu("Cache")]
	void Cache ()
	{
		base.Cache ();
	}

    /// <summary>
    /// The fields the tap handlers use are assigned only here, so Init has to finish before any of
    /// those handlers runs.
    /// </summary>
    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("最深部");
        GetStageGroup.ActiveStage("Room01");
        btn01off = UpScreenGroup.GetUpObject("Btn01OffSt03");
        btn02off = UpScreenGroup.GetUpObject("Btn02OffSt03");
        btn03off = UpScreenGroup.GetUpObject("Btn03OffSt03");
        btn04off = UpScreenGroup.GetUpObject("Btn04OffSt03");
        boxblack = UpScreenGroup.GetUpObject("CaseBlackSt03");
        darkobj = StageGroup.GetStageObject("ケース暗St03");
        moviecheck = UpScreenGroup.GetUpObject ("MovieAdCheck");
        canrecover = StageGroup.GetStageObject("回復St03");
        trumpobj = UpScreenGroup.GetUpObject("TrumpobjSt03");

		// The pickup stays hidden when the stored scene ID is 3. One key holds a single ID, so
		// taking the item in another stage overwrites it and this one shows again.
		if (PlayerPrefs.GetInt ("回復アイテム", 0) == 3) {
			canrecover.SetActive (false);
		}

        yield return null;
    }
    
    /// <summary>
    /// Hides the bottom toolbar and sets IsObjColl for the length of the base fade. It then shows
    /// both banners and hides the icon only when an AdManager instance exists, and hands over to
    /// IEventStart, which undoes the toolbar and IsObjColl changes.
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
        // Waits until the clear text has finished sending, then hides the text window and
        // up-screen close buttons and starts the clear event.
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
    }

    public void TapCaseRoom02St03()
    {
        // The text depends on 電気つけた, which only the power 3 success in TapCaseBlackSt03 sets.
        GetUpScreen.OnUpScreen("WallBoxRoom02St03", true);
        if(!Session.GetBoolean("電気つけた", false))
        {
            AddToStartStageTextSend("ケース", 0f, false, true, null, null);
        }
        else
        {
            AddToStartStageTextSend("電気", 0f, false, true, null, null);
        }

    }

    public void TapCaseBlackSt03()
    {
        // Nothing runs while GetPsi.handon is true, including the timers and the gauge message.
        if (!GetPsi.handon)
        {
            // A power is spent only when Point is positive. The collider is disabled first, so
            // repeat taps are dropped until ColOn restores it.
            if (PlayerPrefs.GetInt("Point", 0) > 0)
            {
                boxblack.GetComponent<Collider2D>().enabled = false;
                GetPsi.PsiUse();
                // Power 3 is the only success: it fades the black cover, hides the dark stage
                // object, sets 電気つけた for TapCaseRoom02St03 and enables the trump object's
                // collider.
                if (GetPsi.selectpsi == 3)
                {
                    boxblack.GetComponent<TweenAlpha>().PlayForward();
                    darkobj.SetActive(false);
                    AddToStartStageTextSend("電気", 0f, false, true, null, null);
                    GetUpScreen.IsCloseButton = false;
                    Session.SetBoolean("電気つけた", true);

                    trumpobj.GetComponent<Collider2D>().enabled = true;
                }
                else if (GetPsi.selectpsi != 0)
                {
                    // Any other nonzero power is a miss, and selectpsi 0 falls through with no
                    // message.
                    GetUpScreen.IsCloseButton = false;
                    StartCoroutine(PsiMiss());
                }
            }
            else if (GetPsi.selectpsi != 0)
            {
                AddToStartCommonTextSend("超能力ゲージ0", 0f, false, true, null, null);
            }
            // Both timers start on every tap that passes the handon check, whether or not a power
            // worked. The close button returns after 2.5 s and the collider after 3 s, so the
            // close button is back 0.5 s before the case can be tapped again.
            StartCoroutine(Clairvoyance());
            StartCoroutine(ColOn());
        }
    }

    IEnumerator ColOn()
    {
        yield return new WaitForSeconds(3f);
        boxblack.GetComponent<Collider2D>().enabled = true;
    }

    IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(2.5f);
        GetUpScreen.IsCloseButton = true;
    }

    /// <summary>
    /// Reads selectpsi only after the 1 s delay, so the message follows the value at that moment;
    /// values other than 1 and 2 show nothing.
    /// </summary>
    IEnumerator PsiMiss()
    {
        yield return new WaitForSeconds(1f);
        if (GetPsi.selectpsi == 1)
        {
            AddToStartStageTextSend("透視", 0f, false, true, null, null);
        }
        else if (GetPsi.selectpsi == 2)
        {
            AddToStartStageTextSend("念動力", 0f, false, true, null, null);
        }
    }

    public void TapTrumpSt03()
    {
        GetUpScreen.SelectUpScreenClose("TrumpSt03");
        GetUpScreen.OnUpScreen("TrumpSt03", true);
        AddToStartStageTextSend("トランプ", 0f, false, true, null, null);
    }

    public void TapDrawerRoom03St03()
    {
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St03", true);
        AddToStartCommonTextSend("チェスト", 0f, false, true, null, null);
    }

    public void TapUpDrawerOpenRoom03St03()
    {
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerCloseRoom03St03");
        GetUpScreen.OnUpScreen("DrawerCloseRoom03St03", true);
    }

    /// <summary>
    /// Until the code is solved, each tap reopens the lock screen, shows all four buttons and
    /// clears btncnt, so any partial entry is discarded.
    /// </summary>
    public void TapTopDrawerRoom03St03()
    {
        if (!Session.GetBoolean("テンキーOK", false))
        {
            GetUpScreen.SelectUpScreenClose("LockSt03");
            GetUpScreen.OnUpScreen("LockSt03", true);
            AddToStartCommonTextSend("入力装置", 0f, false, true, null, null);
            btn01off.SetActive(true);
            btn02off.SetActive(true);
            btn03off.SetActive(true);
            btn04off.SetActive(true);
            btncnt = 0;
        }
        else
        {
            AudioController.Play("drawer");
            GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St03");
            GetUpScreen.OnUpScreen("DrawerOpenRoom03St03", true);
        }
    }

    /// <summary>
    /// Each digit button hides its own off object, writes its digit at index btncnt and moves the
    /// counter on. ButtonCheck acts only once three digits are in.
    /// </summary>
    public void TapButton01()
    {
        AudioController.Play("btn");
        btn01off.SetActive(false);
        btns[btncnt] = "1";
        btncnt++;
        ButtonCheck();
    }

    public void TapButton02()
    {
        AudioController.Play("btn");
        btn02off.SetActive(false);
        btns[btncnt] = "2";
        btncnt++;
        ButtonCheck();
    }

    public void TapButton03()
    {
        AudioController.Play("btn");
        btn03off.SetActive(false);
        btns[btncnt] = "3";
        btncnt++;
        ButtonCheck();
    }

    public void TapButton04()
    {
        AudioController.Play("btn");
        btn04off.SetActive(false);
        btns[btncnt] = "4";
        btncnt++;
        ButtonCheck();
    }

    public void ButtonCheck()
    {
        if (btncnt == 3)
        {
            // Example: pressing 3, 4, 2 fills btns with "3", "4", "2" and succeeds. Pressing 1, 4,
            // 2 fails, which shows all buttons again and sets btncnt back to 0.
            if (btns[0] == "3" && btns[1] == "4" && btns[2] == "2")
            {
                AudioController.Play("open");
                btn01off.SetActive(false);
                btn02off.SetActive(false);
                btn03off.SetActive(false);
                btn04off.SetActive(false);
                AddToStartCommonTextSend("入力正解", 0f, false, true, null, null);
                // With the flag set, later TapTopDrawerRoom03St03 calls open the drawer directly
                // instead of the lock.
                Session.SetBoolean("テンキーOK", true);
                // The drawer screen opens 1 s after the success sound and text start.
                StartCoroutine(InputOK());
            }
            else
            {
                AudioController.Play("ng");
                btn01off.SetActive(true);
                btn02off.SetActive(true);
                btn03off.SetActive(true);
                btn04off.SetActive(true);
                btncnt = 0;
                AddToStartCommonTextSend("入力不正解", 0f, false, true, null, null);
            }
        }
    }

    private IEnumerator InputOK()
    {
        yield return new WaitForSeconds(1f);
        AudioController.Play("drawer");
        GetUpScreen.SelectUpScreenClose("DrawerOpenRoom03St03");
        GetUpScreen.OnUpScreen("DrawerOpenRoom03St03", true);
    }

    public void TapClearItemSt03()
    {
        GetUpScreen.SelectUpScreenClose("ClearItemSt03");
        GetUpScreen.OnUpScreen("ClearItemSt03", true);
        // The clear sequence starts as a coroutine once the clear item's up screen is shown.
        StartCoroutine(IStageClear());
    }

    public void TapEnergyChageButton()
    {
        // Activates moviecheck; TapChageNo deactivates it again.
        moviecheck.SetActive (true);
    }

    public void TapChageNo()
    {
        moviecheck.SetActive (false);
    }

    /// <summary>
    /// Gives the energy drink, hides the stage pickup and stores the active scene ID under 回復アイテム.
    /// Init compares that ID with 3 on the next load.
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
