/*
 * Plays a second ending as a tap-driven slideshow in which counter steps through four slides. It
 * then shows a result panel and records a seen flag that unlocks the skip button on later runs.
 * OnTrigger disables the trigger collider and either calls Advance, which moves one step and
 * re-enables the collider, or calls GoToResult once counter reaches 4. Slide 1 takes two taps, the
 * first of which plays the bracelet tween, and slide 3 steps through its label lines before
 * finishing. OnReview and OnReport log an event, play a selection sound, and then open a review
 * URL or a mail link.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Ending_03 : MonoBehaviour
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

    [SerializeField]
    List<GameObject> labels3 = new List<GameObject>();
    [SerializeField]
    List<GameObject> labels4 = new List<GameObject>();
    int j = 0;

    [SerializeField]
    TweenAlpha resultPanel;

    [SerializeField]
    TweenAlpha bracelet;

    [SerializeField]
    UI2DSprite skipButton;

    /// <summary>
    /// Records whether the bracelet tween has played, so that the first tap on slide 1 plays it and
    /// the second tap moves on.
    /// </summary>
    bool acceTweenflg = false;

    IEnumerator Start()
    {
        AudioController.PlayMusic("ED2");

        CameraFade.IsFadeLock = false;
        // Waits for any running camera fade to end before deciding whether to show the skip
        // button.
        yield return new WaitWhile(() => CameraFade.IsActive);

        bool isShownOP = PlayerPrefs.GetInt("一度ED3みてるぅ", 0) == 1;
        if (isShownOP)
        {
            skipButton.SetActive(true);
        }
    }

    public void OnTrigger()
    {
        trigger.ColliderOff();
        if (counter >= 4)
            GoToResult();
        else
            Advance();
    }

    //スライドの進行
    void Advance()
    {
        trigger.ColliderOff();
        switch (counter)
        {
            case 0:
                //1に行くとき
                slides[0].SetActive(false);
                slides[1].SetActive(true);
                counter += 1;
                trigger.ColliderOn();
                break;
            case 1:
                if (!acceTweenflg)
                {
                    bracelet.PlayForward();
                    acceTweenflg = true;
                }
                else
                {
                    //2に行くとき
                    slides[1].SetActive(false);
                    slides[2].SetActive(true);
                    counter += 1;
                }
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
                // Each tap hides labels4[j-1] and shows labels4[j], so labels4 needs seven
                // entries. After six taps j is 6, the seventh tap sets counter to 4, and the
                // eighth tap reaches GoToResult.
                if (j < 6)
                {
                    j++;
                    labels4[j - 1].SetActive(false);
                    labels4[j].SetActive(true);
                }
                else
                    counter += 1;

                trigger.ColliderOn();
                break;

        }
    }
    void GoToResult()
    {
        // Hides slides[3], the last slide that Advance shows.
        slides[3].SetActive(false);
        resultPanel.PlayForward();
        if (!PlayerPrefs.HasKey("一度ED3みてるぅ"))
        {
            PlayerPrefs.SetInt("一度ED3みてるぅ", 1);
        }
    }
    public void SkipButton()
    {
        slides[counter].SetActive(false);
        trigger.ColliderOff();
        GoToResult();
    }
    public void GoToHome()
    {
        Singleton<FadeManager>.Instance.LoadLevel("Title", 1.0f, 1.0f);
    }






    public void OnReview()
    {
        // The event is logged by a coroutine started alongside IReview, so opening the page does
        // not wait for the log.
        PririVan.PostData postData = new PririVan.PostData("review", 1);
        StartCoroutine(PririVan.DataTransmission.LogToServer(false, postData));

        StartCoroutine(IReview());
    }

    IEnumerator IReview()
    {
        AudioObject audio = AudioController.Play("アイテム選択");
        // Waiting for the sound's clip length lets it finish before the app opens the review URL
        // stored under the "reviewurl" key.
        yield return new WaitForSeconds(audio.clipLength);
        Application.OpenURL(PlayerPrefs.GetString("reviewurl"));
    }

    public void OnReport()
    {
        PririVan.PostData postData = new PririVan.PostData("report", 1);
        StartCoroutine(PririVan.DataTransmission.LogToServer(false, postData));

        StartCoroutine(IReport());
    }

    IEnumerator IReport()
    {
        AudioObject audio = AudioController.Play("アイテム選択");
        yield return new WaitForSeconds(audio.clipLength);

        //届く先
        string email = "feedback@mail.example";
        //件名
        string subject = PublicMethod.StringBuild("ゲームの改善点など");
        //URLエスケープ
        subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));

        //文字列の表示系
        string content = PublicMethod.StringBuild("mailto:",
            email, "?subject=", subject);
        Application.OpenURL(content);
    }

}
