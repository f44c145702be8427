/*
 * Effect item asset whose OnAdd only calls the player's IncreaseSpeedEffect, whatever the count.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IncreaseSpeedCfg", menuName = "Item/IncreaseSpeedCfg", order = 0)]
public class IncreaseSpeedCfg : EffectItemCfg
{
    public override void OnAdd(PlayerItem player, int count)
    {
        player.IncreaseSpeedEffect();
    }
}
