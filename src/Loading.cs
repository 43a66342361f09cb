/*
 * Shows a loading screen that runs once any camera fade has ended. It shows an ad rectangle, then
 * fills a gauge and a percentage over 100 steps. It then hides the ad, plays a sound and fades to
 * the next stage scene. ISceneChange stops early if a fade is already active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    [SerializeField]
    float duration;
    [SerializeField]
    GameObject loadgeuge;
    [SerializeField]
    UILabel loadtext;
    [SerializeField]
    UILabel loadingtext;
    int loadnum = 0; 

    // Use this for initialization
    IEnumerator Start()
    {
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.RectangleShow("レクタングル");
        }

        CameraFade.IsFadeLock = false;
        yield return new WaitWhile(() => CameraFade.IsActive);

        loadgeuge.GetComponent<Transform>().localScale = new Vector3(loadnum, 1, 1);
        loadtext.text = loadnum.ToString();

        StartCoroutine(LoadingStart());
    }

    IEnumerator LoadingStart()
    {
        float _loadtime = 0;
        for (var i = 1; i <= 100; i++)
        {
            // After step i the scale is about i/100, so the gauge is full at step 100, roughly
            // three seconds in.
            _loadtime = _loadtime + 0.01f;
            Debug.Log(_loadtime);
            loadtext.text = (0+i).ToString()+"%";
            loadgeuge.GetComponent<Transform>().localScale = new Vector3(_loadtime, 1, 1);
            loadingtext.text += ".";
            // The label is cleared once it holds five or more characters, so the dots cycle.
            if (loadingtext.text.Length>=5)
            {
                loadingtext.text = string.Empty;
            }
            yield return new WaitForSeconds(0.03f);
        }

        if (PlayerPrefs.HasKey("クリア"))
        {
            var clearstage = PlayerPrefs.GetInt("クリア", 0);
            // Builds the stage name from two digits of the next stage: a cleared value of 9 gives
            // 10, which gives "Stage10".
            StartCoroutine(ISceneChange("Stage" + ((clearstage + 1) / 10 % 10) + ((clearstage + 1) / 1 % 10).ToString()));
        }else{StartCoroutine(ISceneChange("Stage01")); }
    }
    IEnumerator ISceneChange(string scenename = "")
    {

        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.RectangleHide(string.Empty);
        }
        if (CameraFade.IsActive)
        {
            yield break;
        }

        var audio = AudioController.Play("ok");
        // Waits for the clip to finish before the fade starts.
        yield return new WaitForSeconds(audio.clipLength);
        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans(0.5f, scenename);
    }
}
