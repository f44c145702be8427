/*
 * Box configuration asset: the price, a weighted item table, the player whose money is spent, and
 * a pooled effect placed when a box is empty. Boxes call GetRandomItem to pick their contents and
 * PutEmptyEffect when there is no item.
 */
using System;
using UniRx;
using UnityEngine;

[System.Serializable]
public class ItemCfgWeight
{
    public ItemCfg cfg;
    public int weight;
    public int itemNum = 1;
}

[CreateAssetMenu(fileName ="BoxCfg",menuName ="Data/BoxCfg")]
public class BoxCfg : ScriptableObject
{
    public int initPrice;
    public int addPrice;
    public ItemCfgWeight[] boxItemList;
    public LocalPlayerValue localPlayer;
    public TimerEffect emptyEffectPrefab;

    /// <summary>
    /// Static, so a single pool is shared by all BoxCfg assets. The first asset with a prefab
    /// creates it.
    /// </summary>
    protected static ObjectPooler<TimerEffect> emptyEffectPool;

    void Init()
    {
        if (emptyEffectPool == null && emptyEffectPrefab != null)
        {
                emptyEffectPool = new ObjectPooler<TimerEffect>(emptyEffectPrefab);
                // 预先加载对象
                emptyEffectPool.PreloadAsync(3, 1).Subscribe();
        }
    }

    /// <summary>
    /// Weighted pick. With weights 1, 3 and 0 the total is 4: roll 0 gives the first entry, rolls
    /// 1–3 give the second, and the zero-weight entry is never chosen. If all weights are 0 the
    /// roll is 0 and the fallback returns the first entry.
    /// </summary>
    public ItemCfgWeight GetRandomItem()
    {
        int totalWeight = 0;
        for (int i = 0; i < boxItemList.Length; i++)
        {
            totalWeight += boxItemList[i].weight;
        }
        int index = UnityEngine.Random.Range(0, totalWeight);
        int init = 0;
        for (int i = 0; i < boxItemList.Length; i++)
        {
            init += boxItemList[i].weight;
            if (index < init)
            {
                return boxItemList[i];
            }
        }
        return boxItemList[0];
    }

    /// <summary>
    /// Linear growth. With initPrice 10 and addPrice 5, sellTime 2 costs 20.
    /// </summary>
    public int ComputePrice(int sellTime)
    {
        return initPrice + sellTime * addPrice;
    }

    public void PutEmptyEffect(Vector3 pos)
    {
        Init();
        if (emptyEffectPool != null)
        {
            TimerEffect effect = emptyEffectPool.Rent();
            effect.Init(emptyEffectPool, pos, Quaternion.identity);
        }
    }
}
