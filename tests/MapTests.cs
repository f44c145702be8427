/*
 * Checks map generation for four map assets: the order of the generation states, where the dungeon
 * puts its rooms' contents, the Von Neumann smoothing rule, tunnel row widths, the brush's tile
 * codes, repeated generation and the map dispatch stack. Fresh starts a scene, waits half a
 * second, then instantiates a copy of the chosen map, so the tests work on that copy. The grid
 * tests call the generators directly on plain arrays.
 */
using System.Collections.Generic;
using System.Linq;
using DungeonBuild;
using UniRx;
using UnityEngine;
using Xunit;

public class MapTests : Play
{
    /// <summary>
    /// The asset is passed as a function so it is read only after the scene has started and waited.
    /// </summary>
    static MapManager Fresh(System.Func<MapManager> prefab, string scene = "Main")
    {
        Start(scene);
        Run("wait 0.5");
        return Object.Instantiate(prefab());
    }

    [Theory]
    [InlineData("Map-Dungeon")]
    [InlineData("Map-Moore")]
    [InlineData("Map-VN")]
    [InlineData("Map-Tunnel")]
    public void EachSettingGeneratesInOrderAndPaints(string name)
    {
        var map = Fresh(() => new[] { Assets.dungeonMap, Assets.mooreMap, Assets.vnMap, Assets.tunnelMap }.First(m => m.name == name));
        var states = new List<MapGenerateState>();
        // Subscribes before GenerateMap so that every state is recorded, which the next assert
        // expects as exactly these six in this order.
        map.levelGenerator.GenerateState().Subscribe(states.Add);
        map.GenerateMap();
        Assert.Equal(new[] { MapGenerateState.Start, MapGenerateState.Creating, MapGenerateState.RenderMap,
            MapGenerateState.AfterRenderMap, MapGenerateState.Spawning, MapGenerateState.End }, states);
        Assert.NotEmpty(map.levelGenerator.brush.floor.paintedCells);
        Assert.NotEmpty(map.levelGenerator.brush.walls.paintedCells);
    }

    [Fact]
    public void DungeonPutsEachKindOnFreeRoomFloorInItsCountAndRoom()
    {
        var map = Fresh(() => Assets.dungeonMap);
        var d = new Dungeon();
        // Generates again until room 2 is neither start nor goal, since the shop is expected in
        // room 2 while enemies and props must avoid both.
        do d.Generate(); while (d.startRoom.room_id == 2 || d.goalRoom.room_id == 2);
        ((DungeonRoom)Maps.dungeon).Spawn(d, map.transform, map);
        // The born point sits on the start room's x and y, with z 0.
        Assert.Equal(new Vector3(d.startRoom.x, d.startRoom.y, 0), map.bornPt.position);
        foreach (var name in new[] { "Start(Clone)", "Exit(Clone)", "AdDoor(Clone)" })
            Assert.Single(map.GetComponentsInChildren<Transform>(), t => t.name == name);
        Assert.Contains(map.GetComponentsInChildren<Transform>(), t => t.name == "CorridorDoor(Clone)");
        var enemies = map.GetComponentsInChildren<EnemyController>().Select(e => e.transform.position).ToList();
        // Box positions are raised half a unit before the cell lookup, just as the shop's y is
        // raised below.
        var boxes = map.GetComponentsInChildren<Box>().Select(b => b.transform.position + 0.5f * Vector3.up).ToList();
        var props = map.transform.Find("StaticObjs").GetComponentsInChildren<ObjExplode>().Select(o => o.transform.position).ToList();
        Assert.InRange(enemies.Count, 2, 3);
        Assert.InRange(props.Count, 2, 4);
        var shop = map.GetComponentInChildren<ShopBox>().transform.position;
        // The shop's position is cast to ints to index the dungeon's grid.
        Assert.Equal(2, d.map[(int)shop.x, (int)(shop.y + 0.5f)].room.room_id);
        var cells = enemies.Concat(boxes).Concat(props).Select(p => d.map[(int)p.x, (int)p.y]).ToList();
        // Every spawned enemy, box and prop must stand on a type 1 cell in a room other than start
        // and goal.
        Assert.All(cells, c => Assert.True(c.type == 1 && c.room != d.startRoom && c.room != d.goalRoom));
        // No two of them may share a cell.
        Assert.Equal(cells.Count, cells.Distinct().Count());
    }

