/*
 * Runs an ending sequence as a tap-driven slideshow. Each tap on the trigger sprite goes through
 * OnTrigger, which turns the trigger's collider off and then either advances to the next slide or,
 * after the last slide, shows the result panel. The field counter is the slide index that Advance,
 * ShowText, SkipButton and GoToResult all read. The Slide*TweenEnd methods retype a slide's label
 * text one character at a time through ShowText. A PlayerPrefs flag, set the first time the result
 * panel appears, makes the skip button visible on later runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Ending_02 : MonoBehaviour
{

    int eventNo = 1;

    [SerializeField]
    float duration;

    [SerializeField]
    UI2DSprite trigger;
    [SerializeField]
    UI2DSprite buttontrigger;

    //背景
    [SerializeField]
    TweenPosition gradation_top;
    [SerializeField]
    TweenPosition gradation_bottom;

    //スライドリスト
    [SerializeField]
    List<GameObject> slides = new List<GameObject>();
    //カウントリスト
    List<TweenAlpha> slideAlpha = new List<TweenAlpha>();

    /// <summary>
    /// Index of the slide now on screen, from 0 up to 5. OnTrigger treats 5 or more as the end, so
    /// slides needs at least six entries.
    /// </summary>
    int counter = 0;
    int j = 0;

    [SerializeField]
    List<GameObject> labels1 = new List<GameObject>();
    [SerializeField]
    List<GameObject> labels2 = new List<GameObject>();
    [SerializeField]
    List<GameObject> labels4 = new List<GameObject>();
    [SerializeField]
    List<GameObject> labels5 = new List<GameObject>();

    [SerializeField]
    TweenAlpha resultPanel;
    [SerializeField]
    UI2DSprite skipButton;

    /// <summary>
    /// Grows the string one character at a time and writes each prefix to the first label of the
    /// list picked by counter, pausing 0.01 s between characters. For "abc" the label shows "a",
    /// "ab", then "abc" over about 0.03 s. counter is read again on every character, and the values
    /// 2 and 5 write to no label.
    /// </summary>
    IEnumerator ShowText(string str)
    {
        char[] _char = str.ToCharArray();
        string hyouzi = string.Empty;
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
                    labels4[0].GetComponent<UILabel>().text = hyouzi;
                    break;
                case 4:
                    labels5[0].GetComponent<UILabel>().text = hyouzi;
                    break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    void Start()
    {
        AudioController.PlayMusic("ED1");


        // The key is written only in GoToResult, so the skip button appears only after the result
        // panel has been reached once.
        bool isShownOP = PlayerPrefs.GetInt("一度ED2みてるぅ", 0) == 1;
        if (isShownOP)
        {
            skipButton.SetActive(true);
        }
    }

    public void OnTrigger()
    {
        // Turning the collider off first stops repeated taps while a step runs; each case of
        // Advance reached from here turns it back on.
        trigger.ColliderOff();
        if (counter >= 5)
            GoToResult();
        else
            StartCoroutine(Advance());
    }
    IEnumerator Advance()
    {
        trigger.ColliderOff();
        switch (counter)
        {
            case 0:
                //1に行くとき
                slides[0].GetComponent<TweenAlpha>().PlayReverse();
                // GradationEnd hides slides 0 to 4, and that includes slides[1]. It must run
                // before slides[1] is activated, or the new slide would be hidden again.
                GradationEnd();
                slides[1].SetActive(true);
                counter += 1;
                trigger.ColliderOn();
                break;
            case 1:
                //2に行くとき
                slides[1].SetActive(false);
                slides[2].SetActive(true);
                counter += 1;
                trigger.ColliderOn();
                break;
            case 2:
                //3に行くとき
                slides[2].SetActive(false);
                slides[3].SetActive(true);
                counter += 1;
                trigger.ColliderOn();
                break;
            case 3:
                //4に行くとき
                slides[3].SetActive(false);
                slides[4].SetActive(true);
                counter += 1;
                trigger.ColliderOn();
                break;
            case 4:
                //5に行くとき
                slides[4].SetActive(false);
                slides[5].SetActive(true);
                counter += 1;
                trigger.ColliderOn();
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
        slides[4].SetActive(false);
    }
    public void Slide1TweenEnd()
    {
        //全てのスライドに対して一括で行う処理
        //言葉の表示
        labels1[0].SetActive(true);
        // The label's current text is read once and then retyped from its first character by
        // ShowText.
        string str = labels1[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str));
    }
    public void Slide2TweenEnd()
    {
        //全てのスライドに対して一括で行う処理
        //言葉の表示
        labels2[0].SetActive(true);
        string str = labels2[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str));
    }
    public void Slide4TweenEnd()
    {
        //全てのスライドに対して一括で行う処理
        //言葉の表示
        labels4[0].SetActive(true);
        string str = labels4[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str));
    }
    public void Slide5TweenEnd()
    {
        //全てのスライドに対して一括で行う処理
        //言葉の表示
        labels5[0].SetActive(true);
        string str = labels5[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str));
    }

    void GoToResult()
    {
        // counter is 5 when this is reached from OnTrigger, so this clears the last slide before
        // the result panel's alpha tween plays forward.
        slides[5].SetActive(false);
        resultPanel.PlayForward();
        // Sets the seen flag only when no value is stored yet, which lets Start show the skip
        // button next time.
        if (!PlayerPrefs.HasKey("一度ED2みてるぅ"))
        {
            PlayerPrefs.SetInt("一度ED2みてるぅ", 1);
        }
    }
    public void SkipButton()
    {
        // Hides whichever slide counter points at, then takes the same path as the final tap.
        slides[counter].SetActive(false);
        trigger.ColliderOff();
        GoToResult();
    }
    public void GoToHome()
    {
        Singleton<FadeManager>.Instance.LoadLevel("Title", 1.0f, 1.0f);
    }
}
