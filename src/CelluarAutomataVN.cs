/*
 * Builds a grid by filling it through MapFunctions.GenerateCellularAutomata and then smoothing it
 * for smoothAmount passes. The smoothing rule looks only at the four orthogonal (von Neumann)
 * neighbours. SmoothVNCellularAutomata is public and static, so it can run on any grid. It
 * rewrites cells in place using the wall counts from GetVNSurroundingTiles.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CelluarAutomataVN", menuName = "MapSettings/CelluarAutomataVN", order = 0)]
public class CelluarAutomataVN : MapSettings
{
    public override int[,] GenerateMap(int[,] map,float seed)
    {
        // These are upper bounds, so each is one less than the array's length along that axis.
        int width = map.GetUpperBound(0);
        int height = map.GetUpperBound(1);

        map = MapFunctions.GenerateCellularAutomata(width, height, seed, fillAmount, edgesAreWalls);
        map = SmoothVNCellularAutomata(map, edgesAreWalls, smoothAmount);
        return map;
    }

    public static int[,] SmoothVNCellularAutomata(int[,] map, bool edgesAreWalls, int smoothCount)
    {
        //Smooth map smoothCount number of times
        for (int count = 0; count < smoothCount; count++)
        {

            // The last index on each axis is never visited. Writes happen in place, so later cells
            // in a pass see neighbours that were already updated in that pass.
            for (int x = 0; x < map.GetUpperBound(0); x++)
            {
                for (int y = 0; y < map.GetUpperBound(1); y++)
                {

                    int surroundingTiles = GetVNSurroundingTiles(map, x, y, edgesAreWalls);


                    //More than 2 surrounding walls: make this spot a wall.
                    //Fewer than 2: make it a floor.

                    if (edgesAreWalls)
                    {
                        // With edgesAreWalls, index 0 and the last visited index on each axis
                        // become walls regardless of the count.
                        if (x == 0 || x == map.GetUpperBound(0) - 1 || y == 0 || y == map.GetUpperBound(1) - 1)
                        {
                            map[x, y] = 1;
                        }
                        else
                        {
                            // The threshold is 2 of 4: 3 or 4 walls make a wall, 0 or 1 make a
                            // floor, and exactly 2 keeps the current value.
                            if (surroundingTiles > 2)
                            {
                                map[x, y] = 1;
                            }
                            else if (surroundingTiles < 2)
                            {
                                map[x, y] = 0;
                            }
                        }
                    }
                    else
                    {
                        if (surroundingTiles > 2)
                        {
                            map[x, y] = 1;
                        }
                        else if (surroundingTiles < 2)
                        {
                            map[x, y] = 0;
                        }


                    }
                }
            }
        }
        return map;
    }

    private static int GetVNSurroundingTiles(int[,] map, int x, int y, bool edgesAreWalls)
    {
        //The tiles to the left, right, up and down are added together
        //to get the number of walls. Outside the map counts as a wall
        //when edgesAreWalls is set.
        int wallCount = 0;

        // The test is strictly greater than 0, so a neighbour at index 0 is treated as off the
        // map. For x = 1, the left side counts as a wall when edgesAreWalls is set and as 0
        // otherwise.
        if (x - 1 > 0)
        {
            wallCount += map[x - 1, y];
        }
        else if (edgesAreWalls)
        {
            wallCount++;
        }

        if (y - 1 > 0)
        {
            wallCount += map[x, y - 1];
        }
        else if (edgesAreWalls)
        {
            wallCount++;
        }

        // Neighbours at or past the upper bound are handled the same way as off-map ones.
        if (x + 1 < map.GetUpperBound(0))
        {
            wallCount += map[x + 1, y];
        }
        else if (edgesAreWalls)
        {
            wallCount++;
        }

        if (y + 1 < map.GetUpperBound(1))
        {
            wallCount += map[x, y + 1];
        }
        else if (edgesAreWalls)
        {
            wallCount++;
        }

        return wallCount;
    }
}
