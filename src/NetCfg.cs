/*
 * Effect item asset that adds nothing of its own to EffectItemCfg.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NetCfg", menuName = "Item/NetCfg", order = 0)]
public class NetCfg : EffectItemCfg
{
}
