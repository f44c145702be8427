/*
 * Builds every ScriptableObject and prefab that the scenes use and publishes each one through the
 * public static fields, so other code can read them once Build returns. Build works in dependency
 * order: first the shared signal values, then the configs that hold those values, then the prefabs
 * that hold the configs, and last the player and the level models. The private helpers each make
 * one GameObject or asset through Make, wire its fields and return it, so most of Build is a chain
 * of results passed into later helpers. Midway through, Build calls Maps.Build, which reads fields
 * set earlier here and writes the map fields back, and then fills the level models with doors to
 * those maps.
 */
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Tilemaps;
using static Make;

/// <summary>
/// The project's assets as the editor holds them: the ScriptableObjects with their values and the
/// prefabs (made inside Host.BuildAssets, so they never run until Instantiate clones them).
/// </summary>
public static class Assets
{
    /// <summary>
    /// Shared game state object; weapons, boxes, doors and the player all get this same instance.
    /// </summary>
    public static GameStatus gameStatus;
    public static FloatValue bossHp;
    public static BoolValue isSingleMode, handFocus, fixJoystick, eButton, eNote, firePress;
    public static IntValue fireSwitch, selectWeapon, shakeSignal, earned, score;
    public static Vector2Value moveAxis, fireAxis;
    public static PositionValue playerPos;
    public static PositionGroupValue playerGrp;
    public static UnitValue skill;
    public static LocalPlayerValue localPlayer;
    public static ItemDesValue itemDes;
    public static ItemCfgValue eatItem;
    public static I18n i18n;
    public static DataStore dataStore;
    public static DataStoreLogin login;
    public static LoginPrizeCfg prizes;
    public static LevelModel levelModel, multiLevelModel;
    public static ItemDic itemDic, weaponDic, itemAndWeaponDic;
    public static StartShowCfgValue showCfg;
    public static PlayerConfigLevelList levelList;
    public static CameraShakeValue camShake;
    public static AudioMixer mixer;
    public static AudioMixerSnapshot normalSnapshot, pauseSnapshot;
    public static BowCfg gun, boomerang, trident;
    public static GoldCfg gold;
    public static OilCfg oil;
    public static FoodCfg food;
    public static KeyItemCfg key;
    public static PetItemCfg petItem;
    /// <summary>
    /// Created once with the class and refilled by Build, not replaced.
    /// </summary>
    public static List<EffectItemCfg> effects = new List<EffectItemCfg>();
    public static EnemyCfg enemy;
    public static BoxCfg priceBoxCfg, shopBoxCfg, consoleBoxCfg, adsBoxCfg, lootCfg;
    public static RandomBoxCfg randomBoxes;
    public static ChooseBoxCfg chooseBox;
    public static ChooseAdsBoxCfg chooseAdsBox;
    public static ObjExplodeCfg breakables;
    public static MapCfg onFoot, onMobile;
    public static IAdsReward adsBoxReward, earnDiamond, rotateAgain;
    public static Box priceBox, randomBox, shopBox, consoleBox, adsBox;
    public static PlayerControl netPlayer;
    public static MapManager coverMap, cutScene, dungeonMap, mooreMap, vnMap, tunnelMap;
    public static CoverScrollObj coverRow;
    public static HurtText hurtText;

