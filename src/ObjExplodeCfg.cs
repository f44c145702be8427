using System;
using Radish.Pooler;
using UniRx.Async;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "ObjExplodeCfg", menuName = "MapObj/ObjExplodeCfg", order = 0)]
public class ObjExplodeCfg : ScriptableObject
{
    public int hp;
    public Sprite[] sprites;
    /// <summary>
    /// Not serialized; Init rebuilds it on first use after the asset loads.
    /// </summary>
    private ObjectPooler<ObjExplode> pooler;
    public ObjExplode prefab;
    public BoxCfg boxcfg;
    public void Init()
    {
        if (pooler == null)
        {
            pooler = new ObjectPooler<ObjExplode>(prefab);
            pooler.PreloadAsync(3, 3).Subscribe();
        }
    }

    public Sprite GetSprite()
    {
        // An empty array gives null.
        if (sprites.Length > 0)
        {
            return sprites[UnityEngine.Random.Range(0, sprites.Length)];
        }

        return null;
    }
    public void PutOnMap(Vector3 pos, Transform parent, MapManager map)
    {
        Init();
        var item = pooler.Rent();
        item.transform.SetParent(parent);
        item.transform.position = pos;
        item.transform.rotation = Quaternion.identity;
        item.cfg = this;

        // The item returns to the pool on InitOnMap's first value only, unless its explosion has
        // returned it already; an error, or the map being destroyed first, leaves it out.
        item.InitOnMap(map).First().Where(_ => item.gameObject.activeSelf).Subscribe(_ => { pooler.Return(item); }, (ex) => { }).AddTo(map);
    }

    public void Return(ObjExplode obj)
    {
        if (pooler != null)
        {
            pooler.Return(obj);
        }
    }
}
