/*
 * Resolves a bullet hit by the layer of the collided object. Walls show a wall hit at the first
 * contact point. Enemies take the item's stick effect times the bullet's damage ratio and the
 * weapon ratio. MoveItem objects take that damage without the stick factor if they implement
 * IAttackable.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class PlayerBullet : PlayerBulletBase
{
    /// <summary>
    /// Holds the last contact point, so a collision with no contacts reuses the previous point, or
    /// zero on the first hit.
    /// </summary>
    Vector3 hitPt = Vector3.zero;
    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.contacts.Length > 0)
        {
            hitPt.x = other.contacts[0].point.x;
            hitPt.y = other.contacts[0].point.y;
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            cfg.ShowHitWall(hitPt);
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            var enemy = other.gameObject.GetComponent<EnemyController>();
            var damage = playerItem.StickEffect(enemy) * cfg.damageRatio * weaponRatio;
            if (other.contacts != null && other.contacts.Length > 0)
            {
                cfg.ShowHitEnemy(other.contacts[0]);
            }
            enemy.OnAttacked(damage, playerItem);
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("MoveItem"))
        {
            var attackable = other.gameObject.GetComponent<IAttackable>();
            var damage = cfg.damageRatio * weaponRatio;
            cfg.ShowHitWall(hitPt);
            if (attackable != null)
            {
                attackable.OnAttacked(damage, playerItem);
            }
        }
    }
}