    /// <summary>
    /// Program.Start passes this to Host.BuildAssets, and nothing here can be read before it has
    /// run.
    /// </summary>
    public static void Build()
    {
        gameStatus = Asset<GameStatus>("GameStatus");
        bossHp = Asset<FloatValue>("BossHp");
        // Starting values are written through the asset's prop: IsSingleMode starts true and Score
        // starts at 30. The other values are left as created.
        isSingleMode = Asset<BoolValue>("IsSingleMode", v => v.prop.Value = true);
        handFocus = Asset<BoolValue>("HandFocus");
        fixJoystick = Asset<BoolValue>("FixJoystick");
        eButton = Asset<BoolValue>("PlayerEButton");
        eNote = Asset<BoolValue>("ShowENote");
        firePress = Asset<BoolValue>("FirePress");
        fireSwitch = Asset<IntValue>("WeaponFireJoystickSwitch");
        selectWeapon = Asset<IntValue>("SelectWeaponId");
        shakeSignal = Asset<IntValue>("ShakeSignal");
        earned = Asset<IntValue>("EarnedDiamond");
        score = Asset<IntValue>("Score", v => v.prop.Value = 30);
        moveAxis = Asset<Vector2Value>("PlayerMoveAxis");
        fireAxis = Asset<Vector2Value>("PlayerFireAxis");
        playerPos = Asset<PositionValue>("PlayerPos");
        playerGrp = Asset<PositionGroupValue>("PlayerGroup");
        skill = Asset<UnitValue>("PlayerSkill");
        localPlayer = Asset<LocalPlayerValue>("LocalPlayer");
        itemDes = Asset<ItemDesValue>("ItemDes");
        eatItem = Asset<ItemCfgValue>("EatItem");
        showCfg = Asset<StartShowCfgValue>("StartShow");
        // The keys here match the nameKey and descKey strings given to the weapons ("gun",
        // "gun_des"), the ad box ("adbox") and the doors in Maps ("door").
        i18n = Asset<I18n>("I18n", a => a.entries = new[]
        {
            Entry("Watch Ads Get Item", "Watch an ad for an item"),
            Entry("WeaponSlot3", "Day {0}"),
            Entry("gun", "Gun"), Entry("gun_des", "Shoots straight"),
            Entry("door", "Replay door"), Entry("door_des", "Watch an ad to replay the chapter"),
            Entry("adbox", "Ad box"), Entry("adbox_des", "Watch an ad to drop a weapon"),
        });
        // DataStore holds the same handFocus asset as the field above, so both refer to one
        // object. Its item array starts empty rather than null.
        dataStore = Asset<DataStore>("DataStore", d => { d.handFocusValue = handFocus; d.itemIdNumArray = new ItemIdAndNum[0]; });
        login = Asset<DataStoreLogin>("DataStoreLogin");
        // Six login prizes that alternate gold and a weapon frame: 100 gold, frame, 200 gold,
        // frame, 300 gold, frame.
        prizes = Asset<LoginPrizeCfg>("LoginPrize", p =>
        {
            p.initWeaponFrame = 2;
            p.prizes = new[] { Prize(100, false), Prize(0, true), Prize(200, false), Prize(0, true), Prize(300, false), Prize(0, true) };
        });
        // Five player levels built by Level(hp, exp, money, speed), each with damage 5. For
        // example, the third is 140 hp, 60 exp, 30 money and speed 7.
        levelList = Asset<PlayerConfigLevelList>("PlayerLevels", l => l.cfgs = new[]
        {
            Level(100, 10, 20, 5), Level(120, 30, 25, 6), Level(140, 60, 30, 7), Level(170, 100, 35, 8), Level(200, 150, 40, 9),
        });
        // The hit shake uses amplitude 0.5 at frequency 10 on both X and Y. The run-time noise has
        // zero amplitude. camShake also holds shakeSignal, the same IntValue stored in the field.
        var noise = Asset<NoiseSettings>("HitNoise", n => n.PositionNoise = new[] { Noise(0.5f, 10f) });
        var runNoise = Asset<NoiseSettings>("RunTimeNoise", n => n.PositionNoise = new[] { Noise(0, 0) });
        camShake = Asset<CameraShakeValue>("BeHitShake", c => { c.noiseSettings = noise; c.RunTimeNoise = runNoise; c.shakeSignal = shakeSignal; });
        // One mixer with music and sfx volumes set to 0, and two snapshots on it for normal play
        // and pause.
        mixer = new AudioMixer("Mixer");
        mixer.SetFloat("musicVol", 0);
        mixer.SetFloat("sfxVol", 0);
        normalSnapshot = new AudioMixerSnapshot(mixer, "Normal");
        pauseSnapshot = new AudioMixerSnapshot(mixer, "Paused");
        onFoot = Asset<MapCfg>("OnFoot", m => m.playerMoveType = PlayerMoveType.onFoot);
        onMobile = Asset<MapCfg>("OnMobile", m => m.playerMoveType = PlayerMoveType.onMobile);

        // One follow config, shared by the gold pickup prefab and the boomerang bullet.
        var follow = Asset<FollowCfg>("Follow");
        // Pickup prefabs: only the gold one gets a FollowBehavior. Plain items and weapons pass
        // null.
        var itemOnMap = ItemPrefab<ItemOnMap>("ItemOnMap", null);
        var goldOnMap = ItemPrefab<GoldOnMap>("GoldOnMap", follow);
        var weaponOnMap = ItemPrefab<WeaponOnMap>("WeaponOnMap", null);
        var textEffect = TextEffect();
        hurtText = Go("HurtText").Add<HurtText>(h => h.text = h.gameObject.Child<TextMeshPro>("Text"));

        // hitWall is reused by both bullet configs. The rocket also uses it for enemy hits, and it
        // flies slower (8 against 12) with damageRatio 3.
        var hitWall = Effect("HitWall");
        var bullet = Asset<BulletCfg>("Bullet", b => { b.speed = 12; b.hitWallEffect = hitWall; b.hitEnemyEffect = Effect("HitEnemy"); });
        var rocketCfg = Asset<BulletCfg>("RocketBullet", b => { b.speed = 8; b.damageRatio = 3; b.hitWallEffect = hitWall; b.hitEnemyEffect = hitWall; });
        // Weapon(name, id, nameKey, bullet, numPerFire, onMap). All three share the text key
        // "gun". The trident fires 3 bullets per shot, 15 degrees apart. The boomerang's bullet
        // has a trigger collider and gets the follow config.
        gun = Weapon("Gun", 1, "gun", Bullet<PlayerBullet>("Bullet", bullet, false, null), 1, weaponOnMap);
        trident = Weapon("Trident", 2, "gun", Bullet<PlayerBullet>("TridentBullet", bullet, false, null), 3, weaponOnMap);
        boomerang = Weapon("Boomerang", 3, "gun", Bullet<BoomerangBullet>("Boomerang", bullet, true, follow), 1, weaponOnMap);
        // WeaponDic holds ids 1, 2, 3 in the order gun, trident, boomerang.
        weaponDic = Asset<ItemDic>("WeaponDic", d => d.cfgs = new ItemCfg[] { gun, trident, boomerang });

        // Item ids run 10 to 14. Gold and oil share the gold pickup prefab, so both follow.
        gold = Item<GoldCfg>("Gold", 10, ItemType.eat, goldOnMap, g => g.amount = 10);
        oil = Item<OilCfg>("Oil", 11, ItemType.eat, goldOnMap, o => o.amount = 5);
        food = Item<FoodCfg>("Food", 12, ItemType.eat, itemOnMap, f => f.amount = 20);
        key = Item<KeyItemCfg>("Key", 13, ItemType.Item, itemOnMap, k => k.amount = 1);
        // The pet prefab is made first so PetCfg can hold it.
        var pet = Go("Pet");
        pet.Art("pet");
        petItem = Item<PetItemCfg>("PetItem", 14, ItemType.Item, itemOnMap, p => p.petCfg = Asset<PetCfg>("PetCfg", c => c.petPrefab = pet));
        // The rocket bullet prefab must exist before RocketCfg below references it.
        var rocket = Bullet<PlayerBullet>("Rocket", rocketCfg, false, null);
        var effectOnMap = ItemPrefab<ItemOnMap>("EffectOnMap", null);
        // Effect ids count up from 20, so the eleven effects get 20 (IncreaseCureCfg) through 30
        // (IncreaseMaxHpCfg). effects[0] and effects[1] are referred to by index elsewhere, so
        // keep this order.
        int id = 20;
        // Clearing keeps a second Build from appending a second set of effects to the same list.
        effects.Clear();
        effects.Add(EffectItem<IncreaseCureCfg>(id++, effectOnMap, textEffect));
        effects.Add(EffectItem<IncreaseProtect>(id++, effectOnMap, textEffect));
        effects.Add(EffectItem<StickCfg>(id++, effectOnMap, textEffect));
        effects.Add(EffectItem<DeadBombCfg>(id++, effectOnMap, textEffect));
        effects.Add(EffectItem<RocketCfg>(id++, effectOnMap, textEffect, c => c.rocketPrefab = rocket));
        effects.Add(EffectItem<NetCfg>(id++, effectOnMap, textEffect));
        effects.Add(EffectItem<SuckBloodCfg>(id++, effectOnMap, textEffect, c => c.suckRatio = 0.1f));
        effects.Add(EffectItem<IncreaseBAPCfg>(id++, effectOnMap, textEffect));
        // Item assigns the type first and runs this callback last, so the stun effect ends with
        // type Effect instead of Item.
        effects.Add(EffectItem<StunCfg>(id++, effectOnMap, textEffect, c => c.type = ItemType.Effect));
        effects.Add(EffectItem<IncreaseSpeedCfg>(id++, effectOnMap, textEffect));
        effects.Add(EffectItem<IncreaseMaxHpCfg>(id++, effectOnMap, textEffect));
        // ItemDic takes a snapshot of 16 configs (5 items plus 11 effects) through ToArray before
        // the weapons are appended. That leaves 19 entries for ItemAndWeaponDic and leaves ItemDic
        // unchanged.
        var items = new List<ItemCfg> { gold, oil, food, key, petItem };
        items.AddRange(effects);
        itemDic = Asset<ItemDic>("ItemDic", d => d.cfgs = items.ToArray());
        items.AddRange(weaponDic.cfgs);
        itemAndWeaponDic = Asset<ItemDic>("ItemAndWeaponDic", d => d.cfgs = items.ToArray());

        // Enemy prefab: Enemy layer, a solid 1x1 collider and a kinematic body. The
        // EnemyController is added inside the asset callback, so the config holds it from
        // creation.
        var enemyGo = Go("Enemy");
        enemyGo.layer = Layer("Enemy");
        enemyGo.Art("enemy");
        enemyGo.Box(1, 1, false);
        enemyGo.Add<Rigidbody2D>(r => r.isKinematic = true);
        enemy = Asset<EnemyCfg>("EnemyCfg", e => e.enemyPrefab = enemyGo.Add<EnemyController>());

        // One empty effect, shared by every box config.
        var empty = Effect("EmptyEffect");
        var audio = Asset<BoxAudioCfg>("BoxAudio", a => { a.openedAudioClip = Clip("open"); a.failedAudioClip = Clip("fail"); a.resetAudioClip = Clip("reset"); });
        // BoxCfg(name, initPrice, addPrice, empty, weights). The price box costs 20 with no
        // increase. Its weights are food 3, key 1, an entry with no item 1, and gold 0. Weight
        // gives each entry itemNum 1.
        priceBoxCfg = BoxCfg("PriceBoxCfg", 20, 0, empty, Weight(food, 3), Weight(key, 1), Weight(null, 1), Weight(gold, 0));
        lootCfg = BoxCfg("LootCfg", 0, 0, empty, Weight(gold, 1), Weight(oil, 1));
        shopBoxCfg = BoxCfg("ShopBoxCfg", 30, 0, empty, Weight(trident, 1), Weight(effects[1], 1));
        // The console box starts at price 10 with addPrice 5.
        consoleBoxCfg = BoxCfg("ConsoleBoxCfg", 10, 5, empty, Weight(gold, 1), Weight(oil, 1), Weight(food, 1));
        adsBoxCfg = BoxCfg("AdsBoxCfg", 0, 0, empty, Weight(gold, 1));
        // The ad reward objects are kept as IAdsReward. The box reward holds localPlayer, and the
        // diamond reward holds the earned and score values.
        adsBoxReward = Asset<AdsBoxReward>("AdsBoxReward", r => r.localPlayer = localPlayer);
        earnDiamond = Asset<AdsEarnDiamond>("AdsEarnDiamond", r => { r.earnValue = earned; r.scoreVale = score; });
        rotateAgain = Asset<AdsRotateAgain>("AdsRotateAgain");
        // Price and random boxes share priceBoxCfg. Only the console and ad boxes take the
        // animated branch of BoxPrefab.
        priceBox = BoxPrefab<PriceBox>("PriceBox", priceBoxCfg, audio, false);
        randomBox = BoxPrefab<RandomBox>("RandomBox", priceBoxCfg, audio, false);
        // The random box also explodes into loot, and it gets a solid 1x1 collider beside the 1.5
        // trigger that BoxPrefab adds.
        randomBox.gameObject.Add<BoxExplode>(b => b.explodePrize = lootCfg);
        randomBox.gameObject.Box(1, 1, false);
        shopBox = BoxPrefab<ShopBox>("ShopBox", shopBoxCfg, audio, false);
        consoleBox = BoxPrefab<ConsoleBox>("ConsoleBox", consoleBoxCfg, audio, true);
        adsBox = BoxPrefab<AdsBox>("AdsBox", adsBoxCfg, audio, true);
        // Pairs the price config with the random box prefab; Maps hands this to its box spawn
        // points.
        randomBoxes = Asset<RandomBoxCfg>("RandomBoxCfg", r => { r.boxCfg = priceBoxCfg; r.boxPrefab = randomBox; });
        // Shop and console boxes are weighted 1:1.
        chooseBox = Asset<ChooseBoxCfg>("ChooseBoxCfg", c => c.prefabs = new[] { new WeightBox { prefab = shopBox, weight = 1 }, new WeightBox { prefab = consoleBox, weight = 1 } });
        chooseAdsBox = Asset<ChooseAdsBoxCfg>("ChooseAdsBoxCfg", c => c.prefabs = new[] { new WeightBox { prefab = adsBox, weight = 1 } });
        // Breakable crate on the MoveItem layer. ObjExplode is added inside the config callback,
        // and its sprite renderer is added there too. It has hp 2, the sprites crate (1x2) and
        // barrel (1x1), and drops from lootCfg.
        var crate = Go("Crate");
        crate.layer = Layer("MoveItem");
        crate.Box(1, 1, false);
        breakables = Asset<ObjExplodeCfg>("ObjExplodeCfg", o =>
        {
            o.hp = 2;
            o.sprites = new[] { Sprite("crate", 1, 2), Sprite("barrel") };
            o.prefab = crate.Add<ObjExplode>(e => e.spRenderer = crate.Add<SpriteRenderer>());
            o.boxcfg = lootCfg;
        });

        // Only the network player is stored here. Player is public, so other code can build a
        // local one.
        netPlayer = Player("NetPlayer", true);
        // The cover row sits 2 units below its origin.
        coverRow = Go("CoverRow", null, 0, -2).Add<CoverScrollObj>();
        coverRow.gameObject.Art("cover");
        // Both level models must exist before Maps.Build, because the cut scene there takes
        // Assets.levelModel. Their levels are filled afterwards because the doors need the maps
        // that Maps.Build assigns.
        levelModel = Levels("LevelModel");
        multiLevelModel = Levels("MultiLevelModel");
        Maps.Build();
        // Single player: two chapters of two doors each. Multiplayer below: one chapter with the
        // dungeon door.
        levelModel.levels = new[]
        {
            Chapter(Door(false, false, dungeonMap), Door(false, false, mooreMap)),
            Chapter(Door(false, false, vnMap), Door(false, false, tunnelMap)),
        };
        multiLevelModel.levels = new[] { Chapter(Door(false, false, dungeonMap)) };
    }

