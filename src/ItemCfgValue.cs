/*
 * Holds the most recently clicked item config and a count of clicks from the last two seconds.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "ItemCfgValue", menuName = "Data/ItemCfgValue", order = 0)]
public class ItemCfgValue : ScriptableObject
{
    public ReactiveProperty<ItemCfg> prop = new ReactiveProperty<ItemCfg>();
    public IntReactiveProperty count = new IntReactiveProperty();

    public void OnClick(ItemCfg cfg)
    {
        prop.Value = cfg;
        count.Value += 1;
        // Each click adds one and a 2 s timer removes it. Clicks at 0 s and 1 s give a count of 2
        // until 2 s, 1 until 3 s, then 0; the count stays above zero while any click is recent.
        Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe((_) =>
        {
            count.Value -= 1;
        });
    }
}
