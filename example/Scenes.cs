/*
 * Builds every scene in code by registering one builder per scene name with Host; each builder
 * creates named objects, adds components and fills their fields from the shared Assets. Main makes
 * the player, cameras, touch sticks, music and a MainManager that takes most shared assets, while
 * Menu, Game and End build only their own UI and managers. Standalone repeats Main's cameras,
 * sticks and exploder under one Kept object, then runs the same GameScene builder as Game and adds
 * a dungeon map clone. Helpers keep repeated button, toggle and slot wiring in one place.
 */
using Cinemachine;
using Exploder2D;
using Exploder2D.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using static Make;

/// <summary>
/// The scenes as Unity would load them: Main (kept objects), Menu, Game, End, and Standalone (a
/// game scene with its own player and map, as pressing Play with that scene open).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The string is the name Host knows the scene by, and the method is the builder run for it;
    /// Game and Standalone share GameScene, so a HUD change reaches both.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Main", MainScene);
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Game", Game);
        Host.RegisterScene("End", End);
        Host.RegisterScene("Standalone", Standalone);
    }

    static void MainScene()
    {
        // The player comes first because MainManager's setup adds it to its players list.
        var player = MainPlayer();
        var go = Go("MainManager");
        // The director is added before MainManager so the GetComponent call in MainManager's setup
        // finds it.
        go.Add<PlayableDirector>();
        // One looping source is handed to both BGMControl and MainManager, so both act on the same
        // music.
        var music = go.Child<AudioSource>("Bgm", 0, 0, a => a.loop = true);
        go.Add<BGMControl>(b => b.BgmAudioSource = music);
        Cameras(go.transform);
        Inputs(go.transform);
        go.Child<Exploder2DObject>("Exploder").gameObject.Add<Exploder2DSingleton>();
        var analytics = go.Child<AnalyticManager>("Analytics", 0, 0, a =>
        {
            a.levelModel = Assets.levelModel; a.gameStatus = Assets.gameStatus; a.localPlayer = Assets.localPlayer;
        });
        var ads = Go("Ads", go.transform);
        var unity = ads.Child<AdsUnity>("AdsUnity");
        // The ads list holds only the AdsUnity child built just above.
        ads.Add<AdsManager>(a => a.ads = new AdsBase[] { unity });
        go.Child<MyNetworkManager>("Network", 0, 0, n => { n.gameStatus = Assets.gameStatus; n.playerPrefab = Assets.netPlayer.gameObject; });
        go.Add<MainManager>(m =>
        {
            m.dataStoreTemple = Assets.dataStore; m.loginStoreTemple = Assets.login; m.director = go.GetComponent<PlayableDirector>();
            m.players.Add(player); m.mapCoverPrefab = Assets.coverMap; m.levelModel = Assets.levelModel;
            m.MultilLevelModel = Assets.multiLevelModel; m.gameStatus = Assets.gameStatus; m.bossHp = Assets.bossHp;
            m.itemDic = Assets.itemDic; m.weaponDic = Assets.weaponDic; m.itemAndWeaponDic = Assets.itemAndWeaponDic;
            m.i18nDic = Assets.i18n; m.showStream = Assets.showCfg; m.BgmAudioSource = music; m.isSingleMode = Assets.isSingleMode;
            m.defaultWeapon = Assets.gun; m.announceObj = Go("Announce", go.transform, 0, 0, false); m.loginPrizeCfg = Assets.prizes;
        });
    }

    /// <summary>
    /// Main keeps the returned player for MainManager; Standalone calls this too but drops the
    /// result.
    /// </summary>
    static PlayerControl MainPlayer() => Assets.Player("MainPlayer", false);

    /// <summary>
    /// The main camera and the plain virtual camera are built first; the shake camera gets the
    /// Perlin noise component before VirtualCamraNoise, which is handed the shake camera and the
    /// camShake noise. VCamSwitch holds both cameras and the shake signal.
    /// </summary>
    static void Cameras(Transform parent)
    {
        var cams = Go("Cameras", parent);
        cams.Child<Camera>("Main Camera").gameObject.Add<PixelDensityCamera>();
        var main = cams.Child<CinemachineVirtualCamera>("VCam");
        main.gameObject.Add<PixelDensityVCamera>();
        var shake = cams.Child<CinemachineVirtualCamera>("ShakeVCam", 0, 0, null, false);
        shake.gameObject.Add<CinemachineBasicMultiChannelPerlin>();
        shake.gameObject.Add<VirtualCamraNoise>(v => { v.vcam = shake; v.fire = Assets.camShake.RunTimeNoise; });
        cams.Add<VCamSwitch>(v => { v.mainVcam = main; v.ShakeVcam = shake; v.shakeSignal = Assets.shakeSignal; });
    }

    /// <summary>The touch sticks: move, and fire (aim, held while pushed).</summary>
    static void Inputs(Transform parent)
    {
        Go("MoveStick", parent).Add<JoystickInput>(j => j.axisValue = Assets.moveAxis);
        // Unlike the move stick, this one reads its own axis names and also writes a press value,
        // which the fire stick's held state is read from.
        Go("FireStick", parent).Add<JoystickInput>(j =>
        {
            j.horizontalAxis = "FireHorizontal"; j.verticalAxis = "FireVertical"; j.axisValue = Assets.fireAxis; j.pressValue = Assets.firePress;
        });
    }

    /// <summary>
    /// The listener is added only when given; without one the button is returned bare so the caller
    /// can store it in a component field instead.
    /// </summary>
    static Button Btn(Transform parent, string name, UnityEngine.Events.UnityAction onClick = null, bool active = true)
    {
        var b = Go(name, parent, 0, 0, active).Add<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static void Menu()
    {
        Go("Menu").Add<MenuManager>();
        var cover = Go("Cover");
        cover.Add<CoverManager>();
        var row = Go("Row", cover.transform, 12, 0);
        // The spawner's points sit at -12, -6, 0 and 6, with 12 passed for Row itself, so the gaps
        // are 6 apart throughout.
        row.Add<CoverSpawnPt>(s =>
        {
            s.speedRatio = 1; s.recyclePos = cover.Point("Recycle", -12); s.prefab = Assets.coverRow;
            s.initPoses = new[] { cover.Point("Init1", -6), cover.Point("Init2", 0), cover.Point("Init3", 6) };
        });
        var canvas = Go("Canvas").transform;
        // Each start button also tells the analytics a game starts, as the editor's onClick lists do.
        Btn(canvas, "New", () => { AnalyticManager.Instance.OnGameStart(); MainManager.Instance.InitStart(); });
        Btn(canvas, "Continue", () => { AnalyticManager.Instance.OnGameStart(); MainManager.Instance.InitContinue(); });
        // Unlike New and Continue, Multi does not report a game start to the analytics.
        Btn(canvas, "Multi", () => MainManager.Instance.InitMultiStart());
        // The settings component is created first because each toggle's handler is one of its
        // methods.
        var settings = Go("Settings", canvas).Add<SettingUIMobile>();
        settings.musicToggle = Toggle(canvas, "Music", settings.OnMusicToggle);
        settings.sfxToggle = Toggle(canvas, "Sfx", settings.OnSfxToggle);
        settings.fixJoyStickToggle = Toggle(canvas, "FixJoystick", settings.OnFixJoyStickToggle);
        settings.autoFocusTogge = Toggle(canvas, "AutoFocus", settings.OnAutoFocusToggle);
        settings.fixJoyStickValue = Assets.fixJoystick;
        settings.handFocusValue = Assets.handFocus;
        settings.mixer = Assets.mixer;
        var frames = Go("WeaponFrames", canvas);
        // Six frames, Frame1 to Frame6, each with a Label text; the array goes to the scroll along
        // with the same prizes asset MainManager gets.
        var slots = new WeaponFrameOnUI[6];
        for (int i = 0; i < slots.Length; i++)
        {
            var f = Go("Frame" + (i + 1), frames.transform);
            slots[i] = f.Add<WeaponFrameOnUI>(w => w.txt = f.Child<Text>("Label"));
        }
        frames.Add<WeaponFrameScroll>(w => { w.itemArray = slots; w.cfg = Assets.prizes; });
        AdButton(canvas, "AdDiamond", Assets.earnDiamond);
        AdButton(canvas, "AdSpin", Assets.rotateAgain);
    }

    static void AdButton(Transform parent, string name, IAdsReward reward)
    {
        var b = Btn(parent, name);
        // AdsButton is given both its own button and the reward that a watched ad grants.
        b.gameObject.Add<AdsButton>(a => { a.adsBtn = b; a.rewardInterface = reward; });
    }

    static Toggle Toggle(Transform parent, string name, UnityEngine.Events.UnityAction<bool> onChange)
    {
        // The handler is always attached, so callers must pass one.
        var t = Go(name, parent).Add<Toggle>();
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    static void Game()
    {
        GameScene();
    }

    static void GameScene()
    {
        // MapDispatch is added before GameManager so the same instance can be handed to it.
        var gm = Go("GameManager");
        gm.Add<AudioSource>();
        var dispatch = gm.Add<MapDispatch>();
        gm.Add<GameManager>(g =>
        {
            g.mapDispatch = dispatch; g.gameStatus = Assets.gameStatus; g.itemDic = Assets.itemDic; g.WeaponDic = Assets.weaponDic;
            g.i18nDic = Assets.i18n; g.localPlayer = Assets.localPlayer; g.levelModel = Assets.levelModel; g.explodeClip = Clip("explode");
        });
        var ui = Go("GameUI");
        var game = ui.Add<GameUI>();
        game.gameStatus = Assets.gameStatus;
        game.levelModel = Assets.levelModel;
        var info = Go("Info", ui.transform);
        game.infoCanvas = info;
        game.hpText = info.Child<TextMeshProUGUI>("HP");
        game.hpBar = info.Child<Image>("HPBar");
        game.moneyText = info.Child<TextMeshProUGUI>("Money");
        game.LvText = info.Child<TextMeshProUGUI>("LV");
        game.expBar = info.Child<Image>("ExpBar");
        var panel = Go("WeaponPanel", info.transform);
        // Only the equipped slot passes true; every other slot takes Slot's false.
        game.bulletCountUI = panel.Add<BulletCountUI>(b => b.itemOnUI = Slot<ItemOnUI>(panel.transform, "Equipped", true));
        var scroll = Go("Weapons", info.transform);
        game.weaponScroll = scroll.Add<WeaponScroll>(w => w.itemArray = new[]
        {
            Slot<WeaponOnUI>(scroll.transform, "WeaponSlot1"), Slot<WeaponOnUI>(scroll.transform, "WeaponSlot2"),
            Slot<WeaponOnUI>(scroll.transform, "WeaponSlot3"), Slot<WeaponOnUI>(scroll.transform, "WeaponSlot4"),
        });
        game.pauseBtn = Btn(info.transform, "Pause");
        game.abiltyBtn = Btn(info.transform, "Package");
        var sticks = Go("Joysticks", ui.transform);
        game.joysticKCanvas = sticks;
        // The signal is set on the returned component after its setup, next to the two stick
        // objects it switches between.
        sticks.Add<WeaponFireJoystickSwitch>(s => s.objs = new[] { Go("AimStick", sticks.transform), Go("HoldStick", sticks.transform) }).signal = Assets.fireSwitch;
        var pause = Go("PauseCanvas", ui.transform, 0, 0, false);
        game.pauseCanvas = pause;
        // Back and Save call GameUI's own handlers, so GameUI must exist before them.
        Btn(pause.transform, "Back", game.OnBack);
        Btn(pause.transform, "Save", game.OnSave);
        var package = Go("PackageCanvas", ui.transform, 0, 0, false);
        game.packageCanvas = package;
        var itemScroll = Go("Items", package.transform).Add<ItemScroll>();
        itemScroll.itemArray = new ItemOnUI[6];
        // Six item slots, ItemSlot1 to ItemSlot6; AbillityPanel fills them from the player's items
        // only the first time it is shown.
        for (int i = 0; i < 6; i++) itemScroll.itemArray[i] = Slot<ItemOnUI>(itemScroll.transform, "ItemSlot" + (i + 1));
        game.abilityPanel = Go("Abilities", package.transform).Add<AbillityPanel>(a => { a.itemScroll = itemScroll; a.localPlayer = Assets.localPlayer; });
        Btn(package.transform, "PackageBack", game.OnPackageBack);
        var end = Go("EndLose", ui.transform, 0, 0, false);
        game.endLose = end.Add<EndNote>(e => e.restartBtn = Btn(end.transform, "Restart"));
        var revive = Btn(end.transform, "AdRevive");
        // The revive button gets the observable ad button with no reward set, unlike the menu's ad
        // buttons.
        revive.gameObject.Add<AdsButtonObservable>(a => a.adsBtn = revive);
        var guide = Go("Guide", ui.transform, 0, 0, false);
        game.guide = guide.Add<GuideUI>();
        // Closing only deactivates the guide object; GuideUI itself is not called.
        Btn(guide.transform, "GuideClose", () => guide.SetActive(false));
        var toggles = Go("PauseToggle", ui.transform);
        toggles.Add<PauseToggle>(p =>
        {
            p.gameStatus = Assets.gameStatus; p.pauseBtn = Go("Paused", toggles.transform); p.playBtn = Go("Playing", toggles.transform);
            p.nomalSnapshot = Assets.normalSnapshot; p.pauseSnapshot = Assets.pauseSnapshot;
        });

        var desc = Go("ItemDesc");
        desc.Add<ItemDescUI>(d =>
        {
            d.itemDescSignal = Assets.itemDes; d.node = Go("Note", desc.transform);
            d.nameText = d.node.Child<Text>("Name"); d.descText = d.node.Child<Text>("Desc");
        });
        var views = Go("Views").transform;
        // Each view's effect object is made as a child of that view's own object.
        Go("BossHp", views).Add<FloatValueLessThanZeroToggle>(v => { v.signal = Assets.bossHp; v.effect = Go("BossDead", v.transform); });
        Go("NoShake", views).Add<IntValueEqualZeroToggle>(v => { v.signal = Assets.shakeSignal; v.effect = Go("Calm", v.transform); });
        Go("ENote", views).Add<PlayerEffectSwitch>(v => { v.signal = Assets.eNote; v.onObj = Go("EOn", v.transform); v.offObj = Go("EOff", v.transform); });
        Go("EButton", views).Add<PlayerEffectToggle>(v => { v.signal = Assets.eNote; v.effect = Go("EShown", v.transform); });
        Go("Direction", views).Add<ShowDirection>(v => v.playerMoveAxis = Assets.moveAxis);
        Go("PlayerMarker", views).Add<FollowPosition>(v => v.posStream = Assets.playerPos);
        Go("HpProgress", views).Add<ProgressBar>(v => v.foregroundImage = v.gameObject.Child<Image>("Fill"));
        var test = Go("TestAds", views);
        var testAds = test.Add<TestAds>();
        Btn(test.transform, "LoadAds", testAds.LoadAds);
        Btn(test.transform, "ShowAd", testAds.ShowAd);
        // ShowEndAd and ShowBoxAd call ShowAd1 and ShowAd2.
        Btn(test.transform, "ShowEndAd", testAds.ShowAd1);
        Btn(test.transform, "ShowBoxAd", testAds.ShowAd2);
        Btn(test.transform, "ShowTestAd", testAds.ShowTestAd);
    }

    /// <summary>
    /// Slots are built with active false unless the caller says otherwise; every slot finds Pic,
    /// Count and Frame children, adds a Button to its own object and marks the selection in yellow.
    /// </summary>
    static T Slot<T>(Transform parent, string name, bool active = false) where T : ItemOnUI
    {
        var go = Go(name, parent, 0, 0, active);
        var slot = go.Add<T>(s =>
        {
            s.pic = go.Child<Image>("Pic"); s.countTxt = go.Child<TextMeshProUGUI>("Count"); s.button = go.Add<Button>();
            s.descItem = Assets.itemDes; s.frame = go.Child<Image>("Frame"); s.selectColor = Color.yellow;
        });
        // Only weapon slots get the selected weapon id, set after setup by type test; T must
        // derive from ItemOnUI, so WeaponOnUI does too.
        if (slot is WeaponOnUI w) w.selectWeaponId = Assets.selectWeapon;
        return slot;
    }

    static void End()
    {
        var end = Go("End");
        end.Add<AudioSource>();
        // The End animator: one 3 s state that plays the end music and hides the object once left.
        var sound = Asset<SoundStateBehaviour>("EndSound", s => { s.clip = Clip("end"); s.loop = true; });
        var ctrl = new RuntimeAnimatorController { name = "End" };
        // The Show state takes both behaviours, and its one transition leads to the empty Done
        // state.
        ctrl.AddState("Show", 3, sound, Asset<EndClose>("EndClose")).AddTransition(ctrl.AddState("Done"));
        end.Add<Animator>(a => a.runtimeAnimatorController = ctrl);
        // The Thanks child's text is set here, not by an asset.
        end.Child<Text>("Thanks").text = "The End";
    }

    static void Standalone()
    {
        MainPlayer();
        // Kept stands in for MainManager's object: cameras, sticks and exploder sit under it, but
        // there is no music, analytics, ads, network or MainManager.
        var kept = Go("Kept");
        Cameras(kept.transform);
        Inputs(kept.transform);
        kept.Child<Exploder2DObject>("Exploder").gameObject.Add<Exploder2DSingleton>();
        GameScene();
        // The map is cloned after the HUD and GameManager exist, and renamed because Unity names a
        // clone after its prefab with a Clone suffix.
        var map = Object.Instantiate(Assets.dungeonMap);
        map.name = "Map-Dungeon";
    }
}
