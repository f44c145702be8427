using UniRx;
using UnityEngine;

/// <summary>
/// A carried weapon; its cfg decides how it aims and fires.
/// </summary>
public class Weapon : MonoBehaviour
{
    public WeaponCfg cfg;
    public Transform firePoint;
    public Animator gunFire;
    [HideInInspector]
    public PlayerItem playerItem;
    public IntReactiveProperty num = new IntReactiveProperty(1);
    public BoolReactiveProperty _FirePress = new BoolReactiveProperty();

    public void Init(WeaponManager wMgr, int anum)
    {
        num.Value = anum;
        playerItem = wMgr.GetComponent<PlayerItem>();
        cfg.Init(this);
    }

    /// <summary>
    /// Everything started here goes into disposables, which the manager clears when the weapon is
    /// put down.
    /// </summary>
    public void PutOn(WeaponManager wMgr, CompositeDisposable disposables)
    {
        wMgr._FirePress.Subscribe(b => _FirePress.Value = b).AddTo(disposables);
        _FirePress.Subscribe(b => cfg.FocusShow(this, b)).AddTo(disposables);
        // A zero axis (the stick let go) keeps the last aim, so a shot on release goes where it
        // was aimed.
        wMgr._FireAxis.Where(v => v != Vector2.zero)
            .Subscribe(v => cfg.RotationUpdate(v, this))
            .AddTo(disposables);
        cfg.FireLogic(this, wMgr, disposables);
    }

    public void Fire(WeaponManager wMgr)
    {
        cfg.Fire(this);
    }
}
