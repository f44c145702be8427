/*
 * Spawn settings that place things on a map through one PutOnMap call. The base class does nothing
 * there. SpawnBoxCfg rents a Box from a pool and gives it back when the box's InitOnMap stream
 * first emits. SpawnEnemyCfg passes the position to an EnemyCfg. SpawnBoxCfgList is an asset
 * holding an array of box settings.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;
using UniRx.Async;
using DungeonBuild;
using Radish.Pooler;

public interface ISpawnable
{
    void PutOnMap(Vector3 pos, Transform parent, MapManager mapManager);
}

public class SpawnableBase:ISpawnable
{
    public int minSpawnCount;
    public int maxSpawnCount;
    public bool spawnByWall;
    [Tooltip("Use 0 for random room, make sure spawn room isnt bigger than your room count")]
    public int spawnRoom;
    public virtual void PutOnMap(Vector3 pos, Transform parent, MapManager mapManager)
    {
    }
}

[Serializable]
public class SpawnBoxCfg : SpawnableBase
{
    public Box boxPrefab;
    ObjectPooler<Box> boxPool;

    /// <summary>
    /// The pool is created on first use, and each SpawnBoxCfg instance keeps its own pool.
    /// </summary>
    void Init()
    {
        if (boxPool == null)
        {
            boxPool = new ObjectPooler<Box>(boxPrefab);
            boxPool.PreloadAsync(4, 1).Subscribe();
        }
    }

    /// <summary>
    /// The box sits half a unit below pos. Errors from InitOnMap are swallowed, and the
    /// subscription is tied to the map's lifetime, so a box not yet done when the map goes away is
    /// not returned.
    /// </summary>
    public override void PutOnMap(Vector3 pos, Transform parent, MapManager map)
    {
        Init();
        var boxItem = boxPool.Rent();

        boxItem.transform.SetParent(parent);
        boxItem.transform.position = pos + Vector3.down * 0.5f;

        boxItem.InitOnMap(map).First().Subscribe(_ => { boxPool.Return(boxItem); }, ex => { }).AddTo(map);
    }

}

[CreateAssetMenu(fileName = "SpawnBoxCfgList", menuName = " Spawn/SpawnBoxCfgList", order = 0)]
public class SpawnBoxCfgList : ScriptableObject
{
    public SpawnBoxCfg[] boxes;
}

[Serializable]
public class SpawnEnemyCfg : SpawnableBase
{
    public EnemyCfg enemyCfg;

    /// <summary>
    /// parent is not used; placement rests with enemyCfg.
    /// </summary>
    public override void PutOnMap(Vector3 pos, Transform parent, MapManager mapManager)
    {
        enemyCfg.PutEnemy(pos, mapManager);
    }
}
