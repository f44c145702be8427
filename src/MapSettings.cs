using UnityEngine;
using DungeonBuild;

/// <summary>
/// The shared settings of every map generator. The grid settings fill GenerateMap; DungeonRoom
/// builds its own tiles in GenerateMapTile and places its objects in PutOn.
/// </summary>
public abstract class MapSettings : ScriptableObject
{
    // The tile codes DungeonBrush.PaintMapTile paints as floor and as wall.
    protected const int floorTile = 1;
    protected const int wallTile = 2;

    public bool randomSeed;
    public float seed;

    [Tooltip("Percent of cells that start as walls")] public int fillAmount = 45;
    public bool edgesAreWalls = true;
    public int smoothAmount = 5;

    public int minPathWidth = 1;
    public int maxPathWidth = 3;
    public int maxPathChange = 2;
    [Tooltip("0-100: a higher value changes the path width less often")] public int roughness = 50;
    [Tooltip("0-100: a higher value moves the path sideways less often")] public int windyness = 50;

    public int minRoomSize = 4;
    public int maxRoomSize = 8;
    public int maximumRoomCount = 7;
    public int roomMargin = 3;

    public float tileScaling = 1f;
    public GameObject startPrefab;
    public GameObject exitPrefab;
    public GameObject adDoorPrefab;
    public GameObject doorPrefab;

    public SpawnEnemyCfgList spawnOptions;
    public SpawnBoxCfgList spawnBoxOptions;
    public SpawnObjCfgList spawnObjOptions;

    /// <summary>
    /// Cells holding 0 are floor and 1 wall.
    /// </summary>
    public abstract int[,] GenerateMap(int[,] map, float seed);

    /// <summary>
    /// The map is sized by the LevelGenerator on that transform. A 0 cell becomes a floor tile,
    /// any other a wall tile.
    /// </summary>
    public virtual MapTile[,] GenerateMapTile(Transform transform, float seed)
    {
        var generator = transform.GetComponent<LevelGenerator>();
        var map = GenerateMap(new int[generator.width, generator.height], seed);
        var tiles = new MapTile[map.GetLength(0), map.GetLength(1)];
        for (int x = 0; x < map.GetLength(0); x++)
        {
            for (int y = 0; y < map.GetLength(1); y++)
            {
                tiles[x, y] = new MapTile { type = map[x, y] == 0 ? floorTile : wallTile };
            }
        }
        return tiles;
    }

    /// <summary>
    /// The grid settings place nothing on their maps.
    /// </summary>
    public virtual void PutOn(MapManager map)
    {
    }
}
