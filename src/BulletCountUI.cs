using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Shows the equipped weapon's icon and level on the HUD. The label follows the equipped weapon's
/// count alone: each Init drops the previous weapon's count subscription.
/// </summary>
public class BulletCountUI : MonoBehaviour
{
    public ItemOnUI itemOnUI;

    private IDisposable countSubscription;

    public void Init(Weapon w)
    {
        countSubscription?.Dispose();
        itemOnUI.cfg = w.cfg;
        itemOnUI.pic.sprite = w.cfg.icon;
        countSubscription = w.num.Subscribe(itemOnUI.SetCount).AddTo(itemOnUI);
    }
}
