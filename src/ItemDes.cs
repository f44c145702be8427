/*
 * ItemDes pairs the translation keys for an item's name and description. ItemDesValue keeps the
 * latest one clicked, plus a count that rises on each click and falls two seconds later.
 */
using UnityEngine;
using UniRx;

public class ItemDes
{
    public string nameKey;
    public string desKey;
    public ItemDes(string name, string des)
    {
        nameKey = name;
        desKey = des;
    }

}

[CreateAssetMenu(fileName = "ItemDesValue", menuName = "Data/ItemDesValue", order = 0)]
public class ItemDesValue : ScriptableObject
{
    public ReactiveProperty<ItemDes> prop = new ReactiveProperty<ItemDes>();
    public IntReactiveProperty count = new IntReactiveProperty();

    public void OnClick(ItemDes cfg)
    {
        prop.Value = cfg;
        count.Value += 1;
        // Overlapping clicks stack: three quick clicks hold the count above zero until two seconds
        // after the last one.
        Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe((_) =>
        {
            count.Value -= 1;
        });
    }
}
