/*
 * Shows an item's localized name and description when a new one is published to the shared signal,
 * and shows the panel only while its count is above zero.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ItemDescUI : MonoBehaviour
{
    public ItemDesValue itemDescSignal;
    public GameObject node;
    public Text nameText;
    public Text descText;

    public void Start()
    {
        // Starts the count at 0, so the panel stays hidden until something raises it.
        itemDescSignal.count.Value = 0;
        // Nulls are skipped and a value equal to the last one is not shown again.
        itemDescSignal.prop.Where(t => t != null).DistinctUntilChanged().Subscribe(t => Show(t)).AddTo(this);
        itemDescSignal.count.Select(j => j > 0).Subscribe(b => ShowNote(b)).AddTo(this);
    }

    public void ShowNote(bool t)
    {
        node.SetActive(t);
    }

    public void Show(ItemDes cfg)
    {
        nameText.text = I18n.__(cfg.nameKey);
        descText.text = I18n.__(cfg.desKey);
    }
}
