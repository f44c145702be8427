/*
 * Builds a cave-like grid by filling it through MapFunctions.GenerateCellularAutomata and then
 * smoothing it for smoothAmount passes with a rule based on the Moore neighbourhood. GenerateMap
 * passes the filled grid to SmoothMooreCellularAutomata. That method asks GetMooreSurroundingTiles
 * for each cell's wall count and rewrites the cell in place.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CelluarAutomataMoore", menuName = "MapSettings/CelluarAutomataMoore", order = 0)]
public class CelluarAutomataMoore : MapSettings
{
    public override int[,] GenerateMap(int[,] map,float seed)
    {
        // GetUpperBound returns the last index, so width and height are one less than the incoming
        // array's lengths; e.g. a 50x30 array gives 49 and 29.
        int width = map.GetUpperBound(0);
        int height = map.GetUpperBound(1);

        map = MapFunctions.GenerateCellularAutomata(width, height, seed, fillAmount, edgesAreWalls);
        map = SmoothMooreCellularAutomata(map, edgesAreWalls, smoothAmount);
        return map;
    }

    private int[,] SmoothMooreCellularAutomata(int[,] map, bool edgesAreWalls, int smoothCount)
    {
        //Smooth map smoothCount number of times
        for (int count = 0; count < smoothCount; count++)
        {

            // Scanning stops before the last index, so the final row and column are never
            // rewritten. Writes happen in place, so cells later in a pass read neighbours that
            // were already changed earlier in the same pass.
            for (int x = 0; x < map.GetUpperBound(0); x++)
            {
                for (int y = 0; y < map.GetUpperBound(1); y++)
                {

                    int surroundingTiles = GetMooreSurroundingTiles(map, x, y, edgesAreWalls);


                    //More than 4 of the 8 surrounding spots are walls: make this spot a wall.
                    //Fewer than 4: make it a floor.
                    if (edgesAreWalls)
                    {
                        // With edgesAreWalls, index 0 and the last scanned index on each axis
                        // become walls whatever their neighbours are.
                        if (x == 0 || x == map.GetUpperBound(0) - 1 || y == 0 || y == map.GetUpperBound(1) - 1)
                        {
                            map[x, y] = 1;
                        }
                        else
                        {
                            // Exactly 4 walls leaves the cell as it was; e.g. 5 walls gives 1 and
                            // 3 walls give 0.
                            if (surroundingTiles > 4)
                            {
                                map[x, y] = 1;
                            }
                            else if (surroundingTiles < 4)
                            {
                                map[x, y] = 0;
                            }
                        }
                    }
                    else
                    {
                        if (surroundingTiles > 4)
                        {
                            map[x, y] = 1;
                        }
                        else if (surroundingTiles < 4)
                        {
                            map[x, y] = 0;
                        }

                    }
                }
            }
        }
        return map;
    }

    private int GetMooreSurroundingTiles(int[,] map, int x, int y, bool edgesAreWalls)
    {
        //Adds up the values of the tiles in the Moore neighbourhood
        //(the 3x3 square enclosing the tile, without the tile itself)
        //to get the number of walls.

        int wallCount = 0;

        for (int neighbourX = x - 1; neighbourX <= x + 1; neighbourX++)
        {
            for (int neighbourY = y - 1; neighbourY <= y + 1; neighbourY++)
            {
                // Neighbours outside 0 to upper bound minus 1 are skipped and add nothing, so
                // border cells see fewer than 8 neighbours.
                if (neighbourX >= 0 && neighbourX < map.GetUpperBound(0) && neighbourY >= 0 && neighbourY < map.GetUpperBound(1))
                {
                    if (neighbourX != x || neighbourY != y)
                    {
                        // The sum equals the number of walls only while cells hold 0 or 1.
                        wallCount += map[neighbourX, neighbourY];
                    }

                }
            }
        }
        return wallCount;
    }

}
