/*
 * Component pairing an item config with a reactive count that starts at 1.
 */
using UniRx;
using UnityEngine;
public class ItemCfgAndNum : MonoBehaviour
{
    public ItemCfg cfg;
    public IntReactiveProperty num = new IntReactiveProperty(1);
}
