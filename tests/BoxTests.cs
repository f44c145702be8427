/*
 * Tests of the in-room boxes and breakables: price, shop, console, ad and random boxes, breakable
 * map objects, and the weighted random picks behind box contents, box prefabs and sound clips.
 * Tests start from the InRoom base. Drop instantiates a box at a room point, moves the player onto
 * it and waits briefly so the box can be used with the e step. Only swaps a config's item list for
 * a single item so that the outcome is fixed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoxTests : InRoom
{
    static T Drop<T>(T prefab, float x = 2, float y = 2.5f) where T : Component
    {
        var box = Object.Instantiate(prefab, At(x, y), Quaternion.identity);
        Put(box.transform.position);
        Run("wait 0.1");
        return box;
    }

    static ItemCfgWeight[] Only(ItemCfg cfg) => new[] { new ItemCfgWeight { cfg = cfg, weight = 1 } };

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PriceBoxSellsItsItemAndClosesOnRestart(bool empty)
    {
        NewGameInRoom();
        // A null item makes the box open to an empty effect instead of dropping an item.
        Assets.priceBoxCfg.boxItemList = Only(empty ? null : Assets.food);
        var box = Drop(Assets.priceBox);
        var look = box.GetComponent<SpriteRenderer>();
        // With 19 money, one short of the 20 price, the e press only plays the fail clip; 20 is
        // then spent exactly, leaving 0.
        Player.playerMoney.Value = 19;
        Run("e");
        Assert.Equal(new[] { "fail" }, box.GetComponent<AudioSource>().played.Select(c => c.name));
        Player.playerMoney.Value = 20;
        Run("wait 0.5", "e");
        Assert.Equal(0, Player.playerMoney.Value);
        Assert.Equal(("", "PriceBox_open"), (box.priceText.text, look.sprite.name));
        if (empty) Assert.NotNull(Find("EmptyEffect"));
        else Assert.Contains(Object.FindObjectsOfType<ItemOnMap>(), i => i.cfg == Assets.food
            && Vector3.Distance(i.transform.position, box.ItemPlacePt.position) <= 1.1f);
        // Restart closes the box again and restores its 20$ label.
        Assets.gameStatus.gameState.Value = GameState.Restart;
        Assert.Equal(("20$", "PriceBox_close"), (box.priceText.text, look.sprite.name));
    }

    [Fact]
    public void ShopBoxShowsItsItemTillBought()
    {
        NewGameInRoom();
        var box = (ShopBox)Drop(Assets.shopBox);
        // The shop box shows one of two possible items; buying it clears the shown sprite and
        // takes 30 of the starting 120, leaving 90.
        Assert.Contains(box.itemShow.sprite.name, new[] { "Trident", "IncreaseProtect" });
        Run("e");
        Assert.Null(box.itemShow.sprite);
        Assert.Equal(90, Player.playerMoney.Value);
    }

    [Fact]
    public void ConsoleBoxSellsAgainASecondLaterDearer()
    {
        NewGameInRoom();
        Assets.consoleBoxCfg.boxItemList = Only(Assets.oil);
        var box = Drop(Assets.consoleBox);
        // From 120 the first buy at 10 leaves 110 and raises the price to 15; a press 0.6 s later
        // is refused, and one 1.2 s after the buy goes through at 15, leaving 95 and a price of
        // 20.
        Assert.Equal("10$", box.priceText.text);
        Run("e");
        Assert.Equal((110, "15$"), (Player.playerMoney.Value, box.priceText.text));
        Run("wait 0.6", "e");
        Assert.Equal(110, Player.playerMoney.Value);
        Run("wait 0.6", "e");
        Assert.Equal((95, "20$"), (Player.playerMoney.Value, box.priceText.text));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AdBoxDropsAWeaponOnlyForARewardedAd(bool rewarded)
    {
        NewGameInRoom();
        var box = Drop(Assets.adsBox);
        const string offer = "Watch an ad for an item";
        Assert.Equal(offer, box.priceText.text);
        var ad = Object.FindObjectOfType<AdsUnity>();
        // Without a reward the test pushes a closed state and a skipped result into the AdsUnity
        // subjects directly; then no gun may drop and the offer text must remain.
        if (rewarded) Run("e");
        else { ad.stateSubject.OnNext(AdsState.Closed); ad.resultSubject.OnNext(AdsResult.Skip); }
        Run("wait 0.6");
        Assert.Equal(rewarded, Object.FindObjectsOfType<ItemOnMap>().Any(i => i.cfg == Assets.gun));
        Assert.Equal(rewarded ? "" : offer, box.priceText.text);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BreakableShakesOnHitsThenExplodesWithLoot(bool box)
    {
        NewGameInRoom();
        Run("aim 0 -1", "aim 0 0", "wait 0.3"); // the first release after a new game does not fire
        Assets.handFocus.prop.Value = true;
        var at = At(3.5f, 2);
        GameObject target;
        if (box) { target = Drop(Assets.randomBox, 3.5f, 2).gameObject; Run("e"); } // bought, it breaks
        else
        {
            var map = GameManager.Instance.mapDispatch.mapStack.Peek();
            Assets.breakables.PutOnMap(at, map.transform, map);
            target = Object.FindObjectsOfType<ObjExplode>().First(o => o.transform.position == at).gameObject;
        }
        // The player is put at the target's height, 3 units to its left, before the shots.
        Put(At(0.5f, 2));
        // Money plus exp before the hits, to show that the explosion pays out loot.
        int loot = Player.playerMoney.Value + Player.cfgCtrl.playerExp.Value;
        // Runs the hit, then returns the largest distance of the target from its spot over ten
        // 0.02 s waits.
        float Shake(System.Action hit)
        {
            hit();
            return Enumerable.Range(0, 10).Max(_ => { Run("wait 0.02"); return Vector3.Distance(target.transform.position, at); });
        }
        // A knife hit with no attacker must leave the target still, while one shot makes it shake
        // but keeps it active; a second shot destroys it within two seconds with an explode sound.
        Assert.Equal(0, Shake(() => ((dynamic)target.GetComponent<IAttackable>()).OnAttackedByKnife(0.5f, null)));
        Assert.True(Shake(() => Run("aim 1 0", "aim 0 0")) > 0);
        Assert.True(target.activeSelf);
        Run("aim 1 0", "aim 0 0", "wait 2");
        Assert.False(target.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.played.Any(c => c.name == "explode"));
        Assert.True(Player.playerMoney.Value + Player.cfgCtrl.playerExp.Value > loot);
        if (box) return;
        var top = GameManager.Instance.mapDispatch.mapStack.Peek();
        Assets.gameStatus.gameState.Value = GameState.Restart; // the map still stands
        var spots = Enumerable.Range(0, 8).Select(i => At(i, 0)).ToList();
        foreach (var spot in spots) Assets.breakables.PutOnMap(spot, top.transform, top);
        // Eight breakables put on that top map after Restart must all be found at their spots.
        Assert.Equal(8, Object.FindObjectsOfType<ObjExplode>().Count(o => spots.Contains(o.transform.position)));
    }

    [Theory]
    [InlineData("BoxCfg")]
    [InlineData("ChooseBoxCfg")]
    [InlineData("AudioClipVolume")]
    public void WeightedPickAndZeroWeights(string kind)
    {
        Start();
        Box[] prefabs = { Assets.priceBox, Assets.shopBox, Assets.consoleBox };
        // Each kind turns a weight array into one pick and returns the index picked, so the same
        // counts check all three pickers.
        System.Func<int[], int> pick = kind switch
        {
            "BoxCfg" => w =>
            {
                var c = ScriptableObject.CreateInstance<BoxCfg>();
                c.boxItemList = w.Select(x => new ItemCfgWeight { weight = x }).ToArray();
                return System.Array.IndexOf(c.boxItemList, c.GetRandomItem());
            },
            "ChooseBoxCfg" => w => System.Array.IndexOf(prefabs, ScriptableObject.CreateInstance<ChooseBoxCfg>()
                .RandomBox(w.Select((x, i) => new WeightBox { prefab = prefabs[i], weight = x }).ToArray())),
            _ => w =>
            {
                var a = ScriptableObject.CreateInstance<AudioClipVolume>();
                a.clips = w.Select(x => new AudioCfgWeight { weight = x }).ToArray();
                return System.Array.IndexOf(a.clips, a.GetRandomItem());
            },
        };
        Random.InitState(5);
        var n = new int[3];
        // Weights 1, 0 and 3 over 400 draws with a fixed seed: index 1, weighted 0, must never
        // come up, and index 2 should take about three quarters, near 300, so 260 to 340 is
        // allowed.
        for (int i = 0; i < 400; i++) n[pick(new[] { 1, 0, 3 })]++;
        Assert.Equal(0, n[1]);
        Assert.InRange(n[2], 260, 340);
        // With every weight 0 the pick must be index 0.
        Assert.Equal(0, pick(new[] { 0, 0, 0 }));
    }
}
