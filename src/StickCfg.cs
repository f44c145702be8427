/*
 * Effect item asset whose overloads ignore the enemy and round float damage, for example 2.5 to 2,
 * before calling the base.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StickCfg", menuName = "Item/StickCfg", order = 0)]
public class StickCfg : EffectItemCfg
{
    public bool HasEffect(EnemyController enemy)
    {
        return base.HasEffect();
    }

    public void ShowEffect(Vector3 position, float damage)
    {
        base.ShowEffect(position, Mathf.RoundToInt(damage));
    }
}
