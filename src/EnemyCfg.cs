using UnityEngine;

[CreateAssetMenu(fileName = "EnemyCfg", menuName = "Enemy/EnemyCfg", order = 0)]
public class EnemyCfg : ScriptableObject
{
    public EnemyController enemyPrefab;

    /// <summary>
    /// The enemy lives under the map, so it goes when the map goes.
    /// </summary>
    public void PutEnemy(Vector3 pos, MapManager map)
    {
        Instantiate(enemyPrefab, pos, Quaternion.identity, map.transform);
    }
}
