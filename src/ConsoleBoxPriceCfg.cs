/*
 * Price asset with the same linear rule as BoxCfg.ComputePrice.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ConsoleBoxPriceCfg", menuName = "Data/ConsoleBoxPriceCfg")]
public class ConsoleBoxPriceCfg : ScriptableObject
{
    public int initPrice;
    public int addPrice;

    public int ComputePrice(int sellTime)
    {
        return initPrice + sellTime * addPrice;
    }
}
