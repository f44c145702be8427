/*
 * Asset with one PlayerConfig per level, indexed from zero; GetLevel returns a new default config
 * for any index outside the array.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerConfigLevelList", menuName = "Player/PlayerConfigLevelList", order = 0)]
public class PlayerConfigLevelList : ScriptableObject
{
    public PlayerConfig[] cfgs;
    public PlayerConfig GetLevel(int l)
    {
        if(l >= 0 && l < cfgs.Length)
        {
            return cfgs[l];
        }
        return new PlayerConfig();
    }
    public int LevelLength()
    {
        return cfgs.Length;
    }
}
