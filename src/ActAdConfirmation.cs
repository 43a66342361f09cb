/*
 * Confirmation dialog for playing a Unity Ads video. The yes button plays the "ok" sound, waits
 * for the clip to end, then shows the ad and hides the dialog. The no button closes the dialog
 * through the game manager. The isopenurl flag makes both buttons ignore taps while an ad is
 * pending, and it is cleared whenever the dialog is hidden.
 */
using System;
using UnityEngine;
public class ActAdConfirmation : MonoBehaviour
{
    [SerializeField]
    private UI2DSprite bg;

    public bool IsActive
    {
        get
        {
            return this.gameObject.activeSelf;
        }
        set
        {
            // Hiding the dialog clears isopenurl, so both buttons respond again the next time it
            // is shown.
            if (!value)
            {
                this.isopenurl = false;
            }
            this.gameObject.SetActive(value);
        }
    }

    private bool isopenurl;
    private BaseGameManager manager;

    private void Start()
    {
        this.manager = BaseGameManager.Instance;
    }

    public void Init()
    {
        if (UIManager.Instance != null)
        {
            this.bg.SetAnchor(UIManager.Instance.gameObject, 0, 0, 0, 0);
        }
    }

    private static Action uo;

    /// <summary>
    /// はいボタン
    /// </summary>
    public void OnYes()
    {
        if (this.isopenurl)
        {
            return;
        }

        // The flag is set before the sound delay, so taps made while the clip plays are ignored.
        this.isopenurl = true;
        AudioObject audio = AudioController.Play("ok");
        CoroutineCommon.CallWaitForSeconds(audio.clipLength, () =>
        {
            UnityAdsUtility.UnityAdsShow();
            this.IsActive = false;
        });
    }

    /// <summary>
    /// いいえボタン
    /// </summary>
    public void OnClose()
    {
        if (this.isopenurl)
        {
            return;
        }

        AudioController.Play("ok");

        if (this.manager != null)
        {
            this.manager.EscapeIconClose();
        }
        this.IsActive = false;
    }
}
