/*
 * Weapon slot whose click, when a config is set, shows the description and publishes the weapon id
 * as the selection.
 */
using UnityEngine;

public class WeaponOnUI : ItemOnUI
{
    public IntValue selectWeaponId;

    protected override void OnItemClick()
    {   
        if (cfg != null)
        {
            base.OnItemClick();
            selectWeaponId.prop.Value = cfg.id;
        }
    }
}
