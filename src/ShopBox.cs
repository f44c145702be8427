/*
 * Box that shows its item's icon and count while closed, and clears the icon after a successful
 * open.
 */
using TMPro;
using UniRx;
using UnityEngine;

// 可摆放的盒子
public class ShopBox : Box
{
    public SpriteRenderer itemShow;
    public TextMeshPro numText;
    public override void Init()
    {
        base.Init();
        itemShow.sprite = itemInBox.cfg.icon;
        // The count shows only above one: itemNum 3 shows "3", and itemNum 1 shows nothing.
        numText.text = itemInBox.itemNum > 1 ? itemInBox.itemNum.ToString() : string.Empty;
    }
    protected override void OnSuccessOpenBox()
    {
        base.OnSuccessOpenBox();
        itemShow.sprite = null;
    }
}