    static I18nEntry Entry(string key, string text) => new I18nEntry { key = key, text = text };
    static LoginPrize Prize(int gold, bool frame) => new LoginPrize { gold = gold, weaponFrame = frame };
    /// <summary>
    /// damage is fixed at 5 for every level.
    /// </summary>
    static PlayerConfig Level(int hp, int exp, int money, float speed) =>
        new PlayerConfig { hp = hp, exp = exp, money = money, moveSpeed = speed, damage = 5 };
    /// <summary>
    /// The same amplitude and frequency are applied to both axes.
    /// </summary>
    static TransformNoiseParams Noise(float amp, float freq) =>
        new TransformNoiseParams { X = new NoiseParams { Amplitude = amp, Frequency = freq }, Y = new NoiseParams { Amplitude = amp, Frequency = freq } };
    static ItemCfgWeight Weight(ItemCfg cfg, int weight) => new ItemCfgWeight { cfg = cfg, weight = weight, itemNum = 1 };

    /// <summary>
    /// Pickup prefab on the Item layer with a 1x1 trigger. It gets a FollowBehavior only when
    /// follow is given, a Num text child, a Frame child and a filter for the Wall layer.
    /// </summary>
    static T ItemPrefab<T>(string name, FollowCfg follow) where T : ItemOnMap
    {
        var go = Go(name);
        go.layer = Layer("Item");
        var r = go.Art("item");
        go.Box(1, 1, true);
        if (follow != null) go.Add<FollowBehavior>(f => f.cfg = follow);
        return go.Add<T>(i =>
        {
            i.spRenderer = r;
            i.numText = go.Child<TextMeshPro>("Num");
            i.frameObj = Go("Frame", go.transform);
            i.wallfilter2D = Filter("Wall");
        });
    }

