/*
 * Builds the tile brush, the marker and door prefabs, the shared spawn lists, one MapSettings per
 * generator type, and the map objects, then writes the maps into Assets' fields. It reads
 * Assets.enemy, the boxes, breakables and levelModel, so Assets.Build must have set those before
 * it calls this. Each game map gets a 40x30 LevelGenerator. Hand-placed maps also get spawn
 * points, spawners, items lying about and an exit; the dungeon gets none of these.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using static Make;

/// <summary>
/// The map prefabs: the menu cover, the cut scene, and one game map for each MapSettings.
/// </summary>
public static class Maps
{
    public static DungeonBrushCfg brushCfg;
    public static GameObject startMark, exitDoor, adDoor, corridorDoor;
    public static MapSettings moore, vn, tunnel, dungeon;

    public static void Build()
    {
        brushCfg = Asset<DungeonBrushCfg>("Brush", b =>
        {
            b.m_floor = Tile("floor"); b.m_wall = Tile("wall"); b.m_wallTop = Tile("wallTop"); b.m_wallBottom = Tile("wallBottom");
        });
        startMark = Go("Start");
        startMark.Art("start");
        corridorDoor = Go("CorridorDoor");
        corridorDoor.Art("door");
        // Both door prefabs get cover doors with no maps. Only the ad door repeats.
        exitDoor = DoorPrefab("Exit", Assets.Door(true, false));
        adDoor = DoorPrefab("AdDoor", Assets.Door(true, true));
        // Each map spawns between 2 and 4 enemies.
        var spawnEnemies = Asset<SpawnEnemyCfgList>("SpawnEnemies", s => s.enemys = new[]
        {
            new SpawnEnemyCfg { enemyCfg = Assets.enemy, minSpawnCount = 2, maxSpawnCount = 4 },
        });
        // Price boxes (1 to 3) spawn by walls. Shop boxes (1 to 2) use spawnRoom 2.
        var spawnBoxes = Asset<SpawnBoxCfgList>("SpawnBoxes", s => s.boxes = new[]
        {
            new SpawnBoxCfg { boxPrefab = Assets.priceBox, minSpawnCount = 1, maxSpawnCount = 3, spawnByWall = true },
            new SpawnBoxCfg { boxPrefab = Assets.shopBox, minSpawnCount = 1, maxSpawnCount = 2, spawnRoom = 2 },
        });
        var spawnObjs = Asset<SpawnObjCfgList>("SpawnObjs", s => s.objs = new[]
        {
            new SpawnObjCfg { objCfg = Assets.breakables, minSpawnCount = 2, maxSpawnCount = 5 },
        });
        // Each settings asset is named after its type. All four share the same spawn lists and
        // prefabs.
        moore = Settings<CelluarAutomataMoore>(spawnEnemies, spawnBoxes, spawnObjs);
        vn = Settings<CelluarAutomataVN>(spawnEnemies, spawnBoxes, spawnObjs);
        tunnel = Settings<DirectionTunnel>(spawnEnemies, spawnBoxes, spawnObjs);
        dungeon = Settings<DungeonRoom>(spawnEnemies, spawnBoxes, spawnObjs);

        // The cover map uses on-foot movement and the cut scene uses mobile movement. The cut
        // scene shows the level text 2 units up, lasts 3 seconds and has an ad.
        Assets.coverMap = Map("Cover", Assets.onFoot).GetComponent<MapManager>();
        var cut = Map("CutScene", Assets.onMobile);
        cut.Add<CutSceneManager>(c =>
        {
            c.levelModel = Assets.levelModel;
            c.levelText = cut.Child<TextMeshPro>("LevelText", 0, 2);
            c.hasAd = true;
            c.durationTime = 3;
        });
        Assets.cutScene = cut.GetComponent<MapManager>();
        // Only the dungeon is generated without hand-placed content.
        Assets.dungeonMap = GameMap("Map-Dungeon", dungeon, false);
        Assets.mooreMap = GameMap("Map-Moore", moore, true);
        Assets.vnMap = GameMap("Map-VN", vn, true);
        Assets.tunnelMap = GameMap("Map-Tunnel", tunnel, true);
    }

    static TileBase Tile(string name) => Asset<Tile>(name, t => t.sprite = Sprite(name));

    static T Settings<T>(SpawnEnemyCfgList enemies, SpawnBoxCfgList boxes, SpawnObjCfgList objs) where T : MapSettings =>
        Asset<T>(typeof(T).Name, s =>
        {
            s.randomSeed = true;
            s.startPrefab = startMark; s.exitPrefab = exitDoor; s.adDoorPrefab = adDoor; s.doorPrefab = corridorDoor;
            s.spawnOptions = enemies; s.spawnBoxOptions = boxes; s.spawnObjOptions = objs;
        });

    static GameObject DoorPrefab(string name, MapDoorCfg cfg)
    {
        var go = Go(name);
        go.Art(name);
        go.Box(2, 2, true);
        go.Add<AudioSource>();
        go.Add<AdDoor>(d =>
        {
            // The 2x2 trigger detects the player, while the 2x0.5 solid collider acts as a wall.
            // The target point is 2 units above the door.
            d.cfg = cfg; d.gameStatus = Assets.gameStatus; d.anim = go.Add<Animator>(); d.wallCol = go.Box(2, 0.5f, false);
            d.localPlayer = Assets.localPlayer; d.targetPos = go.Point("Target", 0, 2); d.moveAxis = Assets.moveAxis;
            d.nameKey = "door"; d.desKey = "door_des"; d.itemDes = Assets.itemDes; d.clipEnter = Clip("enter"); d.clipEixt = Clip("exit");
        });
        return go;
    }

    static GameObject Map(string name, MapCfg cfg)
    {
        var go = Go(name);
        go.Add<Grid>();
        // Every map spawns the player at local (2, 2).
        go.Add<MapManager>(m => { m.cfg = cfg; m.bornPt = go.Point("BornPt", 2, 2); });
        return go;
    }

    /// <summary>
    /// A generated map. The grid settings place nothing themselves, so those maps carry their own
    /// spawn points, spawners, items lying about and an exit; the dungeon spawns its own.
    /// </summary>
    public static MapManager GameMap(string name, MapSettings settings, bool handPlaced)
    {
        var go = Map(name, Assets.onFoot);
        go.Add<GridInformation>(g =>
        {
            // Swarm difficulty 1 is stored at cell (8,8) and 2 at cell (12,6).
            if (handPlaced) { g.SetPositionProperty(new Vector3Int(8, 8, 0), SwarmSpawner.k_SwarmDifficultyProperty, 1); g.SetPositionProperty(new Vector3Int(12, 6, 0), SwarmSpawner.k_SwarmDifficultyProperty, 2); }
        });
        Go("StaticObjs", go.transform);
        var gen = Go("Generator", go.transform);
        var brush = gen.Add<DungeonBrush>(b =>
        {
            b.cfg = brushCfg;
            b.walls = gen.Child<Tilemap>("Walls");
            // Walls are on the Wall layer with a tilemap collider, which item and weapon filters
            // for that layer can hit.
            b.walls.gameObject.layer = Layer("Wall");
            b.walls.gameObject.Add<TilemapCollider2D>();
            b.foreground = gen.Child<Tilemap>("Foreground");
            b.floor = gen.Child<Tilemap>("Floor");
        });
        var level = gen.Add<LevelGenerator>(l => { l.width = 40; l.height = 30; l.mapSetting = settings; l.brush = brush; });
        // The MapManager from Map gets the generator here, after it has been created.
        go.GetComponent<MapManager>().levelGenerator = level;
        if (handPlaced)
        {
            var pts = Go("BoxSpawnPt", go.transform);
            // Two boxes out of three points, and one ad box at its single point.
            pts.Add<BoxSpawnPt>(b => { b.boxOnMapCount = 2; b.randomBoxCfg = Assets.randomBoxes; b.boxList = new[] { pts.Point("P1", 4, 4), pts.Point("P2", 6, 4), pts.Point("P3", 8, 4) }; });
            var ads = Go("AdsBoxSpawnPt", go.transform);
            ads.Add<AdsBoxSpawnPt>(b => { b.boxOnMapCount = 1; b.randomBoxCfg = Assets.randomBoxes; b.boxList = new[] { ads.Point("A1", 10, 10) }; });
            // The cfg is set on the returned component after Child, outside the callback.
            go.Child<BoxSpawner>("BoxSpawner", 0, 0, b => b.m_Targets = new System.Collections.Generic.List<Vector3Int> { new Vector3Int(5, 10, 0), new Vector3Int(7, 10, 0) })
                .cfg = Assets.chooseBox;
            go.Child<BoxSpawner>("AdsBoxSpawner", 0, 0, b => b.m_Targets = new System.Collections.Generic.List<Vector3Int> { new Vector3Int(9, 12, 0) })
                .cfg = Assets.chooseAdsBox;
            go.Child<SwarmSpawner>("SwarmSpawner", 0, 0, s => { s.cfgs = new[] { Assets.enemy }; s.localPlayer = Assets.localPlayer; s.levelList = Assets.levelList; });
            ItemLying(go, "Gold", Assets.gold, 3, 6);
            ItemLying(go, "Food", Assets.food, 5, 6);
            ItemLying(go, "Key", Assets.key, 7, 6);
            ItemLying(go, "PetItem", Assets.petItem, 9, 6);
            ItemLying(go, "Cure", Assets.effects[0], 11, 6);
            // The exit is a clone of the exit door prefab, placed at (20, 14).
            var exit = Object.Instantiate(exitDoor, go.transform);
            exit.name = "Exit";
            exit.transform.localPosition = new Vector3(20, 14, 0);
        }
        return go.GetComponent<MapManager>();
    }

    static void ItemLying(GameObject map, string name, ItemCfg cfg, float x, float y)
    {
        // Clones the config's own pickup prefab, so gold lies with a follow behaviour, and then
        // points the clone at cfg.
        var item = Object.Instantiate(cfg.itemOnMapPrefab, map.transform);
        item.name = name;
        item.transform.localPosition = new Vector3(x, y, 0);
        item.cfg = cfg;
    }
}
