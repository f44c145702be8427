/*
 * SpawnObjCfg passes placement on to its ObjExplodeCfg, and SpawnObjCfgList is an asset that holds
 * an array of them.
 */
using UnityEngine;
using System;

[Serializable]
public class SpawnObjCfg: SpawnableBase
{
    public ObjExplodeCfg objCfg;

    public override void PutOnMap(Vector3 pos, Transform parent, MapManager mapManager)
    {
        objCfg.PutOnMap(pos, parent, mapManager);
    }
}

[CreateAssetMenu(fileName = "SpawnObjCfgList",menuName =" Spawn/SpawnObjCfgList",order =0)]
public class SpawnObjCfgList : ScriptableObject
{
    public SpawnObjCfg[] objs;
}
