/*
 * Defines the base class for item configs, plus a serializable id and count pair used in saves.
 * ItemCfg spawns items on the map from an object pool and returns them after pickup. By default it
 * adds picked items to the player's PlayerItem. Subclasses change the pool, the pickup effect and
 * the effect ratio.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

[System.Serializable]
public class ItemIdAndNum
{
    public int id;
    public int num;

    /// <summary>
    /// Copies the config id and the current count from a live item entry for saving.
    /// </summary>
    public ItemIdAndNum(ItemCfgAndNum cfgNum) {
        id = cfgNum.cfg.id;
        num = cfgNum.num.Value;
    }

    public ItemIdAndNum(){
    }
}

public abstract class ItemCfg : ScriptableObject
{
    public int id;
    public string nameKey;
    public Sprite icon;
    public string descKey;
    public ItemType type;
    public ItemOnMap itemOnMapPrefab;
    public int leastChapter;
    public AudioClip getSound;
    public abstract float EffectRatio(int itemCount);
    /// <summary>
    /// Static, so one pool is shared by every ItemCfg subclass that keeps these methods, filled
    /// from the prefab of whichever config calls InitPool first.
    /// </summary>
    static ActorPooler<ItemOnMap> itemPool;

    public virtual void Init(PlayerItem player) { }

    public virtual void InitPool()
    {
        if (itemPool == null) {
            itemPool = new ActorPooler<ItemOnMap>(itemOnMapPrefab);
            itemPool.PreloadAsync(3, 1).Subscribe();
        }
    }

    public virtual void PutItem(Vector3 position, PlayerControl player, int num = 1) {
        var item = itemPool.Rent();
        item.Init(this, num, position, player);
    }

    public virtual void ReturnItem(ItemOnMap item) {
        itemPool.Return(item);
    }

    public virtual void OnEatItem(PlayerControl other, int num) {
        other.GetComponent<PlayerItem>().AddItem(this, num);
    }

    public virtual void OnAdd(PlayerItem player, int count) {
    }

    public virtual string EffectStr(PlayerConfig config, int itemCount) {
       // Turns the ratio into a percentage label, e.g. a ratio of 0.25 gives "25%".
       return (EffectRatio(itemCount) * 100) + "%";
    }

    public virtual void OnReset() { }
}
