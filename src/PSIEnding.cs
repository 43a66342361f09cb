/*
 * Plays an ending as a sequence of dialogue labels advanced by taps, followed by a slide tween and
 * then a result panel. From the result panel the player can go to the Title scene, open a review
 * page or send a report by mail. OnTrigger disables the trigger collider and calls Advance, which
 * shows the next label and re-enables the collider after 0.5 s; after the last label, OnTrigger
 * plays tweenslide instead. SlideTweenEnd and SkipButton both reach GoToResult, which shows the
 * result panel and stores the seen flag that unlocks the skip button on later runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PSIEnding : MonoBehaviour
{

    //コンテンツごとの指定
    int eventNo = 1;

    //スライドの回数
    int i = 1;

    [SerializeField]
    float duration;

    [SerializeField]
    List<GameObject> labels = new List<GameObject>();

    [SerializeField]
    UI2DSprite trigger;

    [SerializeField]
    TweenAlpha tweenslide;
    [SerializeField]
    TweenAlpha resultPanel;

    int counter = 0;
    bool istap = false;

    [SerializeField]
    UILabel skipButton;

    IEnumerator Start()
    {
        CameraFade.IsFadeLock = false;
        yield return new WaitWhile(() => CameraFade.IsActive);

        bool isShownOP = PlayerPrefs.GetInt("一度EDみてるぅ", 0) == 1;
        if (isShownOP)
        {
            skipButton.SetActive(true);
        }



    }

    public void OnTrigger()
    {
        //連打できないようにコライダーを消して
        trigger.ColliderOff();
        // counter becomes 1 only when Advance shows the final label, so this tap plays the closing
        // slide tween instead of showing another line.
        if (counter >= 1)
            tweenslide.PlayForward();
        else
            Advance();
    }

    public void SlideTweenEnd()
    {
        GoToResult();
    }

    void Advance()
    {
        //連打できないようにコライダーを消して
        trigger.ColliderOff();

        //↓10回のセリフのスライド用
        if (i < labels.Count)
        {
            labels[i - 1].SetActive(false);
            labels[i].SetActive(true);
            i++;
            if (i == labels.Count)
                counter++;
        }
        // Invoke looks up TriggerON by name, so the method name must match this string.
        Invoke("TriggerON", 0.5f);
    }
    public void TriggerON()
    {
        trigger.ColliderOn();
    }

    void GoToResult()
    {
        resultPanel.PlayForward();
        if (!PlayerPrefs.HasKey("一度EDみてるぅ"))
        {
            PlayerPrefs.SetInt("一度EDみてるぅ", 1);
        }
    }

    public void SkipButton()
    {
        //連打できないようにコライダーを消して
        trigger.ColliderOff();
        GoToResult();
    }


    public void GoHome()
    {
        // istap keeps repeated taps from starting more than one transition, and a fade already in
        // progress also stops it.
        if (CameraFade.IsActive || istap) return;
        istap = true;
        // The seen flag is stored here as well, so leaving straight from the result panel still
        // counts as having seen the ending.
        if (!PlayerPrefs.HasKey("一度EDみてるぅ"))
        {
            PlayerPrefs.SetInt("一度EDみてるぅ", 1);
        }

        StartCoroutine(ISceneChange("Title"));
    }

    IEnumerator ISceneChange(string scenename = "")
    {
        //すでにシーン移動済みならば何もしない
        if (CameraFade.IsActive)
        {
            //不合格
            yield break;
        }

        AudioObject audio = AudioController.Play("ok");
        // Waits for the clip length so the "ok" sound plays out before the fade starts.
        yield return new WaitForSeconds(audio.clipLength);

        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans(0.5f, scenename);
    }







    public void OnReview()
    {
        PririVan.PostData postData = new PririVan.PostData("review", 1);
        StartCoroutine(PririVan.DataTransmission.LogToServer(false, postData));

        StartCoroutine(IReview());
    }

    IEnumerator IReview()
    {
        AudioObject audio = AudioController.Play("ok");
        yield return new WaitForSeconds(audio.clipLength);
        // Opens the URL stored under the "reviewurl" key once the sound has finished.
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
        AudioObject audio = AudioController.Play("ok");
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
