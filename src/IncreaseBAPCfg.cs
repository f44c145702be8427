/*
 * Effect item asset that adds no members of its own to EffectItemCfg.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IncreaseBAPCfg", menuName = "Item/IncreaseBAPCfg", order = 0)]
public class IncreaseBAPCfg : EffectItemCfg
{
}