    /// <summary>
    /// A text and an icon child, shared by all effect items as their textEffectPrefab.
    /// </summary>
    static ItemTextEffect TextEffect()
    {
        var go = Go("ItemTextEffect");
        return go.Add<ItemTextEffect>(e => { e.text = go.Child<TextMeshPro>("Text"); e.icon = go.Child<SpriteRenderer>("Icon"); });
    }

    /// <summary>
    /// A short effect whose sprite has the same name as the effect, with a 0.3 second duration.
    /// </summary>
    static TimerEffect Effect(string name)
    {
        var go = Go(name);
        go.Art(name);
        return go.Add<TimerEffect>(t => t.duration = 0.3f);
    }

    /// <summary>
    /// Bullet prefab: a 0.2 sprite, a circle collider of radius 0.1 (a trigger only when asked) and
    /// a body with zero gravity. BoomerangFollow is set only when T is BoomerangBullet.
    /// </summary>
    static PlayerBulletBase Bullet<T>(string name, BulletCfg cfg, bool trigger, FollowCfg follow) where T : PlayerBulletBase
    {
        var go = Go(name);
        go.layer = Layer("Bullet");
        go.Art(name, 0.2f, 0.2f);
        go.Add<CircleCollider2D>(c => { c.radius = 0.1f; c.isTrigger = trigger; });
        var rb = go.Add<Rigidbody2D>(r => r.gravityScale = 0);
        return go.Add<T>(b =>
        {
            b.cfg = cfg;
            b.rb = rb;
            if (b is BoomerangBullet bb) bb.BoomerangFollow = follow;
        });
    }