    [Theory]
    [InlineData(false, 1, 1, 0, 0)]
    [InlineData(false, 1, 1, 1, 1)]
    [InlineData(false, 1, 0, 1, 0)]
    [InlineData(true, 0, 0, 1, 1)]
    [InlineData(true, 1, 0, 0, 1)]
    public void VonNeumannSmoothingKeepsTwoWallsMakesThreeAWall(bool edgesAreWalls, int right, int up, int cell, int expected)
    {
        // Only cell (1,1) and its right and upper neighbours are set. Its left and lower
        // neighbours lie on the grid's edge, so they count as walls only when edgesAreWalls is
        // true.
        var map = new int[5, 5];
        map[1, 1] = cell;
        map[2, 1] = right;
        map[1, 2] = up;
        // Traces: with edges open, right and up walls keep 0 at 0 and 1 at 1, and a single right
        // wall turns 1 into 0. With edge walls, two walls keep 1, and the edges plus right make
        // three, turning 0 into 1.
        CelluarAutomataVN.SmoothVNCellularAutomata(map, edgesAreWalls, 1);
        Assert.Equal(expected, map[1, 1]);
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(1, 3)]
    public void TunnelRowsStayWithinTheWidthBounds(int min, int max)
    {
        var tunnel = ScriptableObject.CreateInstance<DirectionTunnel>();
        tunnel.minPathWidth = min;
        tunnel.maxPathWidth = max;
        tunnel.roughness = 0;
        tunnel.windyness = 0;
        // Twenty seeds, each set through Random.InitState, so each run of this test draws the same
        // maps.
        for (int seed = 0; seed < 20; seed++)
        {
            Random.InitState(seed);
            var map = tunnel.GenerateMap(new int[41, 31], seed);
            // Row 0 opens exactly the three cells around the centre column 20 of the 41-wide map.
            Assert.Equal(new[] { 19, 20, 21 }, Enumerable.Range(0, 41).Where(x => map[x, 0] == 0));
            for (int y = 1; y < 30; y++)
            {
                var open = Enumerable.Range(0, 41).Where(x => map[x, y] == 0).ToList();
                // Every inner row opens from 2 * min + 1 to 2 * max + 1 cells. For min = max = 1
                // that is exactly 3.
                Assert.InRange(open.Count, 2 * min + 1, 2 * max + 1);
                // The open cells are contiguous, since their span equals their count less one.
                Assert.Equal(open.Count - 1, open.Last() - open.First());
            }
        }
    }

    [Theory]
    [InlineData(1, true, false)]
    [InlineData(3, true, false)]
    [InlineData(2, false, true)]
    [InlineData(6, false, true)]
    [InlineData(0, false, false)]
    [InlineData(Dungeon.noSpawnFloor, false, false)]
    public void BrushPaintsFloorAndWallCodes(int code, bool floor, bool wall)
    {
        var brush = Fresh(() => Assets.dungeonMap).levelGenerator.brush;
        // Every cell gets the same code. Codes 1 and 3 are expected as floor only, 2 and 6 as wall
        // only, and 0 and noSpawnFloor as neither.
        var tiles = new MapTile[3, 3];
        for (int x = 0; x < 3; x++)
            for (int y = 0; y < 3; y++)
                tiles[x, y] = new MapTile { type = code };
        brush.PaintMapTile(tiles);
        // Both the first corner and the last one, (2,2), are checked.
        Assert.Equal(floor, brush.floor.GetTile(Vector3Int.zero) != null);
        Assert.Equal(wall, brush.walls.GetTile(Vector3Int.zero) != null);
        var last = new Vector3Int(2, 2, 0);
        Assert.Equal((floor, wall), (brush.floor.GetTile(last) != null, brush.walls.GetTile(last) != null));
    }

    [Fact]
    public void BrushPaintsTheLastCellAndBottomWallsOverFloor()
    {
        var brush = Fresh(() => Assets.dungeonMap).levelGenerator.brush;
        // An int map of zeros is expected to paint floor up to its last cell, (2,2).
        brush.PaintMap(new int[3, 3]);
        Assert.NotNull(brush.floor.GetTile(new Vector3Int(2, 2, 0)));
        var overFloor = new Vector3Int(5, 6, 1);
        var overNothing = new Vector3Int(7, 6, 1);
        // (5,5,0) comes first in the list. The wall at (5,6,1), right above it, is expected to be
        // the bottom wall, and (7,6,1), with nothing listed below it, the plain wall.
        brush.PaintMapList(new List<Vector3Int> { new Vector3Int(5, 5, 0), overFloor, overNothing });
        Assert.Same(brush.cfg.m_wallBottom, brush.walls.GetTile(overFloor));
        Assert.Same(brush.cfg.m_wall, brush.walls.GetTile(overNothing));
    }

    [Theory]
    [InlineData("Main", 6)]
    [InlineData("Standalone", 4)]
    public void MapPutsItsChildrenOnceAndAdsBoxesOnlyWithAnAd(string scene, int boxes)
    {
        var map = Fresh(() => Assets.mooreMap, scene);
        map.GenerateMap();
        // A second GenerateMap must not add more children. Main gives two boxes more than
        // Standalone, and both give 2 enemies.
        map.GenerateMap();
        Assert.Equal(boxes, map.GetComponentsInChildren<Box>().Length);
        Assert.Equal(2, map.GetComponentsInChildren<EnemyController>().Length);
    }

    [Fact]
    public void DispatchShowsOnlyTheTopMap()
    {
        // Standalone is used so a map is already on the dispatch stack.
        Start("Standalone");
        Run("wait 0.1");
        var dispatch = GameManager.Instance.mapDispatch;
        var first = dispatch.mapStack.Peek();
        var inner = Object.Instantiate(Assets.cutScene);
        // Entering hides the map below, and the enter position keeps x and y but has z set to 0.
        dispatch.EnterMap(inner, new Vector3(1, 2, 5));
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(new Vector3(1, 2, 0), inner.enterPos);
        // Exiting shows the map below again and hides the one that was left.
        dispatch.ExitMap();
        Assert.True(first.gameObject.activeSelf);
        Assert.False(inner.gameObject.activeSelf);
        // Reset empties the stack and leaves the former bottom map hidden.
        dispatch.Reset();
        Assert.Empty(dispatch.mapStack);
        Assert.False(first.gameObject.activeSelf);
    }
}
