using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// HUD slots of the player's carried weapons; clicking one selects that weapon.
/// </summary>
public class WeaponScroll : MonoBehaviour
{
    public WeaponOnUI[] itemArray;

    List<WeaponOnUI> itemList = new List<WeaponOnUI>();

    /// <summary>
    /// Fills slots from the weapons already carried, then follows adds, removes and resets. Weapons
    /// beyond the slot count are not shown.
    /// </summary>
    public void Init(PlayerControl p, CompositeDisposable disposables)
    {
        var weaponList = p.weaponManager.weaponList;

        foreach (var w in weaponList)
        {
            OnAddWeapon(w);
        }

        weaponList.ObserveAdd().Subscribe(e => OnAddWeapon(e.Value)).AddTo(disposables).AddTo(this);
        weaponList.ObserveRemove().Subscribe(e => OnRemoveWeapon(e.Value)).AddTo(disposables).AddTo(this);
        weaponList.ObserveReset().Subscribe(_ => Clear()).AddTo(disposables).AddTo(this);
    }

    void OnAddWeapon(Weapon w)
    {
        var item = Rent();
        if (item != null)
        {
            item.Set(w);
            itemList.Add(item);
        }
    }

    void OnRemoveWeapon(Weapon w)
    {
        // The slot is matched by config; none matching changes nothing.
        var item = itemList.Find(i => i.cfg == w.cfg);
        itemList.Remove(item);
        Return(item);
    }

    void Clear()
    {
        foreach (var item in itemList)
        {
            Return(item);
        }
        itemList.Clear();
    }

    /// <summary>
    /// The pool is the fixed itemArray; a slot is free exactly when its GameObject is inactive.
    /// </summary>
    WeaponOnUI Rent()
    {
        for (int i = 0; i < itemArray.Length; i++)
        {
            if (itemArray[i] != null && !itemArray[i].gameObject.activeSelf)
            {
                itemArray[i].gameObject.SetActive(true);
                return itemArray[i];
            }
        }
        return null;
    }

    void Return(WeaponOnUI item)
    {
        if (item != null)
        {
            item.gameObject.SetActive(false);
        }
    }
}
