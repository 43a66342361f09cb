/*
 * Runs a second room stage in which a psychic-power ball puzzle uncovers a clear card. It has no
 * tutorial: IFade locks the toolbar and stage taps, fades in, shows banners and then goes straight
 * to IEventStart to unlock them. On the shelf, power selection 2 plays the ball animation. The
 * ball's AddEventDelegate component then calls TweenEnd, which hides the glass cover and sets
 * たまころがしOK. The card's collider is enabled by Clairvoyance, after which tapping the card runs the
 * stage clear.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameManager02 : BaseGameManager
{
    [SerializeField]
    private GameObject tutorial_start;

    /// <summary>
    /// Its collider is enabled only by Clairvoyance.
    /// </summary>
    GameObject itemcard;
    Animator ballanima;
    GameObject glass;
    GameObject moviecheck;
    GameObject canrecover;
    int stagenum;

    [ContextMenu("Cache")]
    private new void Cache()
    {
        base.Cache();
    }

    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("最深部");

        GetStageGroup.ActiveStage("Room01");
        itemcard = UpScreenGroup.GetUpObject("CardSt02");
        ballanima = UpScreenGroup.GetUpObject("BallSt02").GetComponent<Animator>();
        // Registers TweenEnd with the ball's AddEventDelegate component; that registration is the
        // only path to TweenEnd in this class.
        ballanima.GetComponent<AddEventDelegate>().AddEvent(new EventDelegate.Callback(TweenEnd));
        glass = UpScreenGroup.GetUpObject("CoverSt02");
        moviecheck = UpScreenGroup.GetUpObject("MovieAdCheck");
        canrecover = StageGroup.GetStageObject("回復St02");
        // Same pickup check as the other stage, but here a stored value of 2 hides it.
        if (PlayerPrefs.GetInt("回復アイテム") == 2)
        {
            canrecover.SetActive(false);
        }
        yield return null;
    }

    protected override IEnumerator IFade()
    {
        //ツールバー
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        //ステージタップ
        GetStageGroup.IsObjColl = true;

        yield return StartCoroutine(base.IFade());

        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.BannerShow("上段バナー");
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }

        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.IconHide();
        }

        // With no tutorial panel, the locks are released as soon as the fade ends.
        yield return StartCoroutine(IEventStart());
    }

    IEnumerator IEventStart()
    {
        //ツールバー
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);

        //ステージタップ
        GetStageGroup.IsObjColl = false;

        yield return null;
    }

    /// <summary>
    /// ステージクリアイベント
    /// </summary>
    IEnumerator IStageClear()
    {
        yield return StartCoroutine(GetStageTextSend("ステージクリア"));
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
        base.ItemUpScreen(itembox);
    }

    /// <summary>
    /// The shelf text depends on whether TweenEnd has set たまころがしOK.
    /// </summary>
    public void TapWallShelfSt02()
    {
        GetUpScreen.OnUpScreen("WallShelfRoom02St02");
        if(Session.GetBoolean("たまころがしOK", false))
        {
            AddToStartStageTextSend("ケース開く");
        }
        else
        {
            AddToStartStageTextSend("装置");
        }
        
    }

    /// <summary>
    /// Unlike the envelope, this has no Session guard, only GetPsi.handon. With points, selection 2
    /// shows its text and starts BallMove; selections 1 and 3 go to PsiMiss. With no points, a
    /// chosen power shows the gauge-zero text.
    /// </summary>
    public void TapUpWallShelf()
    {
        if (!GetPsi.handon)
        {
            if(PlayerPrefs.GetInt("Point") > 0)
            {
                glass.GetComponent<Collider2D>().enabled = false;
                GetPsi.PsiUse();
                if (GetPsi.selectpsi == 2)
                {
                    GetUpScreen.IsCloseButton = false;
                    AddToStartStageTextSend("念動力");
                    StartCoroutine(BallMove());
                }
                else if (GetPsi.selectpsi != 0)
                {
                    GetUpScreen.IsCloseButton = false;
                    StartCoroutine(PsiMiss());
                }
            }
            else if (GetPsi.selectpsi != 0)
            {
                AddToStartCommonTextSend("超能力ゲージ0");
            }
            // On every tap that passes the guard, the close button returns and the card collider
            // is enabled after 3.5 s, and the glass collider returns after 3 s.
            StartCoroutine(Clairvoyance());
            StartCoroutine(ColOn());
        }

    }

    IEnumerator ColOn()
    {
        yield return new WaitForSeconds(3f);
        glass.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// With selection 2, the timeline is: 3.5 s from this call, at 1 s BallMove clears the close
    /// button and starts a second Clairvoyance, which ends at 4.5 s.
    /// </summary>
    IEnumerator Clairvoyance()
    {
        yield return new WaitForSeconds(3.5f);
        GetUpScreen.IsCloseButton = true;
        itemcard.GetComponent<Collider2D>().enabled = true;
    }

    IEnumerator BallMove()
    {
        yield return new WaitForSeconds(1f);
        ballanima.Play("BallAnima");
        GetUpScreen.IsCloseButton = false;
        StartCoroutine(Clairvoyance());
    }

    /// <summary>
    /// The messages cover the two wrong powers here, 1 and 3; selection 2 is handled by BallMove
    /// instead.
    /// </summary>
    IEnumerator PsiMiss()
    {
        yield return new WaitForSeconds(1f);
        if (GetPsi.selectpsi == 1)
        {
            AddToStartStageTextSend("透視");
        }
        else if (GetPsi.selectpsi == 3)
        {
            AddToStartStageTextSend("電気");
        }
    }

    /// <summary>
    /// Hides the glass cover and records the puzzle in Session so the shelf later shows its opened
    /// text.
    /// </summary>
    public void TweenEnd()
    {
        glass.SetActive(false);
        AddToStartStageTextSend("スイッチ押す");
        Session.SetBoolean("たまころがしOK", true);
    }

    public void TapCardSt02()
    {
        GetUpScreen.SelectUpScreenClose("ClearItemSt02");
        GetUpScreen.OnUpScreen("ClearItemSt02");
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
    /// Same pickup record as the other stage: the active scene ID is stored under 回復アイテム for each
    /// stage's Init to compare.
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
