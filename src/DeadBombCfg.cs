using UnityEngine;

[CreateAssetMenu(fileName = "DeadBombCfg", menuName = "Item/DeadBombCfg", order = 0)]
public class DeadBombCfg : EffectItemCfg
{
    public float radius = 3;

    /// <summary>
    /// Deals damage to every enemy within radius of the position.
    /// </summary>
    public void DeadEffect(Vector3 position, float damage, PlayerItem playerItem)
    {
        foreach (var enemy in FindObjectsOfType<EnemyController>())
        {
            if (Vector3.Distance(enemy.transform.position, position) <= radius)
            {
                enemy.OnAttacked(damage, playerItem);
            }
        }
    }
}
