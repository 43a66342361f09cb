/*
 * Tells the story before Stage21 as three slides advanced by taps, typing each label line one
 * character at a time, and then loads Stage21. It also records a seen flag that shows the skip
 * button next time. OnTrigger turns off the trigger collider and starts the Advance coroutine;
 * once counter reaches 3 it calls GoToStage21 instead. Advance steps to the next label line or the
 * next slide. Moving to a new slide leaves the collider off, and the Slide*TweenEnd methods type
 * that slide's first line and turn the collider back on. The fields counter, j and k hold the
 * slide index and the line indexes within slides 1 and 2, shared by Advance and ShowText.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class St21_Story : MonoBehaviour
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

    int counter = 0;
    int k = 0;
    int j = 0;

    [SerializeField]
    List<GameObject> labels1 = new List<GameObject>();
    [SerializeField]
    List<GameObject> labels2 = new List<GameObject>();
    [SerializeField]
    List<GameObject> labels3 = new List<GameObject>();

    [SerializeField]
    TweenAlpha resultPanel;

    [SerializeField]
    UI2DSprite skipButton;

    /// <summary>
    /// Each appended character is followed by a 0.01 s pause, so a 40-character line takes about
    /// 0.4 s to finish typing.
    /// </summary>
    IEnumerator ShowText(string str)
    {
        char[] _char = str.ToCharArray();
        string hyouzi = string.Empty;
        // The label is fixed at the start, so a tap that moves on while typing leaves the next label alone.
        int slide = counter, line2 = j, line3 = k;
        for (int i = 0; i < _char.Length; i++)
        {
            hyouzi += _char[i];
            switch (slide)
            {
                case 0:
                    labels1[0].GetComponent<UILabel>().text = hyouzi;
                    break;
                case 1:
                    labels2[line2].GetComponent<UILabel>().text = hyouzi;
                    break;
                case 2:
                    labels3[line3].GetComponent<UILabel>().text = hyouzi;
                    break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator Start()
    {
        CameraFade.IsFadeLock = false;
        yield return new WaitWhile(() => CameraFade.IsActive);

        bool isShownOP = PlayerPrefs.GetInt("一度St21みてるぅ", 0) == 1;
        if (isShownOP)
        {
            skipButton.SetActive(true);
        }
    }

    public void OnTrigger()
    {
        trigger.ColliderOff();
        if (counter >= 3)
            GoToStage21();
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
                slides[0].SetActive(false);
                slides[1].SetActive(true);
                counter += 1;
                break;
            case 1:
                //2に行くとき
                if (j < 1)
                {
                    j++;
                    labels2[j - 1].SetActive(false);
                    labels2[j].SetActive(true);

                    string str = labels2[j].GetComponent<UILabel>().text;
                    // Waiting for ShowText to finish before turning the collider on means a tap
                    // cannot advance while this line is being typed.
                    yield return StartCoroutine(ShowText(str));
                    trigger.ColliderOn();
                }
                else
                {
                    slides[1].SetActive(false);
                    slides[2].SetActive(true);
                    counter += 1;
                }
                break;
            case 2:
                //3に行くとき
                if (k < 19)
                {
                    k++;
                    labels3[k - 1].SetActive(false);
                    labels3[k].SetActive(true);

                    string str = labels3[k].GetComponent<UILabel>().text;
                    yield return StartCoroutine(ShowText(str));
                    trigger.ColliderOn();
                }
                else
                {
                    counter += 1;
                }
                trigger.ColliderOn();
                break;
        }
        yield return null;
    }

    public void Slide0TweenEnd()
    {
        //全てのスライドに対して一括で行う処理
        //言葉の表示
        labels1[0].SetActive(true);
        string str = labels1[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str));
        // The collider is turned on right after typing starts, so a tap can advance during the
        // first line; ShowText's captured indexes keep that typing on its own label.
        trigger.ColliderOn();
    }
    public void Slide1TweenEnd()
    {
        //全てのスライドに対して一括で行う処理
        //言葉の表示
        labels2[0].SetActive(true);
        string str = labels2[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str));
        trigger.ColliderOn();
    }
    public void Slide2TweenEnd()
    {
        //全てのスライドに対して一括で行う処理
        //言葉の表示
        labels3[0].SetActive(true);
        string str = labels3[0].GetComponent<UILabel>().text;
        StartCoroutine(ShowText(str));
        trigger.ColliderOn();
    }

    void GoToStage21()
    {
        // The seen flag is written right after the load request, and only when no value is stored
        // yet.
        Singleton<FadeManager>.Instance.LoadLevel("Stage21",1f,1f);
        if (!PlayerPrefs.HasKey("一度St21みてるぅ"))
        {
            PlayerPrefs.SetInt("一度St21みてるぅ", 1);
        }
    }
    public void SkipButton()
    {
        slides[counter].SetActive(false);
        trigger.ColliderOff();
        GoToStage21();
    }
}
