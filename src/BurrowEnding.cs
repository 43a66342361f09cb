/*
 * Plays a tap-driven ending sequence, then a result panel with follow-up buttons. Start plays the
 * music and shows the two banners when an ad manager exists. It then waits for any camera fade to
 * finish and shows the skip button if the ending was seen before. Each tap on the trigger runs one
 * scripted step of Advance, and the trigger's collider comes back on half a second later. After
 * the last step the next tap plays the closing tween, and SlideTweenEnd then opens the result
 * panel. GoToResult and GoHome both set the seen flag that Start reads on later visits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BurrowEnding : MonoBehaviour
{
    [SerializeField]
    private float duration;
    [SerializeField]
    private UI2DSprite buttontrigger;
    [SerializeField]
    private UI2DSprite skipButton;

    /// <summary>
    /// Stays 0 until script step 12 runs, then becomes 1; OnTrigger reads it to choose between
    /// advancing and playing the closing tween.
    /// </summary>
    int counter = 0;
    /// <summary>
    /// Index of the next scripted step in Advance; each case from 0 to 12 raises it by one.
    /// </summary>
    int i = 0;
    /// <summary>
    /// Set by GoHome so that repeated taps start only one scene change; nothing in this class
    /// clears it.
    /// </summary>
    bool istap = false;

    [SerializeField]
    private TweenAlpha tweenslide;
    [SerializeField]
    private TweenAlpha resultPanel;

    [SerializeField]
    private List<GameObject> slidesobj = new List<GameObject>();

    [SerializeField]
    private List<GameObject> characters = new List<GameObject>();

    [SerializeField]
    private List<TweenAlpha> slideTween = new List<TweenAlpha>();

    [SerializeField]
    private List<GameObject> labels = new List<GameObject>();

    [SerializeField]
    private GameObject resultbase;

    [SerializeField]
    private GameObject resultEnd;

    [SerializeField]
    private List<GameObject> resultbuttons = new List<GameObject>();

    int eventNo = 1;

    IEnumerator Start()
    {
        AudioController.PlayMusic("title_OP_ED");
        UnityEngine.Debug.Log(Singleton<AdManager>.Instance);
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.BannerShow("上段バナー");
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }

        // The fade lock is released first, and the wait stops on the first frame
        // CameraFade.IsActive is false; only after that can the skip button appear.
        CameraFade.IsFadeLock = false;
        yield return new WaitWhile(() => CameraFade.IsActive);

        // GoToResult and GoHome write this key as 1; any other value, or no key, counts as not
        // seen.
        var isShownOP = PlayerPrefs.GetInt("一度EDみてるぅ", 0) == 1;

        if (isShownOP)
        {
            skipButton.SetActive(true);
        }
    }

    public void OnTrigger()
    {
        // The collider stays off until Advance's delayed TriggerON turns it back on, so taps made
        // during a step are ignored; on the tween path nothing here turns it back on.
        buttontrigger.ColliderOff();
        // Example: taps 1 to 13 run steps 0 to 12, and step 12 sets counter to 1, so tap 14 plays
        // tweenslide instead.
        if (counter >= 1)
        {
            tweenslide.PlayForward();
        }
        else
        {
            Advance();
        }
    }

    public void SlideTweenEnd()
    {
        GoToResult();
    }

    void Advance()
    {
        buttontrigger.ColliderOff();
        // Each case hides the current label and shows the next one; steps 4, 6 and 8 also change
        // the slide, step 7 only plays a slide tween, and steps 0 and 1 show and hide the first
        // character.
        switch (i)
        {
            case 0:
                slidesobj[0].SetActive(true);
                labels[0].SetActive(false);
                labels[1].SetActive(true);
                characters[0].SetActive(true);
                i++;
                break;
            case 1:
                labels[1].SetActive(false);
                labels[2].SetActive(true);
                characters[0].SetActive(false);
                i++;
                break;
            case 2:
                labels[2].SetActive(false);
                labels[3].SetActive(true);
                i++;
                break;
            case 3:
                labels[3].SetActive(false);
                labels[4].SetActive(true);
                i++;
                break;
            case 4:
                slideTween[0].PlayForward();
                slidesobj[0].SetActive(false);
                slidesobj[1].SetActive(true);
                i++;
                break;
            case 5:
                labels[4].SetActive(false);
                labels[5].SetActive(true);
                i++;
                break;
            case 6:
                slidesobj[1].SetActive(false);
                characters[1].SetActive(true);
                labels[5].SetActive(false);
                labels[6].SetActive(true);
                i++;
                break;
            case 7:
                slideTween[1].PlayForward();
                i++;
                break;
            case 8:
                slidesobj[2].SetActive(true);
                labels[6].SetActive(false);
                labels[7].SetActive(true);
                i++;
                break;
            case 9:
                labels[7].SetActive(false);
                labels[8].SetActive(true);
                i++;
                break;
            case 10:
                labels[8].SetActive(false);
                labels[9].SetActive(true);
                i++;
                break;
            case 11:
                labels[9].SetActive(false);
                labels[10].SetActive(true);
                i++;
                break;
            case 12:
                labels[10].SetActive(false);
                labels[11].SetActive(true);
                i++;
                // This is the only place counter rises, which makes this the last step OnTrigger
                // will run.
                counter++;
                break;
            default:
                break;
        }

        // Runs after every case, including default, so the trigger is always re-enabled after 0.5
        // seconds; Invoke finds the method by its string name, so renaming TriggerON means
        // changing this string too.
        this.Invoke("TriggerON", 0.5f);
    }

    public void TriggerON()
    {
        buttontrigger.ColliderOn();
    }

    public void GoHome()
    {
        // Ignored while a fade runs or once a tap has been taken.
        if (CameraFade.IsActive || istap)
            return;
        istap = true;
        // HasKey means the flag is written only once; later calls leave it unchanged.
        if (!PlayerPrefs.HasKey("一度EDみてるぅ"))
        {
            PlayerPrefs.SetInt("一度EDみてるぅ", 1);
        }
        StartCoroutine(ISceneChange("Title"));
    }

    void GoToResult()
    {
        resultPanel.PlayForward();
        if (!PlayerPrefs.HasKey("一度EDみてるぅ"))
        {
            PlayerPrefs.SetInt("一度EDみてるぅ", 1);
        }
    }

    /// <summary>
    /// The collider is turned off first so the scripted steps cannot run behind the result panel.
    /// </summary>
    public void SkipButton()
    {
        buttontrigger.ColliderOff();
        GoToResult();
    }

    public void OnResultTopYesButton()
    {
        // Slot 0 is the first question; Yes replaces it with slot 1 and No replaces it with slot
        // 2.
        resultbuttons[0].SetActive(false);
        resultbuttons[1].SetActive(true);
    }

    public void OnResultTopNoButton()
    {
        resultbuttons[0].SetActive(false);
        resultbuttons[2].SetActive(true);
    }

    public void OnResultNo()
    {
        // Both answer panels are hidden, whichever one is showing, before the base view is swapped
        // for the end view.
        resultbuttons[1].SetActive(false);
        resultbuttons[2].SetActive(false);
        resultEnd.SetActive(true);
        resultbase.SetActive(false);
    }

    /// <summary>
    /// シーン遷移器
    /// </summary>
    /// <param name="scenename"></param>
    /// <returns></returns>
    IEnumerator ISceneChange(string scenename = "")
    {
        // If a fade is already running this returns without sound or scene change; istap stays set
        // either way.
        if (CameraFade.IsActive)
        {
            yield break;
        }

        var audio = AudioController.Play("itemget");
        // Waiting for the clip's length lets the sound finish before the fade starts.
        yield return new WaitForSeconds(audio.clipLength);
        // The fade is locked before the transition, and Start releases that lock again in the next
        // scene.
        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans (0.5f, scenename);
    }

    public void OnReview()
    {
        // The server log and the sound-then-open coroutine are started together, so the URL does
        // not wait for the log to finish.
        var reviewData = new PririVan.PostData("review", 1);
        StartCoroutine(PririVan.DataTransmission.LogToServer(false, reviewData));
        StartCoroutine(IReview());
    }

    IEnumerator IReview()
    {
        var audio = AudioController.Play("itemget");
        yield return new WaitForSeconds(audio.clipLength);
        // The URL is read from PlayerPrefs at the moment of opening.
        Application.OpenURL(PlayerPrefs.GetString("reviewurl"));
    }

    public void OnReport()
    {
        var reportData = new PririVan.PostData("report", 1);
        StartCoroutine(PririVan.DataTransmission.LogToServer(false, reportData));
        StartCoroutine(IReport());
    }

    IEnumerator IReport()
    {
        var audio = AudioController.Play("itemget");
        yield return new WaitForSeconds(audio.clipLength);
        var email = "feedback@mail.example";
        var subject = PublicMethod.StringBuild("ゲームの改善点など");
        // The subject goes through MyEscapeURL before it is placed after "?subject=" in the mailto
        // link.
        subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));
        var url = PublicMethod.StringBuild("mailto:", email, "?subject=", subject);
        Application.OpenURL(url);
    }
}
