/*
 * Shows a server-hosted hint page through the WebViewObject on the same GameObject, with an
 * optional frame object. Awake initialises the web view and hides the frame. Start measures the
 * top margin from where this transform appears under the UI camera. Init(id) loads the page once.
 * Show and Hide toggle visibility, running optional coroutine delegates after showing or before
 * hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

[RequireComponent(typeof(WebViewObject))]
public class HintWebView : MonoBehaviour
{
    [SerializeField]
    private GameObject frame;

    [SerializeField]
    private bool isanswer = true;

    /// <summary>
    /// Visibility is stored in the static IsView, falling back to false when there is no web view;
    /// the frame always follows the stored value.
    /// </summary>
    public bool IsVisibility
    {
        get
        {
            return IsView;
        }
        set
        {
            IsView = value;

            if (webviewobj != null)
            {
                webviewobj.SetVisibility(value);
            }
            else
            {
                IsView = false;
            }

            if (frame != null)
            {
                frame.SetActive(IsView);
            }
        }
    }

    /// <summary>
    /// Static, so it reflects the most recent IsVisibility set on any instance.
    /// </summary>
    public static bool IsView { get; private set; }

    private WebViewObject webviewobj;

    private bool isinit = false;

    private int top;

    void Awake()
    {
        webviewobj = gameObject.GetComponent<WebViewObject>();

        if (webviewobj != null)
        {
            webviewobj.Init(msg =>
            {
                Debug.Log(string.Format("CallFromJS[{0}]", msg));
            });
        }
        if (frame != null)
        {
            frame.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {

        // Needs an object tagged UICamera. top is the pixel distance from the screen top to this
        // transform, e.g. screen height 1920 and p.y 1500 give 420. It is set only here, so Init
        // before Start uses a margin of 0.
        var uicamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        var p = uicamera.WorldToScreenPoint(transform.position);
        top = Mathf.CeilToInt((float)Screen.height - p.y);

    }

    public void Init(int id)
    {
        if (webviewobj != null && !isinit)
        {
            try
            {
                // Query carries a fixed os of android, the stage id, whether ads are enabled and
                // whether answers are allowed.
                string url = PublicMethod.StringBuild(ServerExamination.BaseURL, "/hint.php", "?os=", "android", "&stage=", id, "&adenable=", AdManager.IsAd ? "adon" : "adoff", "&answer=", isanswer ? "on" : "off");

                webviewobj.LoadURLWithData(url);

                try
                {
                    // isinit is set before SetMargins, so a failure there still blocks reloading.
                    // A failure in LoadURLWithData leaves it false, so Init can retry; all
                    // exceptions are swallowed.
                    isinit = true;
                    webviewobj.SetMargins(0, top, 0, 0);
                }
                catch (Exception)
                { }
            }
            catch (Exception)
            { }
        }
    }

    public Func<IEnumerator> show_delegate;
    public Func<IEnumerator> hide_delegate;

    public void Show()
    {
        IsVisibility = true;

        if (show_delegate != null)
        {
            StartCoroutine(IShowEventStart());
        }
    }

    IEnumerator IShowEventStart()
    {
        yield return StartCoroutine(show_delegate());
    }

    public void Hide()
    {
        StartCoroutine(IHideEventStart());
    }

    /// <summary>
    /// The hide delegate runs to completion before visibility is turned off.
    /// </summary>
    IEnumerator IHideEventStart()
    {
        if (hide_delegate != null)
        {
            yield return StartCoroutine(hide_delegate());
        }
        IsVisibility = false;
    }
}
