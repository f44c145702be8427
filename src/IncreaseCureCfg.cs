/*
 * Effect item asset with no members of its own beyond EffectItemCfg.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IncreaseCureCfg", menuName = "Item/IncreaseCureCfg", order = 0)]
public class IncreaseCureCfg : EffectItemCfg
{
}
