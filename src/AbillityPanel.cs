using UniRx;
using UnityEngine;

/// <summary>
/// Package panel listing the local player's items.
/// </summary>
public class AbillityPanel : MonoBehaviour
{
    public ItemScroll itemScroll;
    public LocalPlayerValue localPlayer;

    CompositeDisposable disposables = new CompositeDisposable();
    bool filled;

    /// <summary>
    /// The first Show binds the item slots to the player; later ones only show the panel.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        if (!filled)
        {
            filled = true;
            itemScroll.Init(localPlayer.prop.Value, disposables);
        }
    }
}
