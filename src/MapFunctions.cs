using UnityEngine;
using DungeonBuild;

/// <summary>
/// The settings pass GetUpperBound of their map as width and height and then loop below
/// GetUpperBound, so the arrays made here keep width and height as their upper bounds: they have
/// the size of the map the setting was given, and the last row and column are spare.
/// </summary>
public static class MapFunctions
{
    /// <summary>
    /// Walls (1) with a chance of fillAmount percent, from a generator seeded by seed, so one seed
    /// always gives the same map. With edgesAreWalls the outer ring of the used cells is wall.
    /// </summary>
    public static int[,] GenerateCellularAutomata(int width, int height, float seed, int fillAmount, bool edgesAreWalls)
    {
        System.Random rand = new System.Random(seed.GetHashCode());
        int[,] map = GenerateArray(width, height, true);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (edgesAreWalls && (x == 0 || x == width - 1 || y == 0 || y == height - 1))
                {
                    map[x, y] = 1;
                }
                else
                {
                    map[x, y] = rand.Next(0, 100) < fillAmount ? 1 : 0;
                }
            }
        }
        return map;
    }

    /// <summary>
    /// filled gives all walls (1), to carve floor (0) into; otherwise all floor.
    /// </summary>
    public static int[,] GenerateArray(int width, int height, bool filled)
    {
        int[,] map = new int[width + 1, height + 1];
        for (int x = 0; x <= width; x++)
        {
            for (int y = 0; y <= height; y++)
            {
                map[x, y] = filled ? 1 : 0;
            }
        }
        return map;
    }

    public static void RenderMapTile(MapTile[,] map, DungeonBrush brush)
    {
        brush.PaintMapTile(map);
    }
}