    /// <summary>
    /// The config and the prefab refer to each other, so the asset is created first and
    /// weaponPrefab is assigned after the Weapon component exists. descKey becomes key plus "_des",
    /// for example "gun_des". The weapon scans within radius 6 every 0.1 s and fires every 0.2 s.
    /// </summary>
    static BowCfg Weapon(string name, int id, string key, PlayerBulletBase bullet, int numPerFire, ItemOnMap onMap)
    {
        var go = Go(name);
        go.Art(name);
        var bow = Asset<BowCfg>(name, c =>
        {
            c.id = id; c.nameKey = key; c.descKey = key + "_des"; c.type = ItemType.Weapon;
            c.icon = Sprite(name); c.itemOnMapPrefab = onMap; c.getSound = Clip("get");
            c.bulletPrefab = bullet; c.numPerFire = numPerFire; c.angleBetweenBullet = 15;
            c.scanInterval = 0.1f; c.scanRadius = 6; c.fireInterval = 0.2f; c.gameStatus = gameStatus;
        });
        bow.weaponPrefab = go.Add<Weapon>(w => { w.cfg = bow; w.firePoint = go.Point("FirePoint", 0.5f); w.gunFire = go.Add<Animator>(); });
        return bow;
    }

    /// <summary>
    /// The name doubles as the text key, so "Gold" gets descKey "Gold_des". set runs last and can
    /// override any field set here.
    /// </summary>
    static T Item<T>(string name, int id, ItemType type, ItemOnMap onMap, System.Action<T> set) where T : ItemCfg =>
        Asset<T>(name, c =>
        {
            c.id = id; c.nameKey = name; c.descKey = name + "_des"; c.type = type; c.icon = Sprite(name);
            c.itemOnMapPrefab = onMap; c.getSound = Clip("get"); set(c);
        });

