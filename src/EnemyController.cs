using UnityEngine;

/// <summary>
/// An enemy: it takes damage until its hp runs out and hits whatever IHitable it touches.
/// </summary>
public class EnemyController : MonoBehaviour, IAttackable
{
    public float hp = 10;
    public float attack = 10;
    public float attackInterval = 1;
    private Collider2D touching;
    private float nextAttackTime;

    public void OnAttacked(float damage, PlayerItem playerItem)
    {
        hp -= damage;
        if (hp <= 0)
        {
            Destroy(gameObject);
        }
    }

    // Inside a trigger the hits repeat every attackInterval until it leaves; a collision hits once
    // (within the interval).
    void OnTriggerEnter2D(Collider2D other)
    {
        if (Hit(other))
        {
            touching = other;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other == touching)
        {
            touching = null;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        Hit(other.collider);
    }

    void Update()
    {
        if (touching != null)
        {
            Hit(touching);
        }
    }

    bool Hit(Collider2D other)
    {
        var hitable = other.GetComponentInParent<IHitable>();
        if (hitable == null)
        {
            return false;
        }
        if (Time.time >= nextAttackTime)
        {
            nextAttackTime = Time.time + attackInterval;
            hitable.OnHit(attack);
        }
        return true;
    }
}
