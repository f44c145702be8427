/*
 * Effect item asset; everything it does comes from its EffectItemCfg base.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IncreaseProtect", menuName = "Item/IncreaseProtect", order = 0)]
public class IncreaseProtect : EffectItemCfg
{
}
