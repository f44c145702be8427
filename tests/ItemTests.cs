/*
 * Checks that items dropped in a new game's start room land off the walls, are picked up, change
 * the right stat and leave the map on restart, that the inventory counts and signals items, and
 * what each effect config yields. Read turns an item config's name into the number that item
 * changes, Lying finds the map copies of one config, and Until repeats a step until a value moves.
 * Each test starts a fresh game, and the effect test edits the shared config assets before use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : InRoom
{
    /// <summary>
    /// Key counts the distinct entries in the item dictionary, not their numbers, and any name not
    /// listed (Trident here) reads the weapon list's length.
    /// </summary>
    static float Read(string name) => name switch
    {
        "Gold" => Player.playerMoney.Value,
        "Oil" => Player.cfgCtrl.playerExp.Value,
        "Food" => Player.playerHP.Value,
        "Key" => Player.playerItem.itemCountDic.Count,
        "PetItem" => Object.FindObjectsOfType<Transform>().Count(t => t.name == "Pet(Clone)"),
        _ => Player.weaponManager.weaponList.Count,
    };

    /// <summary>
    /// Matches by config reference. FindObjectsOfType skips inactive objects, so pooled items drop
    /// out of the result.
    /// </summary>
    static ItemOnMap[] Lying(ItemCfg cfg) => Object.FindObjectsOfType<ItemOnMap>().Where(i => i.cfg == cfg).ToArray();

    [Theory]
    [InlineData("Gold", 10)]
    [InlineData("Oil", 5)]
    [InlineData("Food", 20)]
    [InlineData("Key", 1)]
    [InlineData("PetItem", 1)]
    [InlineData("Trident", 1)]
    public void ItemDropsBesideIsPickedUpAndPooledOnRestart(string name, float gain)
    {
        NewGameInRoom();
        var cfg = Assets.itemAndWeaponDic.cfgs.First(c => c.name == name);
        // HP 50 leaves room under the maximum of 100 for Food's 20.
        Player.playerHP.Value = 50;
        float before = Read(name);
        var at = At(1, 0.5f); // a wall below but for a corridor
        cfg.PutItem(at, Player);
        Run("wait 0.5");
        // Gold and Oil get 1.5 s in all and are never looked up on the map.
        if (cfg is GoldCfg || cfg is OilCfg) Run("wait 1"); // flies to the player by itself
        else
        {
            var item = Lying(cfg).Single();
            var walls = Object.FindObjectOfType<DungeonBrush>().walls;
            // The item is expected exactly 2 units, to three decimals, from the point one unit
            // above the drop spot.
            Assert.Equal(2, Vector3.Distance(item.transform.position, at + Vector3.up), 3);
            Assert.False(walls.HasTile(walls.WorldToCell(item.transform.position)));
            // Read again so that heal ticks during the half-second wait are not counted as the
            // pickup's gain.
            before = Read(name);
            Put(item.transform.position);
            Run("wait 0.02");
        }
        Assert.Empty(Lying(cfg));
        Assert.InRange(Read(name) - before, gain, gain + 2.5f); // with a heal tick or not
        // A drop with no player still lands one item, which setting Restart must then take off the
        // map.
        cfg.PutItem(at, null);
        Assert.Single(Lying(cfg));
        Assets.gameStatus.gameState.Value = GameState.Restart;
        Assert.Empty(Lying(cfg));
    }

    [Fact]
    public void InventoryCountsRemovesAndSignals()
    {
        NewGame();
        var items = Player.playerItem;
        // Amounts add up: 1 + 2 gives 3, and adding a key sets the description signal but leaves
        // the eat signal null.
        items.AddItem(Assets.key, 1);
        items.AddItem(Assets.key, 2);
        Assert.Equal(3, items.itemCountDic[Assets.key.id].num.Value);
        Assert.Equal("Key_des", Assets.itemDes.prop.Value.desKey);
        Assert.Null(Assets.eatItem.prop.Value);
        // Each call takes one away. 3 becomes 2, and two more calls reach 0, at which point the
        // entry is gone from the dictionary.
        items.RemoveItem(Assets.key);
        Assert.Equal(2, items.itemCountDic[Assets.key.id].num.Value);
        items.RemoveItem(Assets.key);
        items.RemoveItem(Assets.key);
        Assert.False(items.itemCountDic.ContainsKey(Assets.key.id));
        items.AddItem(Assets.food, 1);
        Assert.Same(Assets.food, Assets.eatItem.prop.Value);
    }

    // Two of each: ratio 0.25 a count, chance 1; the player's level 0 row: damage 5, hp 100, speed 5, cure 2/s.
    [Theory]
    [InlineData("IncreaseProtect", 50f)]   // 100 * (1 - 0.5)
    [InlineData("StickCfg", 7.5f)]         // 5 * (1 + 0.5)
    [InlineData("IncreaseCureCfg", 52.5f)] // 50 + 2 + 0.5 a second
    [InlineData("IncreaseSpeedCfg", 7.5f)] // 5 * (1 + 0.5)
    [InlineData("IncreaseMaxHpCfg", 140f)] // 100 + 20 * 2
    [InlineData("SuckBloodCfg", 53f)]      // 50 + ceil(30 * 0.1); ratio 0.6: the chance 1.2
    [InlineData("IncreaseBAPCfg", 1f)]     // ratio 0.6: 0.1 + 1.2, always
    [InlineData("StunCfg", 0.5f)]
    [InlineData("RocketCfg", 7.5f)]        // 5 * (1 + 0.5)
    [InlineData("DeadBombCfg", 2.5f)]      // enemy hp 10 - 5 * (1 + 0.5)
    [InlineData("NetCfg", 2.5f)]           // 5 * 0.5
    public void EffectFormula(string name, float expected)
    {
        NewGame();
        var cfg = Assets.effects.First(e => e.name == name);
        cfg.chance = 1;
        // Chance 1 on every config makes a single trigger certain. These two are given ratio 0.6,
        // as traced in the cases.
        if (cfg is SuckBloodCfg || cfg is IncreaseBAPCfg) cfg.ratio = 0.6f;
        var items = Player.playerItem;
        items.AddItem(cfg, 2);
        // StickEffect, RocketEffect and DeadBomb use the first enemy found on the new map.
        var enemy = Object.FindObjectOfType<EnemyController>();
        Player.playerHP.Value = 50;
        float got = cfg switch
        {
            IncreaseProtect => items.ProtectEffect(100),
            StickCfg => items.StickEffect(enemy),
            IncreaseCureCfg => Until(50, () => { Run("wait 0.02"); return Player.playerHP.Value; }),
            IncreaseSpeedCfg => Player.m_MoveSpeed,
            IncreaseMaxHpCfg => Player.playerMaxHP.Value,
            SuckBloodCfg => Until(50, () => { items.SuckBlood(30); return Player.playerHP.Value; }),
            IncreaseBAPCfg => items.IsBigAttack() ? 1 : 0,
            StunCfg => items.StunEffect(),
            RocketCfg => items.RocketEffect(enemy),
            DeadBombCfg => Until(10, () => { items.DeadBomb(enemy); return enemy.hp; }), // one time in three
            _ => items.NetDamage(),
        };
        Assert.Equal(expected, got, 3);
    }

    /// <summary>
    /// Calls step up to 60 times while the value still equals from, and returns the first changed
    /// value, or from if it never changes. For DeadBomb, which fires one time in three, 60 tries
    /// leave the enemy's 10 hp unchanged only by very rare chance.
    /// </summary>
    static float Until(float from, System.Func<float> step)
    {
        float v = from;
        for (int i = 0; i < 60 && v == from; i++) v = step();
        return v;
    }
}
