/*
 * Tracks the items a player holds and turns them into effect numbers for damage, healing, speed
 * and other stats. Counts live in itemCountDic, keyed by item id, as components added to
 * ItemParent; effect lookups go by item type through itemDic, and then read the count from
 * itemCountDic by the same item's id, so both must hold an item for its effect to apply. Most
 * effect methods read the player's base config values and scale them by the item's EffectRatio for
 * its count. Init must run before any effect method, since it sets the player and config stream
 * they read.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class PlayerItem : MonoBehaviour
{
    [HideInInspector]
    public PlayerControl player;
    public Dictionary<System.Type, ItemCfg> itemDic = new Dictionary<System.Type, ItemCfg>();
    public AudioClip getGoldSound;
    private ReactiveProperty<PlayerConfig> playerConfigStream;
    public ItemDesValue descItem;
    public ItemCfgValue eatItemCfg;
    public CompositeDisposable disposables = new CompositeDisposable();
    public ReactiveDictionary<int, ItemCfgAndNum> itemCountDic = new ReactiveDictionary<int, ItemCfgAndNum>();
    public GameObject ItemParent;

    public void Init(PlayerControl aplayer)
    {
        player = aplayer;
        playerConfigStream = player.playerConfigValue;
        // Zipping the money stream with itself shifted by one pairs each value with the next to
        // give the change; 10 then 15 gives 5 and plays the sound, 15 then 12 gives -3 and plays
        // nothing.
        player.playerMoney.Zip(player.playerMoney.Skip(1), (x, y) => y - x)
            .Where(n => n > 0)
            .Subscribe(_ =>
            {
                PlaySound(getGoldSound);
            }).AddTo(disposables).AddTo(this);
    }
    private void OnDestroy()
    {
        Reset();
    }
    /// <summary>
    /// Also runs on destroy; it lets each item undo itself, empties both tables and disposes every
    /// subscription added in Init.
    /// </summary>
    public void Reset()
    {
        foreach (var item in itemDic)
        {
            item.Value.OnReset();
        }
        itemDic.Clear();
        itemCountDic.Clear();
        disposables.Clear();
    }

    public void AddItem(ItemCfg cfg, int num)
    {
        if (cfg == null)
        {
            return;
        }
        // A new item is initialised and gets its count component once; later copies only raise the
        // count.
        if (!itemCountDic.ContainsKey(cfg.id))
        {
            cfg.Init(this);
            var icn = ItemParent.AddComponent<ItemCfgAndNum>();
            icn.cfg = cfg;
            icn.num.Value = num;
            itemCountDic[cfg.id] = icn;
        }
        else
        {
            itemCountDic[cfg.id].num.Value += num;
        }
        // OnAdd is passed the total count after this addition, not the amount just added.
        cfg.OnAdd(this, itemCountDic[cfg.id].num.Value);
        PlaySound(cfg.getSound);
        ShowDesc(cfg);
        if (cfg.type == ItemType.eat)
        {
            // Forcing the notify makes picking up the same eat item twice still signal each time.
            eatItemCfg.prop.SetValueAndForceNotify(cfg);
        }
    }

    public void PlaySound(AudioClip clip)
    {
        AudioSource aSource = GetComponent<AudioSource>();
        if (aSource != null && clip != null)
        {
            aSource.PlayOneShot(clip);
        }
    }

    protected virtual void ShowDesc(ItemCfg cfg)
    {
        descItem.prop.SetValueAndForceNotify(new ItemDes(cfg.nameKey, cfg.descKey));
    }

    /// <summary>
    /// Lowers the count by one regardless of how many were added at once, and drops the entry once
    /// it reaches zero or less.
    /// </summary>
    public void RemoveItem(ItemCfg cfg)
    {
        itemCountDic[cfg.id].num.Value -= 1;
        if (itemCountDic[cfg.id].num.Value <= 0)
        {
            itemCountDic.Remove(cfg.id);
        }
    }

    public float AddRatio(System.Type itemType)
    {
        if (HasCfg(itemType))
        {
            ItemCfg it = itemDic[itemType];
            int num = itemCountDic[it.id].num.Value;
            return it.EffectRatio(num);
        }
        // Types the player does not hold add nothing.
        return 0;
    }

    public void IncreaseCureEffect(int cureHp, Vector3 position)
    {
        if (HasCfg(typeof(IncreaseCureCfg)))
        {
            ItemCfg it = itemDic[typeof(IncreaseCureCfg)];
            IncreaseCureCfg ic = it as IncreaseCureCfg;
            ic.ShowEffect(position, cureHp);
        }
    }

    public float ProtectEffect(float damage)
    {
        // With a protect ratio of 0.2, 100 damage becomes 80.
        return damage * (1 - AddRatio(typeof(IncreaseProtect)));
    }

    public bool HasCfg(System.Type type)
    {
        return itemDic.ContainsKey(type);
    }

    public float StickEffect(EnemyController enemy)
    {
        float damage = playerConfigStream.Value.damage;
        if (HasCfg(typeof(StickCfg)))
        {
            ItemCfg it = itemDic[typeof(StickCfg)];
            StickCfg sc = it as StickCfg;
            if (sc.HasEffect(enemy))
            {
                int num = itemCountDic[it.id].num.Value;
                // The bonus multiplies the player's base damage; a ratio of 0.5 on 20 damage gives
                // 30.
                damage = playerConfigStream.Value.damage * (1 + sc.EffectRatio(num));
                sc.ShowEffect(enemy.transform.position, damage);
            }
        }
        return damage;
    }

    public void DeadBomb(EnemyController enemy)
    {
        // Random.Range on ints excludes the top, so r is 0, 1 or 2 and the bomb goes off only on
        // 2, one time in three.
        int r = Random.Range(0, 3);
        if (r > 1)
        {
            ItemCfg it = itemDic[typeof(DeadBombCfg)];
            int num = itemCountDic[it.id].num.Value;
            DeadBombCfg db = it as DeadBombCfg;
            float damage = playerConfigStream.Value.damage * (1 + it.EffectRatio(num));
            db.DeadEffect(enemy.transform.position, damage, this);
        }
    }

    public bool HasRocketEffect(Transform firePt)
    {
        if (HasCfg(typeof(RocketCfg)))
        {
            ItemCfg it = itemDic[typeof(RocketCfg)];
            RocketCfg rc = it as RocketCfg;
            if (rc.HasEffect())
            {
                rc.RocketEffect(firePt, this);
                return true;
            }
        }
        return false;
    }


    public float RocketEffect(EnemyController enemy)
    {
        float damage = playerConfigStream.Value.damage;
        if (HasCfg(typeof(RocketCfg)))
        {
            ItemCfg it = itemDic[typeof(RocketCfg)];
            RocketCfg rc = it as RocketCfg;
            int num = itemCountDic[it.id].num.Value;
            damage = playerConfigStream.Value.damage * (1 + rc.EffectRatio(num));
        }
        return damage;
    }

    public float NetDamage()
    {
        return playerConfigStream.Value.damage * AddRatio(typeof(NetCfg));
    }

    public void SuckBlood(float attack)
    {
        if (HasCfg(typeof(SuckBloodCfg)))
        {
            ItemCfg it = itemDic[typeof(SuckBloodCfg)];
            SuckBloodCfg sbc = it as SuckBloodCfg;
            float r = Random.value;
            // The lifesteal ratio for the item count serves as the chance to heal at all.
            if (r < AddRatio(typeof(SuckBloodCfg)))
            {
                float maxHp = player.playerMaxHP.Value;
                // Heal rounds up; an attack of 37 with a suck ratio of 0.1 heals 4.
                int sc = Mathf.CeilToInt(attack * (sbc.suckRatio));
                // The effect is shown only when something is healed and the player is below max
                // HP, but the clamp below still runs either way.
                if (sc > 0 && maxHp > player.playerHP.Value)
                {
                    sbc.ShowEffect(player.transform.position, sc);
                }
                player.playerHP.Value = Mathf.Clamp(player.playerHP.Value + sc, -2000, maxHp);
            }
        }
    }

    public bool IsBigAttack()
    {
        // The item bonus is added to the base chance, so a 0.1 base plus 0.05 gives a 15 percent
        // chance.
        float bigAttackPossibitiy = playerConfigStream.Value.bigAttackPossibility + AddRatio(typeof(IncreaseBAPCfg));
        return Random.Range(0.0f, 1.0f) < (bigAttackPossibitiy);
    }
    public float BigAttackRatio()
    {
        return playerConfigStream.Value.bigAttack + AddBigAttackRatio();

    }
    private float AddBigAttackRatio()
    {
        return 0;

    }

    public float StunEffect()
    {
        if (HasCfg(typeof(StunCfg)))
        {
            ItemCfg it = itemDic[typeof(StunCfg)];
            StunCfg sc = it as StunCfg;
            if (sc.HasEffect())
            {
                int num = itemCountDic[it.id].num.Value;
                return it.EffectRatio(num);
            }
        }
        return 0;
    }
    public void IncreaseSpeedEffect()
    {
        if (HasCfg(typeof(IncreaseSpeedCfg)))
        {
            ItemCfg it = itemDic[typeof(IncreaseSpeedCfg)];
            int num = itemCountDic[it.id].num.Value;
            // Speed is worked out from the config value each time, so calling this again does not
            // stack the bonus.
            player.m_MoveSpeed = player.playerConfigValue.Value.moveSpeed * (1 + it.EffectRatio(num));
        }
    }

    public void IncreaseMaxHp()
    {
        if (HasCfg(typeof(IncreaseMaxHpCfg)))
        {
            ItemCfg it = itemDic[typeof(IncreaseMaxHpCfg)];
            int num = itemCountDic[it.id].num.Value;
            // Unlike the other bonuses, this ratio is added to the config HP as a flat amount
            // rather than used as a multiplier.
            player.playerMaxHP.Value = player.playerConfigValue.Value.hp + it.EffectRatio(num);
        }
    }
}
