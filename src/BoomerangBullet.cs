/*
 * Fires a boomerang bullet that flies straight out, then after a set idle time stops and homes
 * back toward the player that fired it. Fly starts the flight in the idle state, a timer switches
 * it to follow, and FixedUpdate only moves the body while following. Init returns a stream that
 * fires once the bullet is back within one physics step of the player, merged with the base
 * class's stream; the owner returns the bullet to its pool on that signal, and OnBeforeReturn puts
 * it back to sleep.
 */
using UnityEngine;
using UniRx;
using System;

public class BoomerangBullet : PlayerBulletBase
{
    /// <summary>
    /// Idle means flying out on its starting velocity, follow means homing on the player, and sleep
    /// means pooled with no movement.
    /// </summary>
    public enum FollowState { idle, follow, sleep }
    public FollowState state = FollowState.sleep;
    /// <summary>
    /// Homing velocity; it keeps its last value if the target is gone, so the bullet keeps drifting
    /// that way.
    /// </summary>
    private Vector2 v;
    /// <summary>
    /// Seconds spent following, used to ramp up the homing speed.
    /// </summary>
    private float tempTime;
    private float originDrag;
    private Vector2 originVelocity;
    public FollowCfg BoomerangFollow;
    private Transform targetTrans;


    public override void Fly(Transform firePt, float angle, PlayerItem aplayerItem, float effectRatio)
    {
        playerItem = aplayerItem;
        targetTrans = playerItem.transform;
        tempTime = 0;
        transform.position = firePt.position;
        transform.rotation = Quaternion.Euler(
          firePt.eulerAngles.x,
          firePt.eulerAngles.y,
          firePt.eulerAngles.z + angle);
        state = FollowState.idle;
        rb.velocity = transform.right * cfg.speed;

        // The timer stops when the bullet is disabled, so a pooled bullet that is rented again keeps
        // no timer of an earlier flight.
        Observable.Timer(TimeSpan.FromSeconds(BoomerangFollow.idleTime)).TakeUntilDisable(this)
            .Subscribe(_ =>
            {
                BackPlayer();
            })
            .AddTo(this);
        weaponRatio = effectRatio;
    }

    /// <summary>
    /// Drops the outward velocity so only the homing step in FixedUpdate moves the body from here
    /// on.
    /// </summary>
    private void BackPlayer()
    {
        rb.velocity = Vector2.zero;
        state = FollowState.follow;
    }

    void FixedUpdate()
    {

        if (state == FollowState.follow)
        {
            tempTime += Time.fixedDeltaTime;
            if (targetTrans != null)
            {
                var dir = (targetTrans.position - transform.position).normalized;
                // Lerp clamps its t to 0..1, so speed rises from 2 to maxVelocity and then holds;
                // with accelery 2 the top speed is reached after 0.5 seconds of following.
                v = dir * Mathf.Lerp(2, BoomerangFollow.maxVelocity, tempTime * BoomerangFollow.accelery);
            }
            rb.MovePosition(rb.position + v * Time.fixedDeltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other == null)
        {
            return;
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            if (other.gameObject.GetComponent<EnemyController>())
            {
                var enemy = other.gameObject.GetComponent<EnemyController>();
                // Enemy damage starts from the player's damage after the stick item bonus, then
                // scales by the bullet and weapon ratios.
                var damage = playerItem.StickEffect(enemy) * cfg.damageRatio * weaponRatio;
                enemy.OnAttacked(damage, playerItem);
            }
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("MoveItem"))
        {
            var moveable = other.gameObject.GetComponent<IAttackable>();
            // Movable items skip the stick bonus and take only the bullet and weapon ratios.
            var damage = cfg.damageRatio * weaponRatio;
            if (moveable != null)
            {
                moveable.OnAttacked(damage, playerItem);
            }
        }
    }

    public override IObservable<Unit> Init(PlayerItem playerItem)
    {
        var currPlayerTrans = playerItem.transform.ObserveEveryValueChanged(x => x.position);
        var diff = transform.ObserveEveryValueChanged(x => x.position)
            .CombineLatest(currPlayerTrans, (it, player) => player - it);

        // The catch distance is how far the bullet can move in one physics step at top speed, so a
        // fast bullet cannot step past the player without the check firing.
        var dynamicSqrThreshold = BoomerangFollow.maxVelocity * Time.fixedDeltaTime;
        dynamicSqrThreshold *= dynamicSqrThreshold; // square the distance threshold; 
        // Only counts while following, so passing the player on the way out does not end the
        // flight.
        var sqrDistanceHit = diff.Where(v => state == FollowState.follow && v.sqrMagnitude <= dynamicSqrThreshold)
            .Select(_ => Unit.Default);
        return Observable.Merge(sqrDistanceHit, base.Init(playerItem));
    }

    public override void OnBeforeReturn()
    {
        state = FollowState.sleep;
    }
}
