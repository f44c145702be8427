using UniRx;
using UnityEngine;

/// <summary>
/// Shared settings of one bullet kind and its pooled hit effects.
/// </summary>
[CreateAssetMenu(fileName = "BulletCfg", menuName = "Weapon/BulletCfg", order = 0)]
public class BulletCfg : ScriptableObject
{
    public float speed = 10;
    public float damageRatio = 1;
    public float vanishTime = 2;
    public TimerEffect hitWallEffect;
    public TimerEffect hitEnemyEffect;
    private ObjectPooler<TimerEffect> hitWallPool;
    private ObjectPooler<TimerEffect> hitEnemyPool;

    /// <summary>
    /// Builds the pools once; a missing effect prefab leaves its pool null and its hits unshown.
    /// </summary>
    public void Init()
    {
        if (hitWallPool == null && hitWallEffect != null)
        {
            hitWallPool = new ObjectPooler<TimerEffect>(hitWallEffect);
            hitWallPool.PreloadAsync(3, 1).Subscribe();
        }
        if (hitEnemyPool == null && hitEnemyEffect != null)
        {
            hitEnemyPool = new ObjectPooler<TimerEffect>(hitEnemyEffect);
            hitEnemyPool.PreloadAsync(3, 1).Subscribe();
        }
    }

    public void ShowHitWall(Vector3 pos)
    {
        Show(hitWallPool, pos);
    }

    public void ShowHitEnemy(ContactPoint2D contact)
    {
        Show(hitEnemyPool, contact.point);
    }

    void Show(ObjectPooler<TimerEffect> pool, Vector3 pos)
    {
        if (pool != null)
        {
            pool.Rent().Init(pool, pos, Quaternion.identity);
        }
    }
}
