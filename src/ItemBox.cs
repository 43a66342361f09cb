/*
 * One slot in the item bar: it holds an item sprite, a highlight frame and an optional object
 * shown in an enlarged view. SetItem fills the slot from a sprite name, or from a world object's
 * sprite name with "オブジェ" replaced by "アイテム", and scales the sprite so its longer side is 70.
 * OnItem counts taps and, depending on ItemManager's ItemUp setting and this slot's UpCount, shows
 * the frame or opens and closes the enlarged view through UpScreenGroup, then resets the count.
 * ItemManager is told on every tap so other slots can be reset. ItemUsed empties the slot again.
 */
using UnityEngine;

public class ItemBox : BaseObject
{
    [SerializeField]
    private UISprite item = null;
    [SerializeField]
    private UISprite active_frame = null;
    /// <summary>
    /// Chooses which tap opens the enlarged view in OnItem; Second by default.
    /// </summary>
    [SerializeField]
    private UpCount upcount = UpCount.Second;

    /// <summary>
    /// Becomes true only when SetItem finds the sprite in the atlas; OnItem ignores taps until
    /// then.
    /// </summary>
    public bool IsItem { get; private set; }
    public string ItemName
    {
        get
        {
            return item != null ? item.spriteName : string.Empty;
        }
    }
    public bool IsActiveFrame
    {
        get
        {
            return active_frame.cachedGameObject.activeSelf;
        }
        set
        {
            active_frame.SetActive(value);
        }
    }

    Color initcolor;
    ItemManager itemmanager;
    UpScreenGroup upscreen;
    public GameObject UpObj { get; private set; }
    public string UpScreenName
    {
        get
        {
            return UpObj != null ? UpObj.name : string.Empty;
        }
    }
    /// <summary>
    /// Taps since the last reset; it cycles up to 2 in First mode or when the view is off, and up
    /// to 3 in Second mode.
    /// </summary>
    public int TapCount { get; private set; }

