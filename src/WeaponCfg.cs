using UniRx;
using UnityEngine;

/// <summary>
/// Config asset of a weapon kind: its prefab, its auto-aim scan and how it aims and fires.
/// </summary>
public abstract class WeaponCfg : ItemCfg
{
    public Weapon weaponPrefab;
    public WeaponFireJoystickType weaponFireJoystickType;
    public float scanInterval = 0.1f;
    public float scanRadius = 7;
    public float fireInterval = 0.5f;
    public GameStatus gameStatus;

    public abstract void Init(Weapon gun);
    public abstract void Fire(Weapon gun);
    public abstract void RotationUpdate(Vector3 gunDir, Weapon gun);
    public abstract void FocusShow(Weapon gun, bool enable);
    public abstract void FireLogic(Weapon gun, WeaponManager wMgr, CompositeDisposable weapondisposables);

    /// <summary>
    /// A weapon picked up goes to the player's weapons, not to the item list.
    /// </summary>
    public override void OnEatItem(PlayerControl other, int num)
    {
        other.weaponManager.AddWeapon(this, num);
    }
}
