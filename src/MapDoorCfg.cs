/*
 * Door asset listing candidate maps, key items, and transition settings. RandomMap picks one map
 * with equal chance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName ="MapDoorCfg",menuName ="Data/MapDoorCfg")]
public class MapDoorCfg : ScriptableObject {
    public MapManager[] maps;
    public ItemCfg[] keys;
    public bool isCover;// 是否会替换上一张地图
    public bool isRepeat;// 上一张地图是否可以返回
    public Vector3 direction = Vector3.up;// 传送方向

    public MapManager RandomMap()
    {
        // The integer Range excludes its maximum, so any index from 0 to Length-1 can be chosen.
        int index = UnityEngine.Random.Range(0, maps.Length);
        MapManager map = maps[index];
        return map;
    }
}
