/*
 * Singleton that holds the UI camera, toolbar and menu and forwards menu and hint button presses.
 * Init initialises the toolbar, menu and ItemManager in that order, skipping any that are absent,
 * then caches BaseGameManager.
 */
using UnityEngine;

public class UIManager : Singleton<UIManager>
{
    [SerializeField]
    private Camera camera = null;
    public Camera GetCamera
    {
        get
        {
            return camera;
        }
    }

    [SerializeField]
    private ToolBar toolbar = null;
    public ToolBar GetToolBar
    {
        get
        {
            return toolbar;
        }
    }

    [SerializeField]
    private Menu menu = null;
    public Menu GetMenu
    {
        get
        {
            return menu;
        }
    }

    public bool MenuActive
    {
        get;
        private set;
    }

    private BaseGameManager manager;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        if (toolbar != null)
        {
            toolbar.Init();
        }

        if (menu != null)
        {
            menu.Init();
        }

        if (Singleton<ItemManager>.Instance != null)
        {
            Singleton<ItemManager>.Instance.Init();
        }
        
        if (manager == null)
        {
            manager = Singleton<BaseGameManager>.Instance;
        }
    }

    /// <summary>
    /// メニューボタン
    /// </summary>
    public void OnMenu()
    {
        // Does nothing when no menu is assigned.
        if (menu == null)
        {
            return;
        }
        menu.OnMenu();
    }

    /// <summary>
    /// ヒントボタン（IconHideADを追加の実装を実装してバナー広告を表示させない）
    /// </summary>
    public void OnHint()
    {
        // The hint button hides the rectangle and icon ads only when an AdManager exists.
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.RectangleHide(string.Empty);
            Singleton<AdManager>.Instance.IconHide();
        }
    }

    /// <summary>
    /// メニュー閉じる
    /// </summary>
    public void OnMenuClose()
    {
        menu.OnMenuClose();
    }

    public void Run()
    {
    }
}
