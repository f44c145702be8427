/*
 * Sets up a bow weapon as a config asset: it pools bullets, fires a fan of them on trigger release
 * and aims the gun sprite. Init builds the pool once per asset, FireLogic wires input to
 * Weapon.Fire, and Fire rents each bullet, subscribes it to return to the pool on its done signal,
 * and launches it.
 */
using UnityEngine;
using UniRx;
using System;

[CreateAssetMenu(fileName = "BowCfg", menuName = "Weapon/BowCfg", order = 0)]
public class BowCfg : WeaponCfg
{
    public PlayerBulletBase bulletPrefab;
    public float angleBetweenBullet;
    private ActorPooler<PlayerBulletBase> bulletPooler;
    private int pullId;
    public int numPerFire = 1;
    /// <summary>
    /// The null check makes repeated calls do the setup only once for this asset.
    /// </summary>
    public override void Init(Weapon gun)
    {
        if (bulletPooler == null)
        {
            bulletPooler = new ActorPooler<PlayerBulletBase>(bulletPrefab);
            bulletPooler.PreloadAsync(3, 3).Subscribe();
            bulletPrefab.cfg.Init();
            pullId = Animator.StringToHash("pull");
        }
    }

    public override float EffectRatio(int itemCount)
    {
        // The weapon's ratio is just its item count, so each extra copy adds one full unit of
        // damage scaling.
        return itemCount;
    }

    public override void Fire(Weapon gun)
    {
        for (int i = 0; i < numPerFire; i++)
        {
            var bullet = bulletPooler.Rent();
            // Subscribed before Fly so the return signal is in place before the bullet moves.
            bullet.Init(gun.playerItem)
                 .Subscribe(_ =>
                 {
                     bulletPooler.Return(bullet);
                 });
            bullet.Fly(gun.firePoint, GetAngle(i), gun.playerItem, gun.cfg.EffectRatio(gun.num.Value));
        }
    }

    private float GetAngle(int i)
    {
        // Spreads the shots evenly around zero; with 10 degrees and three shots, i = 0, 1, 2 gives
        // -10, 0 and 10.
        return angleBetweenBullet * i - (angleBetweenBullet * (numPerFire - 1) / 2);
    }

    public override void RotationUpdate(Vector3 gunDir, Weapon gun)
    {
        // Crossing forward with the aim turns it a quarter turn in the XY plane; using that as the
        // up vector lines the gun's right axis up with the aim, the axis bullets fly along.
        var lookDir = Vector3.Cross(Vector3.forward, gunDir);
        gun.transform.localRotation =
            Quaternion.LookRotation(Vector3.forward, lookDir);
    }

    public override void FocusShow(Weapon gun, bool enable)
    {
        if (gun.gunFire != null)
        {
            gun.gunFire.SetBool(pullId, enable);
        }
    }
    public override void FireLogic(Weapon gun, WeaponManager wMgr, CompositeDisposable weapondisposables)
    {
        // Fires on release (false) only while in a level. ThrottleFirst limits the rate, and
        // Skip(1) drops the value the property sends when this is set up, in a level or not.
        gun._FirePress.Skip(1)
          .Where(b => !b && gameStatus.gameState.Value == GameState.InLevel)
          .ThrottleFirst(TimeSpan.FromSeconds(fireInterval))
          .Subscribe(_ =>
          {
              gun.Fire(wMgr);
          })
          .AddTo(weapondisposables);
    }
}
