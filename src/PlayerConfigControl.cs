/*
 * Holds level and experience and derives the level's config and full-level flag from the level;
 * experience reaching the current level's exp threshold raises the level by one, capped at the
 * last index.
 */
using UnityEngine;
using UniRx;
using System;

public class PlayerConfigControl : MonoBehaviour 
{
    public ReactiveProperty<PlayerConfig> prop;
    public ReactiveProperty<bool> fullLevel;
    public IntReactiveProperty playerLevel = new IntReactiveProperty();
    public IntReactiveProperty playerExp = new IntReactiveProperty();
    public PlayerConfigLevelList levelList;
    public void Init(int initLevel, int initExp)
    {
        Debug.Log("PlayerConfigControl init level " + initLevel + " exp " + initExp);
        playerLevel.Value = initLevel;
        playerExp.Value = initExp;
        // The derived streams are built only on the first Init; later calls just reset level and
        // exp, which still flow through them.
        if(prop == null)
        {
            prop = playerLevel
                .Select(l => levelList.GetLevel(l))
                .ToReactiveProperty();
            // Full level means the last table index.
            fullLevel = playerLevel
                .Select(l => l == levelList.cfgs.Length - 1)
                .ToReactiveProperty();
            // Runs at once with the current exp, and each level-up changes prop, so the next
            // threshold comes from the new level.
            playerExp.Subscribe(e => {
                if(e >= prop.Value.exp)
                {
                    playerLevel.Value = Mathf.Clamp(playerLevel.Value + 1, 0, levelList.cfgs.Length - 1);
                }
            }).AddTo(this);
        }
    }
    /// <summary>
    /// Returns the previous level's exp threshold, so level 3 gives cfgs[2].exp, and returns 0 at
    /// level 0 or below.
    /// </summary>
    public int LastLevelExp()
    {
        if(playerLevel.Value <= 0)
        {
            return 0;
        }

        int l = Mathf.Clamp(playerLevel.Value - 1, 0, levelList.cfgs.Length);
        return levelList.cfgs[l].exp;
    }
}
