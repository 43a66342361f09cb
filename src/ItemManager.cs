/*
 * Singleton that owns the item slots found under itembox_obj and handles getting, using and
 * selecting items. Awake collects the child ItemBoxes in name order. Each new item goes to the
 * first empty slot, and ItemUsed and ItemUsedToFrame find slots by their sprite name.
 * ItemActiveCheck and ItemInit track the last tapped slot in previtem, so that only one slot keeps
 * a running tap count and shows its frame. ItemCountInit resets every slot whose enlarged view is
 * open.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// 全部のアイテム管理をしてくれるクラス
/// </summary>
public class ItemManager : Singleton<ItemManager>
{
	#region 変数

    /// <summary>
    /// ON lets ItemBox.OnItem open the enlarged view; OFF only toggles frames.
    /// </summary>
    [SerializeField] private ItemUpScreen item_upscreen;      // 大きく見せるかどうか

    [SerializeField] private Transform itembox_obj = null;

    // List
    List<ItemBox> itembox_list = new List<ItemBox>();
    /// <summary>
    /// Slot that currently has taps counted; ItemActiveCheck sets it and ItemInit clears it.
    /// </summary>
    ItemBox previtem = null;

    public ItemUpScreen ItemUp { get { return item_upscreen; } }

    #endregion

    #region ビルトイン

    void Awake()
    {
        // アイテムが名前順に並んでいるのとおんなじにする為
        var childrens = itembox_obj.Cast<Transform>().OrderBy(t => t.name);
        
        foreach (var child in childrens)
        {
            var obj = child.GetComponent<ItemBox>();

            // Children without an ItemBox are skipped.
            if (obj != null)
                itembox_list.Add(obj);
        }
    }

	#endregion
	
	#region メソッド

    public void Init()
    {
    }

    /// <summary>
    /// アイテムのコライダーのON、OFF　切替
    /// </summary>
    /// <param name="isactive"></param>
    public void IsItemColl(bool isactive)
    {
        // Every slot needs a Collider2D for this to work.
        itembox_list.ForEach(item => item.GetComponent<Collider2D>().enabled = isactive);
    }

    /// <summary>
    /// アイテムを手に入れたよ
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="upobj"></param>
    public void OnItemGet(GameObject obj, GameObject upobj)
    {
        // Fills the first empty slot only; when every slot is full, or obj is null, nothing
        // happens.
        for (int i = 0; i < itembox_list.Count; i++)
        {
            if (!itembox_list[i].IsItem && obj != null)
            {
                itembox_list[i].SetItem(obj, upobj);
                break;
            }
        }
    }

    public void OnItemGet(GameObject obj, string upobjname)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            if (!itembox_list[i].IsItem && obj != null)
            {
                // The view object is looked up by name only once an empty slot is found.
                var upscreenobj = UpScreenGroup.GetUpScreenObj(upobjname);
                itembox_list[i].SetItem(obj, upscreenobj);
                break;
            }
        }
    }

    public void OnItemGet(string itemname, string upobjname, bool getsound = true)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            if (!itembox_list[i].IsItem)
            {
                var upscreenobj = UpScreenGroup.GetUpScreenObj(upobjname);
                itembox_list[i].SetItem(itemname, upscreenobj, getsound);
                break;
            }
        }
    }

    /// <summary>
    /// アイテムをボックスから削除する
    /// </summary>
    /// <param name="itemname"></param>
    public void ItemUsed(params string[] itemname)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            // Every slot is compared with every name, so all slots holding a listed sprite are
            // emptied.
            for (int j = 0; j < itemname.Length; j++)
            {
                if (itembox_list[i].ItemName == itemname[j])
                {
                    itembox_list[i].ItemUsed();
                }
            }
        }
    }

    /// <summary>
    /// アイテムの枠を表示しないのに使う
    /// </summary>
    /// <param name="itemname"></param>
    public void ItemUsedToFrame(params string[] itemname)
    {
        for (int i = 0; i < itembox_list.Count; i++)
        {
            for (int j = 0; j < itemname.Length; j++)
            {
                if (itembox_list[i].ItemName == itemname[j])
                {
                    itembox_list[i].ItemUsedToFrame();
                }
            }
        }
    }

    /// <summary>
    /// アイテムを合成する
    /// </summary>
    /// <param name="itemname"></param>
    public void Synthesis(params string[] itemname)
    {
        // Combining items only removes the listed ones; no new item is added here.
        ItemUsed(itemname);
    }
    
    /// <summary>
    /// 使用中のアイテムのチェック、使用中以外のもののカウントをすべて０にする　くりかえしアイテム問題解決用
    /// 一つのアイテムのみ使用中にする処理
    /// </summary>
    /// <param name="nowitem"></param>
    public void ItemActiveCheck(ItemBox nowitem)
    {
        // Example: tapping A stores A and returns; tapping B then resets A if its count is at
        // least 1 and stores B. Every slot's frame and Session flag are cleared before B's OnItem
        // applies its own frame.
        if (previtem == null)
        {
            previtem = nowitem;
        }

        if (previtem == nowitem)
            return;

        for (int i = 0; i < itembox_list.Count; i++)
        {
            if (previtem != null && previtem == itembox_list[i] && previtem != nowitem)
            {
                if (previtem.TapCount >= 1)
                {
                    previtem.Init();
                    previtem = nowitem;
                }
            }

            // セッションのbool値を直す
            Session.SetBoolean(itembox_list[i].ItemName, false);
            itembox_list[i].IsActiveFrame = false;
        }
    }

    /// <summary>
    /// カウントを直す
    /// </summary>
    /// <param name="nowitem"></param>
    public void ItemInit(ItemBox nowitem)
    {
        // Only the tracked slot is reset and forgotten; any other slot leaves previtem unchanged.
        if (nowitem == previtem)
        {
            previtem.Init();
            previtem = null;
        }
    }

    /// <summary>
    /// 取得中のアイテムの拡大処理をやめてカウントを0にする
    /// </summary>
    public void ItemCountInit()
    {
        // Resets only slots whose view is open: First mode at 1 or more taps, Second mode at 2 or
        // more; a Second slot at 1 tap keeps its frame.
        for (int i = 0; i < itembox_list.Count; i++)
        {
            if (itembox_list[i].GetUpCount == ItemBox.UpCount.First)
            {
                if (itembox_list[i].TapCount >= 1)
                {
                    itembox_list[i].Init();
                }
            }
            else if (itembox_list[i].GetUpCount == ItemBox.UpCount.Second)
            {
                if (itembox_list[i].TapCount >= 2)
                {
                    itembox_list[i].Init();
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Read through ItemUp by ItemBox.OnItem.
    /// </summary>
    public enum ItemUpScreen
    {
        ON,
        OFF,
    }
}