    /// <summary>
    /// The asset is named after the type, for example "StunCfg", and typed Item unless the extra
    /// callback changes it.
    /// </summary>
    static T EffectItem<T>(int id, ItemOnMap onMap, ItemTextEffect text, System.Action<T> set = null) where T : EffectItemCfg =>
        Item<T>(typeof(T).Name, id, ItemType.Item, onMap, c =>
        {
            c.textEffectPrefab = text;
            set?.Invoke(c);
        });

    /// <summary>
    /// Every box config holds the same localPlayer.
    /// </summary>
    static BoxCfg BoxCfg(string name, int price, int add, TimerEffect empty, params ItemCfgWeight[] list) =>
        Asset<BoxCfg>(name, b => { b.initPrice = price; b.addPrice = add; b.boxItemList = list; b.localPlayer = localPlayer; b.emptyEffectPrefab = empty; });

    /// <summary>
    /// Box prefab on the Key layer with a 1.5x1.5 trigger, a sound source, an outline and an
    /// E-button note bound to eNote. The closed sprite is named with "_close".
    /// </summary>
    static T BoxPrefab<T>(string name, BoxCfg cfg, BoxAudioCfg audio, bool animated) where T : Box
    {
        var go = Go(name);
        go.layer = Layer("Key");
        var r = go.Art(name + "_close");
        go.Box(1.5f, 1.5f, true);
        go.Add<AudioSource>();
        go.Add<SpriteOutline>();
        go.Add<EButtonNote>(n => n.showNoteStream = eNote);
        if (animated)
        {
            // AdsBoxAnim looks for its Animator on the box itself, ConsoleAnim in the children.
            if (typeof(T) == typeof(AdsBox)) { go.Add<Animator>(); go.Add<AdsBoxAnim>(); }
            else { go.Child<Animator>("Anim"); go.Add<ConsoleAnim>(); }
        }
        else
        {
            // Static boxes swap sprites: close keeps the renderer's starting sprite, and open
            // loads the sprite named with "_open".
            go.Add<BoxAnim>(a => { a.srenderer = r; a.open = Sprite(name + "_open"); a.close = r.sprite; });
        }
        return go.Add<T>(b =>
        {
            // The item place point sits 1 unit below the box and the price text 1 unit above it.
            // The shop and ad cases add their own parts and keys.
            b.ItemPlacePt = go.Point("ItemPlacePt", 0, -1);
            b.boxCfg = cfg;
            b.boxAudioCfg = audio;
            b.priceText = go.Child<TextMeshPro>("Price", 0, 1);
            b.gameStatus = gameStatus;
            if (b is ShopBox s) { s.itemShow = go.Child<SpriteRenderer>("ItemShow"); s.numText = go.Child<TextMeshPro>("ItemNum"); }
            if (b is AdsBox a) { a.rewardInterface = adsBoxReward; a.nameKey = "adbox"; a.desKey = "adbox_des"; a.itemDes = itemDes; }
        });
    }

