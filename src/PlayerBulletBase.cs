/*
 * Base for pooled player bullets: Fly aims and launches one from a fire point, and Init signals
 * the end of its flight.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class PlayerBulletBase : PoolableBase
{
    public BulletCfg cfg;
    public Rigidbody2D rb;
    [HideInInspector]
    public PlayerItem playerItem;
    protected float weaponRatio = 1f;
    public virtual void Fly(Transform firePt, float angle, PlayerItem aplayerItem, float effectRatio)
    {
        playerItem = aplayerItem;
        transform.position = firePt.position;
        // Adds angle to the fire point's z rotation, so an angle of 10 tilts the shot 10 degrees,
        // and the velocity then follows transform.right.
        transform.rotation = Quaternion.Euler(firePt.eulerAngles.x, firePt.eulerAngles.y, firePt.eulerAngles.z + angle);
        rb.velocity = transform.right * cfg.speed;
        weaponRatio = effectRatio;
    }
    public virtual IObservable<Unit> Init(PlayerItem playerCtrl)
    {
        // The vanish timer and each collision both emit, and TakeUntilDisable ends both streams
        // once the bullet is disabled.
        var a = Observable.Timer(TimeSpan.FromSeconds(cfg.vanishTime)).TakeUntilDisable(this)
            .Select(_ => Unit.Default);
        var b = gameObject.OnCollisionEnter2DAsObservable().TakeUntilDisable(this)
            .Select(_ => Unit.Default);
        return Observable.Merge(a, b);
    }
    public override void OnBeforeRent()
    {
    }
    public override void OnBeforeReturn() { }
}
