/*
 * Puts pooled boxes on map slots. Each call rents a box, gives it this asset's BoxCfg, parents it
 * to the slot, and returns it to the pool on the next Restart or PreLoading message.
 */
using System;
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName ="RandomBoxCfg",menuName ="Data/RandomBoxCfg")]
public class RandomBoxCfg : ScriptableObject {
    public BoxCfg boxCfg;
    public Box boxPrefab;

    /// <summary>
    /// Created on the first PutOnMap, with four boxes preloaded.
    /// </summary>
    ObjectPooler<Box> boxPool;

    void Init()
    {
        if (boxPool == null)
        {
            boxPool = new ObjectPooler<Box>(boxPrefab);
            // 预先加载对象
            boxPool.PreloadAsync(4, 1).Subscribe();
        }
    }
    public void PutOnMap(Transform box, MapManager map)
    {
        Init();

        Box boxItem = boxPool.Rent();
        boxItem.boxCfg = boxCfg;
        boxItem.transform.SetParent(box);
        boxItem.transform.position = box.position;

        // First() limits this to a single return per placement, even though the stream keeps
        // emitting on later messages.
        var dis= boxItem.InitOnMap(map)
            .First()
            .Subscribe(_ =>
            {
                boxPool.Return(boxItem);
            }, ex =>
            {
            });

        // The wait is tied to the map object, so destroying the map ends it without returning the
        // box.
        dis.AddTo(map);
    }
}
