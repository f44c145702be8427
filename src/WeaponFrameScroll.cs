/*
 * Shows as many weapon frame slots as the login prize config allows and labels each locked slot
 * with the day it unlocks.
 */
using UnityEngine;

public class WeaponFrameScroll : MonoBehaviour
{
    public WeaponFrameOnUI[] itemArray;
    public LoginPrizeCfg cfg;

    private void Awake() {
        // Slots with index below n are shown and labeled, and the rest are hidden.
        int n = cfg.GetInitWeaponFrameNum(cfg.prizes.Length);
        for (int i = 0; i < itemArray.Length; i++)
        {
            WeaponFrameOnUI item = itemArray[i];
            item.gameObject.SetActive(i < n);
            if (i < n) {
                string s = GetText(i);
                item.Init(s);
            }
        }
    }

    /// <summary>
    /// Gives an empty label unless the slot is not yet unlocked. For a locked slot, the config
    /// entry is looked up by the slot's position after the initial frames. For example, with
    /// initWeaponFrame 2, slot index 3 looks up entry 2, and a returned day of 4 is shown as 5.
    /// </summary>
    private string GetText(int ind) {
        string t = string.Empty;
        if (DataStoreLogin.Instance != null && ind >= DataStoreLogin.Instance.weaponFrameNum) {
            int day = cfg.GetFrameCfg(ind - cfg.initWeaponFrame + 1);
            if (day > 0) {
                t = I18n.__("WeaponSlot3", day + 1);
            }
        }
        return t;
    }
}
