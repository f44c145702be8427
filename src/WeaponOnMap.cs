/*
 * Weapon pickup that reuses the base setup, then relabels counts above 1 as a level, e.g. num 3
 * shows "Lv 3".
 */
using UnityEngine;
using TMPro;

public class WeaponOnMap : ItemOnMap {

    public override void Init(ItemCfg acfg, int anum, Vector3 position, PlayerControl player = null)
    {
        base.Init(acfg, anum, position, player);
        if (numText != null)
        {
            numText.text = num > 1 ? "Lv " + num : string.Empty;
        }
    }

}
