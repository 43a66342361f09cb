/*
 * Plays a second ending made of tapped slides and text typed out one character at a time, then
 * shows a result panel. Start plays the music, removes an unlock key when the stage progress key
 * is absent, and shows skip if this ending was seen. Each tap runs one step of the Advance
 * coroutine, chosen by counter from 0 to 3; once counter reaches 4, the next tap goes to the
 * result. The slide tween callbacks make labels visible and type them with ShowText, which uses
 * counter to pick the label it writes to. GoToResult sets the seen flag, and GoToHome repeats the
 * unlock-key check before loading the title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ending_01 : MonoBehaviour
{
    [SerializeField]
    private float duration;
    [SerializeField]
    private UI2DSprite trigger;
    [SerializeField]
    private UI2DSprite buttontrigger;

    /// <summary>
    /// Step index for Advance and the label selector for ShowText; it rises from 0 to 4.
    /// </summary>
    int counter = 0;
    /// <summary>
    /// Index of the labels3 entry that is showing, 0 or 1; step 3 advances it once.
    /// </summary>
    int j = 0;

    [SerializeField]
    private TweenPosition gradation_top;
    [SerializeField]
    private TweenPosition gradation_bottom;
    [SerializeField]
    private TweenAlpha resultPanel;

    [SerializeField]
    private List<GameObject> slides = new List<GameObject>();

    List<TweenAlpha> slideAlpha = new List<TweenAlpha>();

    [SerializeField]
    private List<GameObject> labels1 = new List<GameObject>();

    [SerializeField]
    private List<GameObject> labels2 = new List<GameObject>();

    [SerializeField]
    private List<GameObject> labels3 = new List<GameObject>();

    [SerializeField]
    private UI2DSprite skipButton;

    int eventNo = 1;

    /// <summary>
    /// Each pass writes the next longer prefix into the label and waits 0.01 seconds; example "abc"
    /// shows "a", "ab", then "abc" over about three waits. The label is picked by counter: 0 writes
    /// labels1[0], 1 writes labels2[0], 3 writes labels3[j], and any other value writes nothing.
    /// </summary>
    IEnumerator ShowText(string str)
    {
        char[] _char = str.ToCharArray();

        string hyouzi = "";//文字列
        for (int i = 0; i < _char.Length; i++)
        {
            hyouzi += _char[i];
            switch (counter)
            {
                case 0:
                    labels1[0].GetComponent<UILabel>().text = hyouzi;
                    break;
                case 1:
                    labels2[0].GetComponent<UILabel>().text = hyouzi;
                    break;
                case 3:
                    labels3[j].GetComponent<UILabel>().text = hyouzi;
                    break;
                default:
                    break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    void Start()
    {
        AudioController.PlayMusic("ED1");
        var ed1 = PlayerPrefs.GetInt("一度ED1みてるぅ", 0) == 1;

        // Without the progress key the unlock key is removed, both here and in GoToHome.
        if (!PlayerPrefs.HasKey("ステージ21進行可"))
        {
            PlayerPrefs.DeleteKey("ステー21_解放");
        }

        if (ed1)
        {
            skipButton.SetActive(true);
        }
    }

    public void OnTrigger()
    {
        trigger.ColliderOff();
        // Counter reaches 4 only on the second tap at step 3, so the tap after that opens the
        // result.
        if (counter >= 4)
        {
            GoToResult();
        }
        else
        {
            StartCoroutine(Advance());
        }
    }

    IEnumerator Advance()
    {
        trigger.ColliderOff();
        switch (counter)
        {
            case 0:
                // Slide 0 fades out through the reverse tween, and GradationEnd hides slides 0 to
                // 3 before slide 1 is turned back on.
                slides[0].GetComponent<TweenAlpha>().PlayReverse();
                GradationEnd();
                slides[1].SetActive(true);
                counter++;
                trigger.ColliderOn();
                break;
            case 1:
                slides[1].SetActive(false);
                slides[2].SetActive(true);
                counter++;
                trigger.ColliderOn();
                break;
            case 2:
                slides[2].SetActive(false);
                slides[3].SetActive(true);
                counter++;
                trigger.ColliderOn();
                break;
            case 3:
                // First tap at this step (j 0 to 1): label 0 is swapped for label 1 and typed out.
                // Second tap: slide 3 is replaced by slide 4 and counter becomes 4.
                if (j < 1)
                {
                    j++;
                    labels3[j - 1].SetActive(false);
                    labels3[j].SetActive(true);
                    string str03 = labels3[j].GetComponent<UILabel>().text;
                    // The coroutine waits here until typing ends, so the collider stays off until
                    // the whole text is shown.
                    yield return StartCoroutine(ShowText(str03));
                    trigger.ColliderOn();
                }
                else
                {
                    counter++;
                    slides[3].SetActive(false);
                    slides[4].SetActive(true);
                }
                trigger.ColliderOn();
                break;
            default:
                break;
        }

        yield return null;
    }

    public void GradationEnd()
    {
        slides[0].SetActive(false);
        slides[1].SetActive(false);
        slides[2].SetActive(false);
        slides[3].SetActive(false);
    }

    public void Slide1TweenEnd()
    {
        labels1[0].SetActive(true);
        var str01 = labels1[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str01));
    }

    public void Slide2TweenEnd()
    {
        labels2[0].SetActive(true);
        var str02 = labels2[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str02));
    }

    public void Slide3TweenEnd()
    {
        labels3[0].SetActive(true);
        var str03 = labels3[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str03));
    }

    void GoToResult()
    {
        slides[4].SetActive(false);
        resultPanel.PlayForward();

        if (!PlayerPrefs.HasKey("一度ED1みてるぅ"))
        {
            PlayerPrefs.SetInt("一度ED1みてるぅ", 1);
        }
    }

    public void SkipButton()
    {
        // The slide at the current counter index is hidden, so slides needs at least counter plus
        // one entries; at counter 4 that is slides[4].
        slides[counter].SetActive(false);
        trigger.ColliderOff();
        GoToResult();
    }

    public void GoToHome()
    {
        if (!PlayerPrefs.HasKey("ステージ21進行可"))
        {
            PlayerPrefs.DeleteKey("ステー21_解放");
        }

        // Loads the title through FadeManager, with 1 second given for each of the two timing
        // arguments.
        Singleton<FadeManager>.Instance.LoadLevel("Title", 1f, 1f);
    }
}
