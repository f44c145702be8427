/*
 * A slot that shows an item's or weapon's icon and level, reports clicks through the shared
 * description signal, and highlights when selected. Set can be called again to reuse the slot for
 * a different entry. The ScriptableObject below holds one reactive ItemOnUI reference as an asset.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemOnUI : MonoBehaviour
{
    public ItemCfg cfg;
    public Image pic;
    public TextMeshProUGUI countTxt;
    public Button button;
    public ItemDesValue descItem;

    public Color selectColor;

    public Image frame;

    private void Awake()
    {
        // ThrottleFirstFrame ignores further clicks for 10 frames after one is handled.
        button.OnClickAsObservable().ThrottleFirstFrame(10).Subscribe(_ =>
        {
            OnItemClick();
        });
    }

    protected virtual void OnItemClick()
    {
        // Publishes a new ItemDes built from the current cfg's name and description keys.
        descItem.OnClick(new ItemDes(cfg.nameKey, cfg.descKey));
    }

    IDisposable countSubscription;

    /// <summary>
    /// Each call drops the previous count subscription, so a reused slot follows only its new entry.
    /// </summary>
    public void Set(ItemCfgAndNum cfgNum)
    {
        cfg = cfgNum.cfg;
        pic.sprite = cfg.icon;

        countSubscription?.Dispose();
        // The subscription is also tied to this object, so destroying the slot ends it.
        countSubscription = cfgNum.num.Subscribe(n => SetCount(n)).AddTo(this);
    }

    public void Set(Weapon w)
    {
        cfg = w.cfg;
        pic.sprite = cfg.icon;

        countSubscription?.Dispose();
        countSubscription = w.num.Subscribe(n => SetCount(n)).AddTo(this);
    }


    public void SetCount(int count)
    {
        countTxt.text = "Lv " + count;
    }

    public void SetSelect(bool isSet)
    {
        frame.color = isSet ? selectColor : Color.white;
    }

}

[CreateAssetMenu(fileName = "ItemOnUIValue", menuName = "UI/ItemOnUIValue", order = 0)]
public class ItemOnUIValue: ScriptableObject
{
    public ReactiveProperty<ItemOnUI> prop = new ReactiveProperty<ItemOnUI>();
}
