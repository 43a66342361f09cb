/*
 * Manages the in-stage menu. Init must run first: it hides the menu, caches its three NGUI tweens
 * (alpha, width, height) and shows the current stage's label. OnMenu hides the toolbar and ads,
 * turns stage collision on and snapshots whether an up-screen or text window was open. It then
 * plays the tweens forward, whose finish callback shows the rectangle ad and close button. Closing
 * plays them in reverse with a finish callback that restores ads, hides the menu and re-arms the
 * opening callback. Collision is turned back off only if neither snapshot was set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Menu用マネージャー
/// </summary>
public class Menu : MonoBehaviour 
{

    /// <summary>
    /// メニュー用のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject menuobj;

    /// <summary>
    /// Background collider toggled together with menuobj by IsMenu.
    /// </summary>
    [SerializeField]
    private GameObject menubgcoll;

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [SerializeField]
    private GameObject closebutton;

    /// <summary>
    /// メインメニュー
    /// </summary>
    [SerializeField]
    private GameObject mainmenu;

    /// <summary>
    /// ヒント
    /// </summary>
    [SerializeField]
    private GameObject hint;

    /// <summary>
    /// ヒントのラベル
    /// </summary>
    [SerializeField]
    private GameObject hintlabel;

    /// <summary>
    /// ヒントボタン
    /// </summary>
    [SerializeField]
    private GameObject hintbtn;

    /// <summary>
    /// 答えを見るラベル
    /// </summary>
    [SerializeField]
    private GameObject answerlabel;

    /// <summary>
    /// 答えを見るボタン
    /// </summary>
    [SerializeField]
    private GameObject answerbtn;

    /// <summary>
    /// ヒント、答えのステージ番号
    /// </summary>
    [SerializeField]
    private List<GameObject> stage_label = new List<GameObject>();

    /// <summary>
    /// MenuUIの表示状態
    /// </summary>
    public bool IsMenu
    {
        get { return menuobj.activeSelf; }
        set 
        { 
            menuobj.SetActive(value);
            menubgcoll.SetActive(value);
        }
    }

    /// <summary>
    /// 閉じるボタンの表示状態
    /// </summary>
    public bool IsCloseButton
    {
        get { return closebutton.activeSelf; }
        set { closebutton.SetActive(value); }
    }
    
    /// <summary>
    /// Menuを開いた場合のPointManager
    /// </summary>
    [SerializeField]
    private PointManager pointmanager;

    /// <summary>
    /// Menuを開いた場合のTutorial
    /// </summary>
    [SerializeField]
    private Tutorial tutorial;

    /// <summary>
    /// 現在のステージ
    /// </summary>
    private int stage_number;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        if (IsMenu)
        {
            IsMenu = false;
        }
        
        // The tween components are only looked up here, so OnMenu or MenuClose before Init would
        // fail on null tweens.
        menu_tween = menuobj.GetComponent<TweenAlpha>();
        menu_tween_width = menuobj.GetComponent<TweenWidth>();
        menu_tween_height = menuobj.GetComponent<TweenHeight>();

        // Stage labels are 1-based against a 0-based list, e.g. stage 3 activates stage_label[2];
        // a stage of 0 or less activates none.
        stage_number = SceneMerge.GetActiveSceneID();

        if(stage_number >= 1)
        {
            stage_label[stage_number - 1].SetActive(true);
        }
    }

    private TweenAlpha menu_tween;
    private TweenWidth menu_tween_width;
    private TweenHeight menu_tween_height;
    
    /// <summary>
    /// Menuを開く
    /// </summary>
    public void OnMenu()
    {
        AudioController.Play("ok");
        menubgcoll.SetActive(true);
        
        // ツールバーの非表示
        UIManager.Instance.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
        
        IsMenu = true;

        // All three tweens get the same finish callback, so MenuTweenStartFinish can run once per
        // finishing tween; its steps give the same result when repeated.
        menu_tween.SetOnFinished(new EventDelegate.Callback(MenuTweenStartFinish));
        menu_tween_width.SetOnFinished(new EventDelegate.Callback(MenuTweenStartFinish));
        menu_tween_height.SetOnFinished(new EventDelegate.Callback(MenuTweenStartFinish));

        menu_tween.PlayForward();
        menu_tween_width.PlayForward();
        menu_tween_height.PlayForward();
        
        if (AdManager.Instance != null)
        {
            AdManager.Instance.BannerHide();
            AdManager.Instance.IconHide();
        }
        
        // 当たり判定をOnにする
        if (StageGroup.Instance != null)
        {
            StageGroup.Instance.IsObjColl = true;
        }

        if (UpScreenGroup.Instance != null)
        {
            // These snapshots are taken at open time and decide later whether closing may turn
            // stage collision off again.
            is_upscreen = UpScreenGroup.Instance.IsUpScreen;
        }

        if (TextWindow.Instance != null)
        {
            is_textwindow = TextWindow.Instance.IsActive;
        }
    }

    private bool is_upscreen;
    private bool is_textwindow;

    /// <summary>
    /// Menuを閉じる
    /// </summary>
    public void OnMenuClose()
    {
        MenuClose(true);

        // The toolbar choice checks the live state at close time rather than the snapshot: only
        // the top bar returns while an up-screen or text window is showing.
        if((UpScreenGroup.Instance != null && UpScreenGroup.Instance.IsUp) || (TextWindow.Instance != null && TextWindow.Instance.IsActive))
        {
            UIManager.Instance.GetToolBar.IsToolBarActive(ToolBar.Type.Top);
        }
        else
        {
            UIManager.Instance.GetToolBar.IsToolBarActive(ToolBar.Type.All);
        }

        if (AdManager.Instance != null)
        {   
            // An interstitial is requested on every close through this button.
            AdManager.Instance.InterstitialShow();
        }
    }

    public void OnHintClose()
    {
        AudioController.Play("ok");
    }

    /// <summary>
    /// isclose only controls the sound, so other callers can close the menu silently with the
    /// default false.
    /// </summary>
    public void MenuClose(bool isclose = false)
    {
        if (isclose)
        {
            AudioController.Play("ok");
        }

        if (AdManager.Instance != null)
        {
            AdManager.Instance.RectangleHide();
        }

        IsCloseButton = false;
        
        menu_tween.SetOnFinished(new EventDelegate.Callback(MenuTweenReverseFinish));
        menu_tween_width.SetOnFinished(new EventDelegate.Callback(MenuTweenReverseFinish));
        menu_tween_height.SetOnFinished(new EventDelegate.Callback(MenuTweenReverseFinish));

        menu_tween.PlayReverse();
        menu_tween_width.PlayReverse();
        menu_tween_height.PlayReverse();
        
        if (StageGroup.Instance != null)
        {
            // Collision goes off immediately on close unless an up-screen or text window was open
            // when the menu opened; the reverse-finish callback repeats this check.
            if (!is_upscreen && !is_textwindow)
            {
                StageGroup.Instance.IsObjColl = false;
            }
        }
    }

    void MenuTweenStartFinish()
    {
        if (AdManager.Instance != null)
        {
            AdManager.Instance.RectangleShow("レクタングル");
        }

        IsCloseButton = true;
    }

    void MenuTweenReverseFinish()
    {
        if (AdManager.Instance != null)
        {
            AdManager.Instance.BannerShow("上段バナー");
            AdManager.Instance.BannerShow("下段バナー");
            AdManager.Instance.IconShow("アイテムアイコン");
        }
        
        // 当たり判定をoffにする
        if (StageGroup.Instance != null)
        {
            if (!is_upscreen && !is_textwindow)
            {
                StageGroup.Instance.IsObjColl = false;
            }
        }

        IsMenu = false;

        // Points the tweens' finish callback back at the opening handler once the reverse
        // finishes.
        menu_tween.SetOnFinished(new EventDelegate.Callback(MenuTweenStartFinish));
        menu_tween_width.SetOnFinished(new EventDelegate.Callback(MenuTweenStartFinish));
        menu_tween_height.SetOnFinished(new EventDelegate.Callback(MenuTweenStartFinish));
    }

    /// <summary>
    /// Menu内のタイトルに戻るボタン
    /// </summary>
    public void OnTitle()
    {
        if (AdManager.Instance != null)
        {
            AdManager.Instance.RectangleHide();
        }

        StartCoroutine(ISceneChange("Title"));
    }

    /// <summary>
    /// Menu内のステージセレクトへ戻るボタン
    /// </summary>
    public void OnStageSelect()
    {
        // Presses are ignored while a camera fade is running.
        if (CameraFade.IsActive) { return; }
        AudioController.Play("ok");

        if (AdManager.Instance != null)
        {
            AdManager.Instance.IconHide();
        }

        StageClear.Instance.OnStageSelect();
    }

    /// <summary>
    /// 問題報告ボタン
    /// </summary>
    public void OnReport()
    {
        if (CameraFade.IsActive) { return; }
        AudioController.Play("ok");

        StageClear.Instance.OnReport();
    }

    public void OnMoreApp()
    {
        if (CameraFade.IsActive) { return; }
        if (AdManager.Instance != null)
        {
            AdManager.Instance.MoreAppShow();
        }
    }

    /// <summary>
    /// Waits the length of the "ok" sound so it finishes before the scene changes, then locks
    /// fading and runs a 0.5-second transition to the named scene.
    /// </summary>
    IEnumerator ISceneChange(string scenename = "")
    {
        if (CameraFade.IsActive) { yield break; }

        var audio = AudioController.Play("ok");

        yield return new WaitForSeconds(audio.clipLength);

        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans(0.5f, scenename);
    }
}
