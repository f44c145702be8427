using UnityEngine;
using System;

[Serializable]
public class SpawnEnemyCfg: SpawnableBase
{
    public EnemyManager.EnemyCfg enemyCfg;


    /// <summary>
    /// This passes placement through to the enemy config, so the dungeon spawner can treat enemies
    /// like any other SpawnableBase.
    /// </summary>
    public override void PutOnMap(Vector3 pos, Transform parent, MapManager map)
    {
        enemyCfg.PutOnMap(pos, parent, map);
    }    
}

[CreateAssetMenu(fileName = "SpawnEnemyCfgList",menuName =" Spawn/SpawnEnemyCfgList",order =0)]
public class SpawnEnemyCfgList : ScriptableObject
{
    public SpawnEnemyCfg[] enemys;
}
