using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays the player's item dictionary using a fixed array of pre-made slots instead of creating
/// objects. Init shows the existing entries and then follows add, remove and reset events. Rent
/// activates the first inactive slot, and Return deactivates it again. itemList tracks the slots in
/// use, so removal can find the slot by its config.
/// </summary>
public class ItemScroll : MonoBehaviour
{
    public ItemOnUI[] itemArray;
    ReactiveDictionary<int, ItemCfgAndNum> itemCountDic;

    List<ItemOnUI> itemList = new List<ItemOnUI>();

    public void Init(PlayerControl p, CompositeDisposable disposables)
    {
        var pItem = p.GetComponent<PlayerItem>();
        itemCountDic = pItem.itemCountDic;

        // Existing entries are shown first because ObserveAdd reports only later additions.
        foreach (var s in itemCountDic)
        {
            InitItem(s.Value);
        }

        pItem.itemCountDic.ObserveAdd().Subscribe(s => OnAddItemEvent(s)).AddTo(disposables).AddTo(this);
        pItem.itemCountDic.ObserveRemove().Subscribe(s => OnRemoveItem(s)).AddTo(disposables).AddTo(this);
        pItem.itemCountDic.ObserveReset().Subscribe(s => Clear()).AddTo(disposables).AddTo(this);
    }

    void InitItem(ItemCfgAndNum cfgNum)
    {
        // Rent returns null when every slot is active, so the entry is not displayed.
        var item = Rent();
        if (item != null)
        {
            item.Set(cfgNum);
            itemList.Add(item);
        }
    }

    private void OnAddItemEvent(DictionaryAddEvent<int, ItemCfgAndNum> s)
    {
        var cfgNum = s.Value;
        OnAddItem(cfgNum);
    }

    void OnAddItem(ItemCfgAndNum cfgNum)
    {
        var item = Rent();

        if (item != null)
        {
            item.Set(cfgNum);
            itemList.Add(item);
        }
    }

    private void OnRemoveItem(DictionaryRemoveEvent<int, ItemCfgAndNum> s)
    {
        var cfgNum = s.Value;
        // Matches by config reference; with no match the item is null, so the list removal and
        // Return do nothing.
        var item = GetItem(cfgNum.cfg);
        itemList.Remove(item);
        Return(item);
    }

    ItemOnUI GetItem(ItemCfg acfg)
    {
        foreach (var item in itemList)
        {
            if (item.cfg == acfg)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Hides every slot on a dictionary reset and empties the tracking list.
    /// </summary>
    void Clear()
    {
        foreach (var item in itemList)
        {
		    Return(item);
        }
        itemList.Clear();
    }

    ItemOnUI Rent()
    {   
        for (int i = 0; i < itemArray.Length; i++)
        {
            // Null array entries are skipped, and active slots count as in use.
            if (itemArray[i] != null && !itemArray[i].gameObject.activeSelf)
            {
                itemArray[i].gameObject.SetActive(true);
                return itemArray[i];
            }
        }
        return null;
    }

    void Return(ItemOnUI item)
    {
        if (item != null)
        {
            item.gameObject.SetActive(false);
        }
    }

    int Count(ItemCfg cfg)
    {
        if (itemCountDic.ContainsKey(cfg.id))
        {
            return itemCountDic[cfg.id].num.Value;
        }
        return 0;
    }
}
