/*
 * Gold item config with its own static pool of GoldOnMap objects, shared by every GoldCfg asset.
 * Eating plays the pickup sound and adds amount times num to the player's money.
 */
using UnityEngine.UI;
using UniRx;
using UnityEngine;

[CreateAssetMenu (fileName = "GoldCfg", menuName = "Item/GoldCfg", order = 0)]
public class GoldCfg : ItemCfg
{
    public int amount;

    static ActorPooler<GoldOnMap> goldPool;

    public override void InitPool()
    {
        var goldPrefab = itemOnMapPrefab as GoldOnMap;
        // Builds the pool once, and only when the prefab is a GoldOnMap; PutItem relies on
        // InitPool having already run.
        if (goldPool == null && goldPrefab != null) {
            Debug.Log("goldPool init");
            goldPool = new ActorPooler<GoldOnMap>(goldPrefab);
            goldPool.PreloadAsync(3, 1).Subscribe();
        }
    }

    public override void PutItem(Vector3 position, PlayerControl player, int num = 1) {
        var item = goldPool.Rent();
        item.Init(this, num, position, player);
    }

    public override void ReturnItem(ItemOnMap item) {
        // Items that are not GoldOnMap are not handed back to this pool.
        var goldItem = item as GoldOnMap;
        if (goldItem != null) {
            goldPool.Return(goldItem);
        }
    }

    public override float EffectRatio(int itemCount)
    {
        return itemCount;
    }

    public override void OnEatItem(PlayerControl other, int num)
    {
        other.GetComponent<PlayerItem>().PlaySound(getSound);
        other.playerMoney.Value += amount * num;
    }
}