    /// <summary>The player as a prefab or scene object; a network player carries the Net parts.</summary>
    public static PlayerControl Player(string name, bool net)
    {
        // Tagged and layered as Player, with a solid 0.8 collider and a body with zero gravity.
        var go = Go(name);
        go.tag = "Player";
        go.layer = Layer("Player");
        go.Art("player");
        go.Add<Rigidbody2D>(r => r.gravityScale = 0);
        go.Box(0.8f, 0.8f, false);
        go.Add<AudioSource>();
        // Two movement children, each with its own gun point and animator. OnMobile starts
        // inactive, so on foot is the starting motion.
        var onFootGo = Go("OnFoot", go.transform);
        var foot = onFootGo.Add<PlayerMove>(m => { m.guntrans = onFootGo.Point("Gun"); m.anim = onFootGo.Add<Animator>(); });
        var shipGo = Go("OnMobile", go.transform, 0, 0, false);
        var ship = shipGo.Add<PlayerMove>(m => { m.guntrans = shipGo.Point("Gun"); m.anim = shipGo.Add<Animator>(); });
        var cfgCtrl = go.Add<PlayerConfigControl>(c => c.levelList = levelList);
        var items = go.Add<PlayerItem>(i => { i.getGoldSound = Clip("gold"); i.descItem = itemDes; i.eatItemCfg = eatItem; i.ItemParent = Go("Items", go.transform); });
        var weapons = go.Add<WeaponManager>(w =>
        {
            w.guntrans = go.Point("GunRoot");
            w.gameStatus = gameStatus;
            w.rechargeAnim = go.Add<Animator>();
            w._WeaponFireJoystickSwitch = fireSwitch;
            w.handFocusValue = handFocus;
            w.filter2D = Filter("Enemy", "MoveItem");
        });
        // The E prompt sits 1 unit above the player. Its "E" child starts hidden and is driven by
        // eNote.
        var eToggleGo = Go("EPrompt", go.transform, 0, 1);
        var eToggle = eToggleGo.Add<PlayerEffectToggle>(t => { t.signal = eNote; t.effect = Go("E", eToggleGo.transform, 0, 0, false); });
        // PlayerControl is added after the parts it references, so every reference is already set
        // when it gets them.
        var player = go.Add<PlayerControl>(p =>
        {
            p.gameStatus = gameStatus; p.cfgCtrl = cfgCtrl; p.onFootMotion = foot; p.onMobileMotion = ship;
            p.hurtPlayerTextPrefab = hurtText; p.beHitCameraShake = camShake; p.playerGrp = playerGrp;
            p.playerItem = items; p.weaponManager = weapons; p.ebuttonToggle = eToggle;
        });
        var levelUp = Go("LevelUp", go.transform);
        levelUp.Add<LevelUpTrigger>(l => l.anim = levelUp.Child<Animator>("Anim"));
        // Both branches take the same shared signal values and gun as the default weapon. Net adds
        // the Net controllers; the local player gets WeaponManagerMain and MainPlayer.
        if (net)
        {
            go.Add<PlayerControlNet>(n =>
            {
                n.playerPos = playerPos; n.player = player; n.playerEButton = eButton; n.playerMoveAxis = moveAxis;
                n.playerSkillSignal = skill; n.localPlayer = localPlayer;
            });
            go.Add<WeaponManagerNet>(n => { n.playerFireAxis = fireAxis; n.firePress = firePress; n.weaponFireJoystickSwitch = fireSwitch; n.defaultGun = gun; n.selectWeaponId = selectWeapon; });
        }
        else
        {
            go.Add<WeaponManagerMain>(n => { n.playerFireAxis = fireAxis; n.firePress = firePress; n.weaponFireJoystickSwitch = fireSwitch; n.defaultGun = gun; n.selectWeaponId = selectWeapon; });
            go.Add<MainPlayer>(m =>
            {
                m.playerPos = playerPos; m.playerEButton = eButton; m.playerMoveAxis = moveAxis; m.playerFireAxis = fireAxis;
                m.playerSkillSignal = skill; m.localPlayer = localPlayer;
            });
        }
        return player;
    }

