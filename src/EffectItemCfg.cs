using UniRx;
using UnityEngine;

/// <summary>
/// Base of the effect items that PlayerItem looks up by type: each count adds ratio to the effect
/// (0.25 reads 25% a count), chance is the roll of the effects that only sometimes happen, and
/// ShowEffect floats the item's icon with a value.
/// </summary>
public abstract class EffectItemCfg : ItemCfg
{
    public float ratio = 0.25f;
    public float chance = 0.2f;
    public ItemTextEffect textEffectPrefab;
    private ActorPooler<ItemTextEffect> textPool;

    public override float EffectRatio(int itemCount)
    {
        return ratio * itemCount;
    }

    /// <summary>
    /// Runs when the player first gets this item, so PlayerItem can find it by its type.
    /// </summary>
    public override void Init(PlayerItem player)
    {
        player.itemDic[GetType()] = this;
    }

    public bool HasEffect()
    {
        return Random.value < chance;
    }

    public void ShowEffect(Vector3 position, int value)
    {
        if (textPool == null)
        {
            textPool = new ActorPooler<ItemTextEffect>(textEffectPrefab);
        }
        var effect = textPool.Rent();
        effect.icon.sprite = icon;
        effect.FlowText(value, position).Subscribe(_ => textPool.Return(effect)).AddTo(effect);
    }
}
