/*
 * Title screen controller. Start fades in unless a previous scene left the fade lock set, then
 * clears the lock and waits for the fade to end. After that it either loads the web view, when the
 * package display is enabled, or shows the two banner ads. The Start and Select buttons share the
 * istap guard, so only one tap per scene load begins a scene change. Start resets the point, can
 * and first-launch values every time, while Select writes them only when no first-launch key
 * exists.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// アクトパック対応
/// </summary>
public class TitleManager : MonoBehaviour
{
    [SerializeField]
    private ActPackage actpackage;
    [SerializeField]
    private GameObject webview;
    [SerializeField]
    private AdEscapeBaner escape;

    [SerializeField]
    private GameObject title_body;
    [SerializeField]
    private GameObject otherButton;

    private bool istap;

    /// <summary>
    /// シーンフェード開始
    /// </summary>
    private IEnumerator Start()
    {
        PririVan.DataTransmission.SetHash();
        var ispackage = this.actpackage.EnableDisplay();

        CameraFade.SetCameraActive(true);
        CameraFade.IsLoadingTextShow = false;

        // The scene-change coroutines set IsFadeLock before they transition; if it is still set
        // here, the 0.1 s fade is skipped.
        if (CameraFade.IsFadeLock == false)
        {
            yield return CameraFade.Trans(0.1f, 0);
        }

        CameraFade.IsLoadingTextShow = true;
        CameraFade.IsFadeLock = false;

        yield return new WaitWhile(() => CameraFade.IsActive);

        if (ispackage)
        {
            this.actpackage.LoadUniWebView();
        }
        else
        {
            if (AdManager.Instance != null)
            {
                AdManager.Instance.BannerShow("上段バナー");
                AdManager.Instance.BannerShow("下段バナー");
            }
        }
    }


    public void OnActPackageClose()
    {
        AudioController.Play("ok");
        this.actpackage.Close();
        this.webview.SetActive(false);
        this.escape.Show();
    }

    public void OnStart()
    {
        // istap is never reset in this class, so once one button has been accepted, neither button
        // responds until the scene reloads.
        if (CameraFade.IsActive|| istap)
        {
            return;
        }

        istap = true;

        // Overwrites saved progress values, including Point, which GameManager25 checks before
        // every psi attempt.
        PlayerPrefs.SetInt("Point", 100);
        PlayerPrefs.SetInt("初期起動", 1);
        PlayerPrefs.SetInt("缶", 5);

        StartCoroutine(this.ISceneChange("Opening"));
    }

    public void OnSelect()
    {
        if (CameraFade.IsActive || istap)
        {
            return;
        }

        istap = true;

        // "初期起動" marks that the defaults were written, so Select keeps any existing Point and "缶"
        // values.
        if (!PlayerPrefs.HasKey("初期起動"))
        {
            PlayerPrefs.SetInt("Point", 100);
            PlayerPrefs.SetInt("缶", 5);
            PlayerPrefs.SetInt("初期起動", 1);
        }
        StartCoroutine(this.ISceneChange("Loading"));
    }

    public void OnCollection()
    {
        PlayerPrefs.SetInt("コレクション追加", 0);
        this.escape.Hide();
    }

    public void OnReview()
    {
        Application.OpenURL(PlayerPrefs.GetString("reviewurl"));
    }

    /// <summary>
    /// シーン切り替え
    /// </summary>
    private IEnumerator ISceneChange(string scenename = "")
    {
        if (CameraFade.IsActive == true) yield break;

        this.escape.Hide();

        AudioObject audio = AudioController.Play("ok");
        yield return new WaitForSeconds(audio.clipLength);

        CameraFade.IsFadeLock = true;

        yield return CameraFade.Trans(0.5f, scenename);
    }
}
