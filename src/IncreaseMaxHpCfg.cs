using UnityEngine;

[CreateAssetMenu(fileName = "IncreaseMaxHpCfg", menuName = "Item/IncreaseMaxHpCfg", order = 0)]
public class IncreaseMaxHpCfg : EffectItemCfg
{
    /// <summary>
    /// Max HP is raised by a flat amount a count, not by a share.
    /// </summary>
    public float hpPerCount = 20;

    public override float EffectRatio(int itemCount)
    {
        return hpPerCount * itemCount;
    }

    public override void OnAdd(PlayerItem player, int count)
    {
        player.IncreaseMaxHp();
    }
}
