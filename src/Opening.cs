/*
 * Steps through the opening dialogue one label per tap, then moves to the Stage01 scene with a
 * sound and a camera fade. On the way it sets a seen flag that shows the skip button on later
 * runs. OnTrigger disables the trigger collider and either calls Advance, which re-enables the
 * collider after 0.5 s, or calls GoToStage1 once every label has been shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Opening : MonoBehaviour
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
    UILabel skipButton;

    int counter = 0;
    bool istap = false;

    IEnumerator Start()
    {
        CameraFade.IsFadeLock = false;
        yield return new WaitWhile(() => CameraFade.IsActive);

        bool isShownOP = PlayerPrefs.GetInt("一度OPみてるぅ", 0) == 1;
        if (isShownOP)
        {
            skipButton.SetActive(true);
        }
    }

    //↓OP後のセリフ展開時の処理
    public void OnTrigger()
    {
        //連打できないようにコライダーを消して
        trigger.ColliderOff();
        if (counter >= 1)
            GoToStage1();
        else
            Advance();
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
        // Invoke finds TriggerON by its name, so renaming that method would stop the collider from
        // coming back on.
        Invoke("TriggerON", 0.5f);
    }
    public void TriggerON()
    {
        trigger.ColliderOn();
    }

    void GoToStage1()
    {
        // istap makes repeated calls start only one scene change.
        if (CameraFade.IsActive || istap) return;
        istap = true;
        if (!PlayerPrefs.HasKey("一度OPみてるぅ"))
        {
            PlayerPrefs.SetInt("一度OPみてるぅ", 1);
        }
        StartCoroutine(ISceneChange("Stage01"));
    }


    public void SkipButton()
    {
        //連打できないようにコライダーを消して
        trigger.ColliderOff();
        GoToStage1();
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
        yield return new WaitForSeconds(audio.clipLength);

        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans(0.5f, scenename);
    }

}
