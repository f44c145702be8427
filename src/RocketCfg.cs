using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "RocketCfg", menuName = "Item/RocketCfg", order = 0)]
public class RocketCfg : EffectItemCfg
{
    public PlayerBulletBase rocketPrefab;
    private ActorPooler<PlayerBulletBase> rocketPooler;

    /// <summary>
    /// Fires one pooled rocket from firePt the way BowCfg fires; it hits with the player's damage
    /// times 1 + EffectRatio, as PlayerItem.RocketEffect reckons it.
    /// </summary>
    public void RocketEffect(Transform firePt, PlayerItem playerItem)
    {
        if (rocketPooler == null)
        {
            rocketPooler = new ActorPooler<PlayerBulletBase>(rocketPrefab);
            rocketPrefab.cfg.Init();
        }
        var rocket = rocketPooler.Rent();
        rocket.Init(playerItem).Subscribe(_ => rocketPooler.Return(rocket));
        rocket.Fly(firePt, 0, playerItem, 1 + EffectRatio(playerItem.itemCountDic[id].num.Value));
    }
}
