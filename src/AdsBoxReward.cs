/*
 * Ad reward asset that drops one item of a randomly chosen weapon the local player holds, at the
 * given position. With no player, no weapon manager or an empty weapon list, nothing is dropped.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "AdsBoxReward", menuName = "Ads/AdsBoxReward", order = 0)]
public class AdsBoxReward : IAdsReward
{
    public LocalPlayerValue localPlayer;

    public override void OnAdsReward(Vector3 pos)
    {
        if (localPlayer.prop.Value != null && localPlayer.prop.Value.weaponManager != null)
        {
            WeaponManager weaponManager = localPlayer.prop.Value.weaponManager;
            var weaponList = weaponManager.weaponList;
            if (weaponList.Count > 0)
            {
                // Integer Range excludes its upper bound, so i runs from 0 to Count-1.
                int i = UnityEngine.Random.Range(0, weaponList.Count);
                var weapon = weaponList[i];
                weapon.cfg.PutItem(pos, localPlayer.prop.Value, 1);
            }
        }
    }

    public override void OnNoReward()
    {
    }
}
