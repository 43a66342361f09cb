/*
 * Plays the ending. Pages under pageobj fade in and out in turn, then either a feedback popup or
 * the menu buttons appear. Every page tween reports to TweenFinish, whose counter moves the
 * sequence on. Popup answers pass through OnHowWas, then OnReview or OnReport, and ButtonNO shows
 * the buttons. A PlayerPrefs flag stored after a Yes answer skips the popup on later runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Ending : MonoBehaviour 
{
    [SerializeField]Transform pageobj;
    [SerializeField]AnimationCurve ani_curve;
    
    [SerializeField]Popup popup;
    [SerializeField]GameObject buttons;
    
    List<TweenAlpha> pages = new List<TweenAlpha>();

    /// <summary>
    /// Number of page tween completions so far. TweenFinish uses it as the current step.
    /// </summary>
    int count;
    /* 初期化 */
    void Awake()
    {
        var obj = new System.Action<Transform>((p)=>
        {
            var tw_sprite = p.GetComponent<UI2DSprite>();
            tw_sprite.alpha = 0f;
            tw_sprite.SetActive(false);

            var tween = tw_sprite.gameObject.AddComponent<TweenAlpha>();
            tween.from = 0f;
            tween.to = 1f;
            tween.animationCurve = ani_curve;
            tween.duration = 1f;
            // Both the forward fade-in and a later PlayReverse fade-out end by calling
            // TweenFinish.
            tween.SetOnFinished(TweenFinish);
            pages.Add(tween);
        });

        // Pages are gathered in child-name order, so pages[0] to pages[2] follow the sorted names
        // and at least three children are needed.
        pageobj.Cast<Transform>().OrderBy(t=>t.name).ToList().ForEach(taction =>
        {
            obj.Invoke(taction);
        });
    }
    /* 開始処理 */
    IEnumerator Start() 
    {
        // Releases the fade lock, then waits for any running camera fade before music starts and
        // the first page appears.
        CameraFade.IsFadeLock = false;

        yield return new WaitWhile(() => CameraFade.IsActive);
        
        AudioController.PlayMusic("タイトル・リザルト");

        pages[0].SetActive(true);
    }

    void TweenFinish()
    {
        count++;

        // Step 1: page 0 has faded in, and it is reversed 2 s later. Step 2: page 0 is hidden, and
        // page 1 appears 2 s later. Step 3: page 1 is reversed after 2 s. Step 4: page 1 is
        // hidden, and page 2 appears 2 s later. Step 5: page 2 is shown, so the final panel
        // follows.
        if(count == 1)
        {
            CoroutineCommon.CallWaitForSeconds(2f,()=>
            {
                pages[0].PlayReverse();
            });
        }
        else if(count == 2)
        {
            pages[0].SetActive(false);
            
            CoroutineCommon.CallWaitForSeconds(2f, () =>
            {
                pages[1].SetActive(true);
                
            });
        }
        else if(count == 3)
        {
            CoroutineCommon.CallWaitForSeconds(2f, () =>
            {
                pages[1].PlayReverse();
            });
        }
        else if(count == 4)
        {
            pages[1].SetActive(false);
            
            CoroutineCommon.CallWaitForSeconds(2f,()=>
            {
                pages[2].SetActive(true);
            });
        }
        else if(count == 5)
        {
            StartCoroutine(ILastShow());
        }
    }
    /* 最後にポップアップかボタンを表示 */
    IEnumerator ILastShow()
    {
        yield return new WaitForSeconds(1f);

        // A flag of 1 means a Yes was given on an earlier run. A missing key reads as 0, so the
        // popup shows.
        if(PlayerPrefs.GetInt("感想",0) != 1)
        {
            popup.body.SetActive(true);
        }
        else
        {
            buttons.SetActive(true);
        }
    }
    /* ゲームの感想 Yes or No */
    public void OnHowWas(string objname)
    {
        // The question panel closes, and the answer picks which follow-up prompt opens.
        popup.popupobj.SetActive(false);

        if(objname == "Yes")
        {
            popup.reviewobj.SetActive(true);
        }
        else
        {
            popup.reportobj.SetActive(true);
        }
    }
    /* 感想をレビュー Yes or No */
    public void OnReview(string objname)
    {
        if(objname == "Yes")
        {
            // The flag is stored before the URL opens, so later endings skip the popup whatever
            // the user does next.
            PlayerPrefs.SetInt("感想",1);
            var postdata = new PririVan.PostData("review",1);
            StartCoroutine(PririVan.DataTransmission.LogToServer(false, postdata));
            StartCoroutine(IReview());
        }
        
        // Runs for both answers, so the popup always closes and the buttons appear.
        ButtonNO();
    }

    IEnumerator IReview()
    {
        AudioController.Play("MoveAndItemChoise");
        yield return new WaitForSeconds(0.2f);
        // Opens the URL stored under PlayerPrefs key reviewurl, 0.2 s after the click sound
        // starts.
        Application.OpenURL(PlayerPrefs.GetString("reviewurl"));
    }
    /* 改善点を報告 Yes or No */
    public void OnReport(string objname)
    {
        if(objname == "Yes")
        {
            PlayerPrefs.SetInt("感想",1);
            var postdata = new PririVan.PostData("report",1);
            StartCoroutine(PririVan.DataTransmission.LogToServer(false, postdata));
            StartCoroutine(IReport());
        }
       
        ButtonNO();
    }

    IEnumerator IReport()
    {
        AudioController.Play("MoveAndItemChoise");
        yield return new WaitForSeconds(0.2f);

        string email = "feedback@studio.example";
        
        string subject = PublicMethod.StringBuild("ゲームの改善点など");
        
        // The subject is URL-escaped before it goes into the mailto link.
        subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));

        string content = PublicMethod.StringBuild("mailto:",email,"?subject=",subject);

        Application.OpenURL(content);
    }
    /* ボタンを閉じる */
    void ButtonNO()
    {
        popup.body.SetActive(false);
        buttons.SetActive(true);
    }
    /* タイトルへ */
    public void OnTitle()
    {
        AudioController.StopMusic(0.5f);
        StartCoroutine(ISceneChange("Title"));
    }
    /* シーン移動 */
    IEnumerator ISceneChange(string scenename = "")
    {
        // Leaves when a fade is already running, so repeated presses start no second transition.
        if(CameraFade.IsActive){ yield break; }

        var audio = AudioController.Play("MoveAndItemChoise");
        // Waits the full length of the click sound before locking the fade and changing scene.
        yield return new WaitForSeconds(audio.clipLength);

        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans(0.5f, scenename);
    }

    [System.Serializable]
    struct Popup
    {
        public GameObject body;
        public TweenScale scale;

        public GameObject popupobj;
        public GameObject reviewobj;
        public GameObject reportobj;
    }
}
