/*
 * Box that can be bought again and again, with the price rising after each sale. Each successful
 * open rolls and places a new item, charges the current price, reopens after one second, and
 * increments sellTime. The price is derived from sellTime through BoxCfg.ComputePrice, and the
 * label is refreshed whenever it changes.
 */
using System;
using UniRx;
using UnityEngine;
using UniRx.Triggers;
// 可购买的盒子
public class ConsoleBox : Box
{
    ReactiveProperty<int> sellTime = new IntReactiveProperty(0);
    ReactiveProperty<int> price = new ReactiveProperty<int>();
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // Built after base.Start, whose first label used the placeholder price 0. The subscription
        // below then rewrites the label with the real price.
        price = sellTime.Select(s => boxCfg.ComputePrice(s)).ToReactiveProperty();
        price.Subscribe(p =>
        {
            SetPriceText(PriceText());
        });
    }
    /// <summary>
    /// Unlike the base version, this neither closes the box nor rolls an item. It only resets the
    /// sale count, which returns the price to initPrice.
    /// </summary>
    public override void Init()
    {
        sellTime.Value = 0;
        GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * 16) * -1;
    }
    protected override void OnSuccessOpenBox()
    {
        itemInBox = boxCfg.GetRandomItem();
        if (itemInBox.cfg != null)
        {
            itemInBox.cfg.PutItem(ItemPlacePt.position, boxCfg.localPlayer.prop.Value,itemInBox.itemNum);
        }

        opened.Value = true;
        DecressPlayerMoney();
        // Setting opened back to false re-enables the trigger and restores the price label.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            opened.Value = false;
        });

        // Incremented after charging, so each sale pays the old price. With initPrice 10 and
        // addPrice 5 the charges are 10, then 15.
        sellTime.Value++;
    }

    protected override void DecressPlayerMoney()
    {
        boxCfg.localPlayer.prop.Value.playerMoney.Value -= price.Value;
    }

    protected override bool CanOpen()
    {
        return boxCfg.localPlayer.prop.Value.playerMoney.Value >= price.Value;
    }
    protected override string PriceText()
    {
        return string.Format("{0}$",price.Value);
    }
}
