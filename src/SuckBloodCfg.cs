/*
 * Effect item asset adding only suckRatio, 0.1 by default, to EffectItemCfg.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SuckBloodCfg", menuName = "Item/SuckBloodCfg", order = 0)]
public class SuckBloodCfg : EffectItemCfg
{
    public float suckRatio = 0.1f;
}