    public UpCount GetUpCount
    {
        get
        {
            return upcount;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        itemmanager = Singleton<ItemManager>.Instance;
        upscreen = Singleton<UpScreenGroup>.Instance;
    }

    /// <summary>
    /// くりかえしアイテムをとるのに使う
    /// </summary>
    public void Init()
    {
        // Clears the count, hides the frame and sets the Session flag keyed by this item's sprite
        // name to false.
        TapCount = 0;
        IsActiveFrame = false;
        Session.SetBoolean(ItemName, false);
    }

    /// <summary>
    /// Example in Second mode: tap 1 plays the sound and shows the frame; tap 2 hides the frame and
    /// opens the enlarged view; tap 3 resets the slot and closes the view.
    /// </summary>
    public void OnItem()
    {
        if (item == null || !IsItem)
            return;

        // The count is raised before any check, so the first tap is compared as 1.
        TapCount++;

        if (Singleton<ItemManager>.Instance != null)
        {
            // Runs before this slot's own logic, so other slots' frames and counts are reset
            // first.
            Singleton<ItemManager>.Instance.ItemActiveCheck(this);
        }

        if (itemmanager.ItemUp == ItemManager.ItemUpScreen.ON)
        {
            if (upcount == UpCount.First)
            {
                if (TapCount == 1)
                {
                    AudioController.Play("ok");
                    IsActiveFrame = true;
                    upscreen.OnUpScreen(UpObj, true);

                    Singleton<BaseGameManager>.Instance.ItemUpScreen(this);
                }
                else if (TapCount == 2)
                {
                    AudioController.Play("ok");
                    IsActiveFrame = false;
                    if (Singleton<ItemManager>.Instance != null)
                    {
                        Singleton<ItemManager>.Instance.ItemInit(this);
                    }
                    TapCount = 0;

                    // The view is closed only if it still shows this slot's object.
                    if (upscreen.NowUpScreenName == UpScreenName)
                    {
                        upscreen.OnUpScreenClose();
                        Singleton<TextWindow>.Instance.OnTextWindowClose();
                    }
                }
            }
            else if (upcount == UpCount.Second)
            {
                if (TapCount == 1)
                {
                    AudioController.Play("ok");
                    IsActiveFrame = true;
                }
                else if (TapCount == 2)
                {
                    IsActiveFrame = false;
                    upscreen.OnUpScreen(UpObj, true);

                    Singleton<BaseGameManager>.Instance.ItemUpScreen(this);
                }
                else if (TapCount == 3)
                {
                    AudioController.Play("ok");
                    if (Singleton<ItemManager>.Instance != null)
                    {
                        Singleton<ItemManager>.Instance.ItemInit(this);
                    }
                    TapCount = 0;
                    upscreen.OnUpScreenClose();

                    // The text window is closed only when no enlarged view remains open.
                    if (!upscreen.IsUp && Singleton<TextWindow>.Instance != null)
                    {
                        Singleton<TextWindow>.Instance.TextWindowClose(false, false);
                    }
                }
            }
        }
        else
        {
            // With the enlarged view switched off, taps only turn the frame on and off.
            if(TapCount==1)
            {
                IsActiveFrame = true;
            }
            else if(TapCount==2)
            {
                TapCount = 0;
                IsActiveFrame = false;
            }
        }

        // ボタン押したかのイベントを飛ばしておく　処理内容は別で書いて下さい
        Singleton<BaseGameManager>.Instance.OnItem(this);
    }

    /// <summary>
    /// アイテムをセットする
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="upobj"></param>
    public void SetItem(GameObject obj, GameObject upobj)
    {
        // The world object is hidden; its name is taken from a tk2dSprite, a SpriteRenderer, then
        // a UI2DSprite, and stays empty if none is present.
        obj.SetActive(false);
        var tk2d = obj.GetComponent<tk2dSprite>();
        var sprite = obj.GetComponent<SpriteRenderer>();
        var ui2d = obj.GetComponent<UI2DSprite>();
        var sprite_name = string.Empty;
        if (tk2d != null)
        {
            sprite_name = tk2d.GetCurrentSpriteDef().name;
        }
        else if (sprite != null)
        {
            sprite_name = sprite.sprite.name;
        }
        else if (ui2d != null)
        {
            sprite_name = ui2d.sprite2D.name;
        }

        sprite_name = sprite_name.Replace("オブジェ", "アイテム");

        SetItem(sprite_name, upobj);
    }

    /// <summary>
    /// アイテムをセットする
    /// </summary>
    /// <param name="itemname"></param>
    /// <param name="upobj"></param>
    public void SetItem(string itemname, GameObject upobj, bool getsound = true)
    {
        if (getsound)
            AudioController.Play("get");

        // UpObj is stored before the name is checked, so it changes even when the sprite is not
        // found.
        UpObj = upobj;

        if (!string.IsNullOrEmpty(itemname))
        {
            if (item.atlas.GetSprite(itemname) != null)
            {
                item.spriteName = itemname;
                // Free aspect plus MakePixelPerfect gives the native size; then the longer side is
                // set to 70 and the other follows. Example: 140 by 70 becomes 70 by 35.
                item.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                item.MakePixelPerfect();

                if (item.width > item.height)
                {
                    item.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                    item.width = 70;
                }
                else
                {
                    item.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                    item.height = 70;
                }

                item.enabled = true;
                IsItem = true;
            }
            else
            {
                UnityEngine.Debug.LogWarning("アイテムがないよ！");
            }
        }
        else
        {
            UnityEngine.Debug.LogWarning("名前が空だよ！");
        }
    }
    
    /// <summary>
    /// 使用後のアイテムを空の状態にしておく
    /// </summary>
    public void ItemUsed()
    {
        if (item == null)
            return;

        // After the reset the slot drops its view object, stops accepting taps and shows the
        // empty-box sprite.
        Init();
        UpObj = null;
        IsItem = false;
        item.spriteName = "UI(アイテムボックス・オフ)";
    }

    /// <summary>
    /// 枠の表示を消すだけ
    /// </summary>
    public void ItemUsedToFrame()
    {
        // Unlike ItemUsed this keeps the item and only clears the count and the frame.
        if (item == null)
            return;

        Init();
    }

    /// <summary>
    /// Which tap opens the enlarged view: First on tap 1, Second on tap 2; None matches no branch
    /// in OnItem.
    /// </summary>
    public enum UpCount
    {
        First,
        Second,
        None,
    }
}
