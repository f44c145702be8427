using UnityEngine;

/// <summary>
/// Shows the equipped weapon's icon and level on the HUD.
/// </summary>
public class BulletCountUI : MonoBehaviour
{
    public ItemOnUI itemOnUI;

    public void Init(Weapon w)
    {
        itemOnUI.Set(w);
    }
}
