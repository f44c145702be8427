/*
 * Effect item asset; it adds no members of its own to EffectItemCfg.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StunCfg", menuName = "Item/StunCfg", order = 0)]
public class StunCfg : EffectItemCfg
{
}