    /// <summary>
    /// Each call makes a new asset named "Door". Maps calls it with no maps for its exit and ad
    /// doors.
    /// </summary>
    public static MapDoorCfg Door(bool cover, bool repeat, params MapManager[] maps) =>
        Asset<MapDoorCfg>("Door", d => { d.maps = maps; d.isCover = cover; d.isRepeat = repeat; });

    /// <summary>
    /// Each chapter gets its own Bgm asset: calm at weight 1 and volume 0.5, battle at weight 3 and
    /// volume 0.8. Every chapter also gets a cut scene door to cutScene.
    /// </summary>
    static OneLevel Chapter(params MapDoorCfg[] doors)
    {
        var bgm = Asset<AudioClipVolume>("Bgm", a => a.clips = new[]
        {
            new AudioCfgWeight { clip = Clip("calm"), weight = 1, volume = 0.5f },
            new AudioCfgWeight { clip = Clip("battle"), weight = 3, volume = 0.8f },
        });
        return new OneLevel { bgm = bgm, cutSceneDoor = Door(false, false, cutScene), MapDoors = doors };
    }

    /// <summary>
    /// Each model gets fresh reactive counters, so the two models never share them.
    /// </summary>
    static LevelModel Levels(string name) => Asset<LevelModel>(name, m =>
    {
        m.chapterNum = new IntReactiveProperty();
        m.travelBossCount = new IntReactiveProperty();
    });
}
