/*
 * Paints a dungeon onto three tilemaps from one of three inputs: an int grid, a MapTile grid, or a
 * list of positions. A floor cell gets a floor tile. A wall cell gets a wall or wall-bottom tile
 * on walls, and a wall-top tile on foreground one cell higher. It also clears the walls tile in
 * that upper cell. Because of that clearing, the order in which cells are painted changes the
 * result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using DungeonBuild;

[CreateAssetMenu(fileName = "DungeonBrushCfg", menuName = "MapSettings/DungeonBrushCfg", order = 0)]
public class DungeonBrushCfg : ScriptableObject
{
    public TileBase m_wallTop;
    public TileBase m_wall;
    public TileBase m_wallBottom;
    public TileBase m_floor;
}

public class DungeonBrush : MonoBehaviour
{
    public DungeonBrushCfg cfg;
    public Tilemap walls;
    public Tilemap foreground;
    public Tilemap floor;
    #region Paint
    /// <summary>
    /// A 0 cell is floor and any other value is wall. Rows run from top to bottom, so in a vertical
    /// wall run each lower wall clears the walls tile above it. For walls at y=3,2,1, only y=1
    /// keeps a walls tile, and foreground shows tops at y=2,3,4. Bottom tiles come only from row 0.
    /// </summary>
    public void PaintMap ( int[,] map)
    {
        var maxX = map.GetUpperBound(0);
        var maxY = map.GetUpperBound(1);
        for (var y = maxY; y >=0; y--) {
			for (var x = 0; x <= maxX; x++) {
                if (map[x, y] == 0)
                {
                    PaintFloor(new Vector3Int(x, y, 0));
                }
                else
                {
                    PaintWall(new Vector3Int(x, y, 0), IsBottom(x,y, map));
                }
            }
        }
    }

    /// <summary>
    /// Rows run upward here, so a wall painted later overwrites the cleared cell above the wall
    /// below it. Stacked walls therefore all keep walls tiles. IsBottom(MapTile) returns false, so
    /// every wall here uses m_wall. Tile types outside both groups are left unpainted.
    /// </summary>
    public void PaintMapTile(MapTile[,] map)
    {
        var maxX = map.GetUpperBound(0);
        var maxY = map.GetUpperBound(1);
        for (var y = 0; y <= maxY; y++)
        {
            for (var x = 0; x <= maxX; x++)
            {
                var tileType = map[x, y].type;

                if (tileType == Dungeon.roomFloor
                    || tileType == Dungeon.pathFloor)
                {
                    var pos = new Vector3Int(x, y, 0);
                    PaintFloor(pos);
                }
                else if (tileType == Dungeon.wall
                    || tileType == 4
                    || tileType == 5
                    || tileType == 6
                    || tileType == 7
                    || Dungeon.walls.Contains(tileType))
                {
                    var pos = new Vector3Int(x, y, 0);
                    PaintWall(pos, IsBottom(map[x, y]));
                }
            }
        }
    }

    bool IsBottom(MapTile tile)
    {
        return false;
    }

    /// <summary>
    /// A position with z == 0 is painted as floor. Any other z is painted as a wall at the position
    /// as given. Its bottom check looks for a floor tile below, so that floor must be earlier in
    /// the list.
    /// </summary>
    public void PaintMapList( List<Vector3Int> tileList)
    {
        foreach (var pos in tileList)
        {
            if (pos.z == 0)
                PaintFloor(pos);
            else
            {
                PaintWall(pos, IsBottom(pos));
            }
        }

    }

    void PaintFloor(Vector3Int pos)
    {
        if (floor != null)
        {
            floor.SetTile(pos, cfg.m_floor);
        }
    }

    /// <summary>
    /// Places the wall top on foreground one cell above the wall and empties that cell on walls, so
    /// the wall's own cell is the only walls tile it sets.
    /// </summary>
    void PaintWall(Vector3Int position,bool isBottom)
    {
        foreground.SetTile(position + Vector3Int.up, cfg.m_wallTop);
        walls.SetTile(position + Vector3Int.up, null);//tile上下对应的wall设置为空
        var tile=isBottom?cfg.m_wallBottom:cfg.m_wall;
        walls.SetTile(position, tile);
    }

    /// <summary>
    /// z is set to 0 so the lookup hits the floor layer's plane even when the wall position has
    /// another z.
    /// </summary>
    bool IsBottom(Vector3Int pos)
    {
        var p = pos;
        p.z=0;
        return floor.GetTile(p+ Vector3Int.down) != null;
    }

    bool IsWall(int x,int y,int maxX,int maxY,int[,] map)
    {
        if (map[x, y] ==0)
        {
            return true;
        }
        if(x == 0 || x == maxX - 1 || y == 0 || y == maxY-1)
        {
            return true;
        }
        return false;
    }

    bool IsBottom(int x,int y,int[,] map)
    {
        if( y==0)
        {
            return true;
        }
        if (map[x,y-1 ]==0)
        {
            return false;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Empties all three tilemaps, including floor, so the next paint starts from a blank map.
    /// </summary>
    public void ClearAllTiles()
    {
        walls.ClearAllTiles();
        foreground.ClearAllTiles();
        floor.ClearAllTiles();
    }
}
