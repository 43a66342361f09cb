/*
 * Shows a captured screenshot in a panel. OnScreenShot starts the ScreenShot capture coroutine at
 * a size of 480. Its callback opens the panel, loads the captured image and wraps it in a
 * point-filtered sprite. That sprite is put on the screenshot UI2DSprite, and OnClose hides the
 * panel again.
 */
using UnityEngine;

public class CameraObj : MonoBehaviour {

    [SerializeField]
    private GameObject obj;

    [SerializeField]
    private UI2DSprite screenshot;

    /// <summary>
    /// Capture and load size, passed both to the capture coroutine and to LoadScreenShot; the
    /// sprite rectangle below is derived from it.
    /// </summary>
    private int size = 480;

    public bool IsActive
    {
        get
        {
            return obj.activeSelf;
        }
        set
        {
            obj.SetActive(value);
        }
    }

    /// <summary>
    /// スクリーンショットゲッター
    /// </summary>
    public UI2DSprite GetScreenShot
    {
        get
        {
            return screenshot;
        }
    }

    /// <summary>
    /// Forces the panel hidden at load so it only appears after a capture completes.
    /// </summary>
    void Awake () 
    {
        if (IsActive)
        {
            IsActive = false;
        }
	}

    /// <summary>
    /// スクリーンショットのボタン
    /// </summary>
    public void OnScreenShot()
    {
        // The lambda runs as the completion callback of the capture coroutine, so the panel is
        // shown and filled only after the image exists.
        StartCoroutine(ScreenShot.ITakeScreenShot(()=>
        {
            IsActive = true;

            var load = ScreenShot.LoadScreenShot(size) as Texture2D;
            // Scales the screen width so the longer screen side maps to size; e.g. a 1920x1080
            // screen gives 480/1920*1920 = 480, a 1080x1920 screen gives 480/1920*1080 = 270.
            int width = (int)((float)size / Mathf.Max(Screen.width, Screen.height) * Screen.width);
            // The rectangle's height is size - 100, i.e. 380 with the default 480, anchored at the
            // texture's bottom-left.
            var sprite = Sprite.Create(load, new Rect(0, 0, width, size - 100), Vector2.zero);
            sprite.texture.filterMode = FilterMode.Point;

            sprite.texture.Apply();

            GetScreenShot.sprite2D = sprite;

            GetScreenShot.MakePixelPerfect();
            

        }, size));
    }

    /// <summary>
    /// スクリーンショットを閉じる
    /// </summary>
    public void OnClose()
    {
        IsActive = false;
    }

    /// <summary>
    /// テスト
    /// </summary>
    public void OnClipBoardCopy()
    {
        ClipBoardHelper.ClipBoard = "テスト1";
    }
}
