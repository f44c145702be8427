/*
 * Oil item config with its own static pool of GoldOnMap-typed objects. Its prefab needs a
 * GoldOnMap component, or InitPool builds nothing. Eating plays the pickup sound and adds amount
 * times num to the player's experience, e.g. amount 10 and num 2 give 20.
 */
using UnityEngine.UI;
using UniRx;
using UnityEngine;

[CreateAssetMenu (fileName = "OilCfg", menuName = "Item/OilCfg", order = 0)]
public class OilCfg : ItemCfg
{
    public int amount;

    static ActorPooler<GoldOnMap> oilPool;

    public override void InitPool()
    {
        var oilPrefab = itemOnMapPrefab as GoldOnMap;
        if (oilPool == null && oilPrefab != null) {
            oilPool = new ActorPooler<GoldOnMap>(oilPrefab);
            oilPool.PreloadAsync(3, 1).Subscribe();
        }
    }

    public override void PutItem(Vector3 position, PlayerControl player, int num = 1) {
        var item = oilPool.Rent();
        item.Init(this, num, position, player);
    }

    public override void ReturnItem(ItemOnMap item) {
        var goldItem = item as GoldOnMap;
        if (goldItem != null) {
            oilPool.Return(goldItem);
        }
    }

    public override float EffectRatio(int itemCount)
    {
        return itemCount;
    }

    public override void OnEatItem(PlayerControl player, int num)
    {
        player.GetComponent<PlayerItem>().PlaySound(getSound);
        player.cfgCtrl.playerExp.Value += amount * num;
    }
}
