/*
 * Drives a singleton dialogue window that shows lines of text, either whole or typed one character
 * at a time. It waits for a click between lines and then for the close button before handing
 * control back. TextSend is the coroutine that runs the whole sequence. The click handlers set
 * IsClick, and the close paths set isclose, which TextSend polls at each step so it can stop
 * early. Start must run before TextSend, because TextSend uses the stagegroup reference that Start
 * stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 表示窓
/// </summary>
public class TextWindow : Singleton<TextWindow>
{
    /// <summary>
    /// Root of the window. Its activeSelf is the IsActive state, and TextSend toggles its
    /// Collider2D to allow or block clicks on the frame.
    /// </summary>
    [SerializeField]
    private GameObject textwindow = null;

    /// <summary>
    /// Face objects indexed 0 to 5 by Plates. Any named face needs at least six entries here.
    /// </summary>
    [SerializeField]
    private List<GameObject> characters = new List<GameObject>();
    /// <summary>
    /// Shown only when the upper screen group is not up, which is checked at the start of each
    /// TextSend.
    /// </summary>
    [SerializeField]
    private GameObject character = null;

    [SerializeField]
    private UILabel textlabel = null;

    /// <summary>
    /// Set in Awake to the first UILabel found among the close button's children, in name order. It
    /// stays null if no child has one.
    /// </summary>
    private UILabel closebtn_label = null;

    [SerializeField]
    private GameObject closebtn = null;

    [SerializeField]
    private GameObject sendbtn = null;

    [SerializeField]
    private GameObject ui_collbg = null;

    [SerializeField]
    private GameObject next = null;

    /// <summary>
    /// Cached in Start. TextSend and the close paths use it to switch whether stage objects take
    /// input.
    /// </summary>
    private StageGroup stagegroup = null;
    /// <summary>
    /// Set by WindowClose and cleared at the start of TextSend. It is polled inside the line,
    /// character and wait loops so that a close in mid-text stops them.
    /// </summary>
    private bool isclose = false;
    private bool istextsend = false;

    private void Awake()
    {
        // Sorting children by name makes the chosen label independent of hierarchy order.
        foreach (var button in closebtn.transform.Cast<Transform>().OrderBy(t => t.name))
        {
            var label = button.GetComponent<UILabel>();
            if (label != null)
            {
                closebtn_label = label;
                break;
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        stagegroup = Singleton<StageGroup>.Instance;
        // Defaults to playing the close sound. OnTextWindowClose sets it back to true after each
        // use, so a caller can mute a single close by setting it false.
        IsCloseSound = true;
        // Forces the window hidden at startup. Through the IsActive setter this also hides the
        // close button and clears stage object collision.
        if (IsActive)
        {
            IsActive = false;
        }
    }

    public static bool IsLoad
    {
        get;
        private set;
    }

    /// <summary>
    /// テキストクローズサウンド
    /// </summary>
    public bool IsCloseSound
    {
        get;
        set;
    }

    /// <summary>
    /// 表示窓作動状態
    /// </summary>
    public bool IsPriorCloseActive
    {
        get;
        set;
    }

    /// <summary>
    /// テキスト完了イベント作動状態
    /// </summary>
    public bool IsActive
    {
        get
        {
            return textwindow.activeSelf;
        }

        set
        {
            var isact = value;
            textwindow.SetActive(isact);
            // Hiding the window also hides the close button and releases the stage objects'
            // collision flag. Showing it changes nothing else.
            if (!isact)
            {
                IsCloseButtonActive = false;
                if (stagegroup != null)
                {
                    stagegroup.IsObjColl = false;
                }
            }
        }
    }

    /// <summary>
    /// UIコリジョン
    /// </summary>
    public bool IsUICollid
    {
        get
        {
            return ui_collbg.activeSelf;
        }

        set
        {
            ui_collbg.SetActive(value);
        }
    }

    /// <summary>
    /// クリック受付状態
    /// </summary>
    public bool IsClick
    {
        // Set true by the click handlers. TextSend reads it to finish a typed line at once or to
        // leave its wait-for-click loop, and resets it after each line.
        get;
        set;
    }

    /// <summary>
    /// 閉じるボタン作動状態
    /// </summary>
    public bool IsCloseButtonActive
    {
        get
        {
            return closebtn.activeSelf;
        }

        set
        {
            closebtn.SetActive(value);
        }
    }

    /// <summary>
    /// 送るボタン作動状態
    /// </summary>
    public bool IsSendButtonActive
    {
        get
        {
            return sendbtn.activeSelf;
        }

        set
        {
            sendbtn.SetActive(value);
        }
    }

    /// <summary>
    /// テキスト
    /// </summary>
    public string TextLabel
    {
        get
        {
            return textlabel.text;
        }

        set
        {
            textlabel.text = value;
        }
    }

    /// <summary>
    /// イベント窓本体
    /// </summary>
    public GameObject Frame
    {
        get
        {
            return textwindow;
        }
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    public GameObject CloseButton
    {
        get
        {
            return closebtn;
        }
    }

    /// <summary>
    /// テキスト完了イベントビルド
    /// </summary>
    public IEnumerator TextSend(List<TextData.Data.Content.Line> textlist, float sendtime = 0, bool isend_uicoll = false, bool is_closebutton = true, Func<IEnumerator> startmethod = null, Func<IEnumerator> endmethod = null)
    {
        // Resets both buttons, blocks stage objects, enables the frame collider and clears the
        // text before any line is shown, so every call starts from an empty window.
        IsSendButtonActive = false;
        IsCloseButtonActive = false;
        if (Singleton<ItemManager>.Instance != null)
        {
            // Item collision is on unless isend_uicoll is true. It is set the same way again after
            // the last line and forced on at the very end.
            Singleton<ItemManager>.Instance.IsItemColl(!isend_uicoll);
        }
        stagegroup.IsObjColl = true;
        textwindow.GetComponent<Collider2D>().enabled = true;
        isclose = false;
        TextLabel = string.Empty;
        if (Singleton<UpScreenGroup>.Instance.IsUp)
        {
            character.SetActive(false);
        }
        else
        {
            character.SetActive(true);
        }
        // Opening the window hides the bottom toolbar. If the window was already open, the toolbar
        // is left as it is.
        if (!IsActive)
        {
            IsActive = true;
            Singleton<UIManager>.Instance.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        }

        //字目が無い場合
        if (textlist == null)
        {
            // A null list shows a message and ends the coroutine before startmethod runs, leaving
            // the window open with no close button.
            var msg = PublicMethod.StringBuild("テキストデータがありません ");
            TextLabel = msg;
            yield break;
        }

        if (startmethod != null)
        {
            // startmethod runs to completion once, before the first line.
            yield return StartCoroutine(startmethod());
        }
        for (var cnt = 0; cnt < textlist.Count; cnt++)
        {
            // The collider is switched off at the end of every line, so it is turned back on here
            // to let clicks skip this line's reveal.
            if (!textwindow.GetComponent<Collider2D>().enabled)
            {
                textwindow.GetComponent<Collider2D>().enabled = true;
            }
            var linedata = textlist[cnt];
            var linetext = linedata.text;

            // The face is applied before the close check, so even a line that is about to be
            // abandoned updates the face objects.
            Plates(linedata);
            //ここで閉じられるかどうか
            if (isclose)
            {
                TextLabel = string.Empty;
                if (stagegroup.IsObjColl)
                {
                    stagegroup.IsObjColl = false;
                }
                break;
            }

            if (linedata.LinestartAction != null)
            {
                linedata.LinestartAction();
            }

            // IsLine lines appear whole. Other lines are typed one character per sendtime seconds:
            // with sendtime 0.05 and a 20-character line, the reveal takes about one second unless
            // a click arrives first.
            if (linedata.IsLine)
            {
                TextLabel = linetext;
            }
            else
            {
                for (var wordcnt = 0; wordcnt < linetext.Length; wordcnt++)
                {
                    TextLabel += linetext[wordcnt];

                    //ここで閉じられるかどうか
                    if (isclose)
                    {
                        TextLabel = string.Empty;
                        if (stagegroup.IsObjColl)
                        {
                            stagegroup.IsObjColl = false;
                        }
                        break;
                    }

                    //テキスト読了
                    if (IsClick)
                    {
                        TextLabel = linetext;
                        break;
                    }
                    yield return new WaitForSeconds(sendtime);
                }
            }
            // The click that skipped the reveal is consumed here so it does not also advance past
            // the line.
            IsClick = false;

            //テキスト完了イベント
            if (!linedata.IsLine)
            {
                if (cnt < textlist.Count - 1)
                {
                    IsSendButtonActive = true;
                }
                else
                {
                    IsSendButtonActive = false;
                }
            }
            else
            {
                IsSendButtonActive = true;
                textwindow.GetComponent<Collider2D>().enabled = false;
            }

            // On the last line the send button is hidden and IsClick is preset to true. With three
            // lines, cnt 2 reaches this branch, so the wait loop below falls straight through.
            if (cnt >= textlist.Count - 1)
            {
                if (Singleton<ItemManager>.Instance != null)
                {
                    Singleton<ItemManager>.Instance.IsItemColl(!isend_uicoll);
                }
                IsSendButtonActive = false;
                IsClick = true;
            }
            // The frame collider is off for every line during the wait, so frame clicks are
            // blocked until the next line switches it back on.
            textwindow.GetComponent<Collider2D>().enabled = false;

            if (linedata.LineendAction != null)
            {
                linedata.LineendAction();
            }

            // A line-end coroutine is awaited in full. Otherwise one frame is yielded before the
            // wait.
            if (linedata.LineendCoroutine != null)
            {
                yield return StartCoroutine(linedata.LineendCoroutine());
            }
            else
            {
                yield return null;
            }

            //クリックする迄待つ
            while (!IsClick)
            {
                if (isclose)
                {
                    TextLabel = string.Empty;
                    if (stagegroup.IsObjColl)
                    {
                        stagegroup.IsObjColl = false;
                    }
                    break;
                }
                yield return null;
            }
            IsSendButtonActive = false;
            // Text is cleared between lines, but the last line stays visible while the close
            // button is shown.
            if (cnt < textlist.Count - 1)
            {
                TextLabel = string.Empty;
            }
            IsClick = false;

            // ClickEvent runs after the click for this line and before the next line starts.
            if (linedata.ClickEvent != null)
            {
                yield return StartCoroutine(linedata.ClickEvent());
            }
        }

        // endmethod runs once after all lines, or after an early stop.
        if (endmethod != null)
        {
            yield return StartCoroutine(endmethod());
        }
        else
        {
            yield return null;
        }

        // The close button is shown unless the upper screen is up.
        if (Singleton<UpScreenGroup>.Instance.IsUp)
        {
            IsCloseButtonActive = false;
        }
        else
        {
            IsCloseButtonActive = true;
        }
        yield return null;
        
        // When is_closebutton is true, this waits until something hides the close button.
        // WindowClose does this through the IsActive setter.
        if (is_closebutton)
        {
            while (IsCloseButtonActive)
            {
                yield return null;
            }
        }

        // WindowClose sets IsCloseButton, so after a close this also waits until the upper screen
        // group's IsUpScreen clears.
        if (Singleton<UpScreenGroup>.Instance.IsCloseButton)
        {
            while (Singleton<UpScreenGroup>.Instance.IsUpScreen)
            {
                yield return null;
            }
        }

        // Item collision is turned back on whatever isend_uicoll was.
        IsPriorCloseActive = false;
        if (Singleton<ItemManager>.Instance != null)
        {
            Singleton<ItemManager>.Instance.IsItemColl(true);
        }
    }

    private void Plates(TextData.Data.Content.Line linedata)
    {
        var typeid = 0;
        if (linedata.pointtype == TextPlate.PointType.Right)
        {
            typeid = 1;
        }
        //表情
        switch (linedata.face)
        {
            case "普通":
                characters[0].SetActive(true);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                characters[3].SetActive(false);
                characters[4].SetActive(false);
                characters[5].SetActive(false);
                break;
            case "喜び":
                characters[0].SetActive(false);
                characters[1].SetActive(true);
                characters[2].SetActive(false);
                characters[3].SetActive(false);
                characters[4].SetActive(false);
                characters[5].SetActive(false);
                break;
            case "怒り":
                characters[0].SetActive(false);
                characters[1].SetActive(false);
                characters[2].SetActive(true);
                characters[3].SetActive(false);
                characters[4].SetActive(false);
                characters[5].SetActive(false);
                break;
            case "困る":
                characters[0].SetActive(false);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                characters[3].SetActive(true);
                characters[4].SetActive(false);
                characters[5].SetActive(false);
                break;
            case "眠る":
                characters[0].SetActive(false);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                characters[3].SetActive(false);
                characters[4].SetActive(true);
                characters[5].SetActive(false);
                break;
            case "笑顔":
                characters[0].SetActive(false);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                characters[3].SetActive(false);
                characters[4].SetActive(false);
                characters[5].SetActive(true);
                break;
            case "無":
                characters[0].SetActive(false);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                characters[3].SetActive(false);
                characters[4].SetActive(false);
                characters[5].SetActive(false);
                break;
        }

        // The plate is applied only when a plate name other than the none value is given and the
        // point type is not None.
        if (string.IsNullOrEmpty(linedata.platename) || linedata.platename == "無")
        {
            return;
        }

        if (linedata.pointtype == TextPlate.PointType.None)
        {
            return;
        }

        AppliSetting(linedata.platename);
    }

    private void AppliSetting(string platename)
    {
    }

    /// <summary>
    /// テキスト送るボタン
    /// </summary>
    public void OnTextWindowFrame()
    {
        // Only sets the flag. TextSend decides whether it skips typing or ends the wait.
        IsClick = true;
    }

    /// <summary>
    /// 次のテキストへ送るボタン
    /// </summary>
    public void OnNextText()
    {
        // Plays the confirm sound before setting IsClick, which TextSend consumes.
        AudioController.Play("ok");
        IsClick = true;
    }

    /// <summary>
    /// テキスト読み上げ終了
    /// </summary>
    public void OnTextWindowClose()
    {
        // A false IsCloseSound mutes only this close, because it is restored to true right after.
        if (IsCloseSound)
        {
            AudioController.Play("back");
        }
        IsCloseSound = true;
        // WindowClose is called with false, and the bottom toolbar is shown again afterwards.
        WindowClose(false);
        Singleton<UIManager>.Instance.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
    }

    /// <summary>
    /// 表示窓終了
    /// </summary>
    public void TextWindowClose(bool isobjcoll, bool issound = true)
    {
        // Does nothing when the window is already hidden, so a repeat call neither plays the sound
        // nor runs WindowClose again.
        if (!IsActive)
        {
            return;
        }

        if (issound)
        {
            AudioController.Play("back");
        }

        WindowClose(isobjcoll);
    }

    /// <summary>
    /// 表示窓終了
    /// </summary>
    /// <param name="isobjcoll"></param>
    private void WindowClose(bool isobjcoll)
    {
        textwindow.GetComponent<Collider2D>().enabled = true;
        if (stagegroup != null)
        {
            stagegroup.IsObjColl = isobjcoll;
        }

        // Setting isclose lets a running TextSend leave its loops at the next check. Hiding
        // through IsActive also hides the close button, which releases TextSend's final wait.
        isclose = true;
        IsActive = false;
        IsClick = false;
        TextLabel = string.Empty;
        // TextSend checks this flag before waiting on IsUpScreen.
        Singleton<UpScreenGroup>.Instance.IsCloseButton = true;
        if (Singleton<StageGroup>.Instance != null)
        {
            // In a location whose name contains the fixed marker, the bottom toolbar is shown. If
            // the upper screen is up, the check below hides it again, so the up state wins.
            if (Singleton<StageGroup>.Instance.Location.Contains("最深部"))
            {
                Singleton<UIManager>.Instance.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
            }
        }
        if (Singleton<UpScreenGroup>.Instance != null)
        {
            if (Singleton<UpScreenGroup>.Instance.IsUp)
            {
                Singleton<UIManager>.Instance.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
            }
        }
    }

    /// <summary>
    /// テキスト閉じる // テキスト読み上げ終了
    /// </summary>
    public void OnTextWindowObjClose()
    {
        // Hides the window without setting isclose, playing a sound or touching the toolbar, so a
        // running TextSend keeps waiting for a click.
        IsActive = false;
        IsClick = false;
        TextLabel = string.Empty;
    }
}
