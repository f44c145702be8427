/*
 * Builds a dungeon of rooms and corridors through a Dungeon object, then places prefabs on it.
 * GenerateMapTile configures and runs the Dungeon and returns its tile grid. PutOn later reuses
 * that stored Dungeon, so GenerateMapTile has to run first. Spawn places the start point, the exit
 * and an optional ad door, then scans the grid for free room-floor cells and doorways and shuffles
 * them. It hands that shared list to SpawnDoor and to the object Spawn overload, which mark each
 * location they fill so that later passes skip it.
 */
using System.Collections.Generic;
using UnityEngine;
using DungeonBuild;

[CreateAssetMenu(fileName = "DungeonRoom", menuName = "MapSettings/DungeonRoom", order = 0)]
public class DungeonRoom : MapSettings
{
    /// <summary>
    /// Tile type codes compared against dungeon.map cells: one for room floor and one for corridor
    /// floor.
    /// </summary>
    private const int roomFloor = 1;
    private const int pathFloor = 3;

    private Dungeon _dungeon;
    /// <summary>
    /// Returns the input unchanged; this setting produces its grid through GenerateMapTile instead.
    /// </summary>
    public override int[,] GenerateMap(int[,] map,float seed)
    {
        return map;
    }

    public override MapTile[,] GenerateMapTile(Transform transform, float seed)
    {
        // The Dungeon is created once and reused, and its size and room settings are refreshed
        // before every Generate call.
        if (_dungeon == null)
        {
            _dungeon = new Dungeon();
        }
        _dungeon.min_size = minRoomSize;
        _dungeon.max_size = maxRoomSize;
        _dungeon.maximumRoomCount = maximumRoomCount;
        _dungeon.roomMargin = roomMargin;

        _dungeon.Generate();
        
        return _dungeon.map;
    }

    public override void PutOn(MapManager map)
    {
        Spawn(_dungeon, map.transform, map);
    }

    public void Spawn(Dungeon dungeon, Transform transform, MapManager mapManager)
    {
        // Room coordinates are in tiles and are scaled by tileScaling into world units.
        Vector3 bornPos = new Vector3(dungeon.startRoom.x * tileScaling, dungeon.startRoom.y * tileScaling, 0);
        mapManager.bornPt.position = bornPos;

        if (startPrefab != null)
        {
            GameObject obj = Instantiate(startPrefab, bornPos, Quaternion.identity);
            obj.transform.parent = transform;
        }

        if (exitPrefab != null)
        {
            GameObject obj = Instantiate(exitPrefab, new Vector3(dungeon.goalRoom.x * tileScaling, dungeon.goalRoom.y * tileScaling, 0), Quaternion.identity);
            obj.transform.parent = transform;
        }

        if(adDoorPrefab != null && AdsManager.Instance != null && AdsManager.Instance.IsReady(AdsType.replayLevel) )
        {
            // The ad door goes at the centre of the room at index maximumRoomCount/2, using
            // integer division; e.g. a room at 10,4 of size 7x5 gives a centre of 13,6.
            Room adRoom = dungeon.rooms[dungeon.maximumRoomCount/2];
            int adRoomX = adRoom.x + adRoom.w/2;
            int adRoomY = adRoom.y + adRoom.h/2;
            GameObject obj = Instantiate(adDoorPrefab, new Vector3(adRoomX*tileScaling,adRoomY * tileScaling,0),Quaternion.identity);
            obj.transform.parent = transform;

            // This must run before the scan below. It retypes the 5x5 block around the door to
            // noSpawnFloor, which is neither roomFloor nor pathFloor, so none of those cells
            // becomes a spawn location.
            ClearDoorAround(dungeon,adRoomX,adRoomY);
        }

        List<SpawnList> spawnedObjectLocations = new List<SpawnList>();
        for (int x = 0; x < dungeon.map_size_x; x++)
        {
            for (int y = 0; y < dungeon.map_size_y; y++)
            {
                // For both room floor and corridor cells, only cells whose tile directly below is
                // not a wall are kept.
                if (dungeon.map[x, y].type == roomFloor && !Dungeon.walls.Contains(dungeon.map[x, y - 1].type))
                {
                    //Create Room prefab properties
                    if ( (dungeon.startRoom != dungeon.map[x, y].room && dungeon.goalRoom != dungeon.map[x, y].room)
                        || maximumRoomCount <= 3)
                    {
                        // Reached only for cells outside the start and goal rooms, unless there
                        // are 3 or fewer rooms, in which case those rooms are used too.
                        SpawnList spawnableObjectLocations = new SpawnList();

                        spawnableObjectLocations.x = x;
                        spawnableObjectLocations.y = y;

                        // byWall needs a wall on one of the four orthogonal sides; spawnables with
                        // spawnByWall accept only such cells.
                        if (Dungeon.walls.Contains(dungeon.map[x + 1, y].type) || Dungeon.walls.Contains(dungeon.map[x - 1, y].type) || Dungeon.walls.Contains(dungeon.map[x, y + 1].type) || Dungeon.walls.Contains(dungeon.map[x, y - 1].type))
                        {
                            spawnableObjectLocations.byWall = true;
                        }

                        //add corridor
                        if (dungeon.map[x + 1, y].type == pathFloor || dungeon.map[x - 1, y].type == pathFloor || dungeon.map[x, y + 1].type == pathFloor || dungeon.map[x, y - 1].type == pathFloor)
                        {
                            spawnableObjectLocations.byCorridor = true;
                        }
                        // Together with the orthogonal test above, a corridor tile anywhere among
                        // the eight surrounding cells sets byCorridor. The object Spawn overload
                        // never places anything on byCorridor locations.
                        if (dungeon.map[x + 1, y + 1].type == pathFloor || dungeon.map[x - 1, y - 1].type == pathFloor || dungeon.map[x - 1, y + 1].type == pathFloor || dungeon.map[x + 1, y - 1].type == pathFloor)
                        {
                            spawnableObjectLocations.byCorridor = true;
                        }
                        spawnableObjectLocations.room = dungeon.map[x, y].room;
                        spawnedObjectLocations.Add(spawnableObjectLocations);
                    }
                }
                else if (dungeon.map[x, y].type == pathFloor && (!Dungeon.walls.Contains(dungeon.map[x, y - 1].type)))
                {
                    // A corridor cell touching room floor becomes a doorway. The first match wins,
                    // checked in the order right, left, up, down, and asDoor records that side.
                    SpawnList doorLocations = new SpawnList();
                    doorLocations.x = x;
                    doorLocations.y = y;

                    if (dungeon.map[x + 1, y].type == roomFloor)
                    {
                        // Doorways are flagged byCorridor, so the object passes never use them.
                        doorLocations.byCorridor = true;
                        doorLocations.asDoor = 4;
                        doorLocations.room = dungeon.map[x + 1, y].room;
                        spawnedObjectLocations.Add(doorLocations);
                    }
                    else if (dungeon.map[x - 1, y].type == roomFloor)
                    {
                        doorLocations.byCorridor = true;
                        doorLocations.asDoor = 2;
                        doorLocations.room = dungeon.map[x - 1, y].room;
                        spawnedObjectLocations.Add(doorLocations);
                    }
                    else if (dungeon.map[x, y + 1].type == roomFloor)
                    {
                        doorLocations.byCorridor = true;
                        doorLocations.asDoor = 3;
                        doorLocations.room = dungeon.map[x, y + 1].room;
                        spawnedObjectLocations.Add(doorLocations);
                    }
                    else if (dungeon.map[x, y - 1].type == roomFloor)
                    {
                        doorLocations.byCorridor = true;
                        doorLocations.asDoor = 1;
                        doorLocations.room = dungeon.map[x, y - 1].room;
                        spawnedObjectLocations.Add(doorLocations);
                    }
                }
            }
        }

        //shuffle positions list
        for (int i = 0; i < spawnedObjectLocations.Count; i++)
        {
            SpawnList tempLocation = spawnedObjectLocations[i];
            // Random.Range with int arguments excludes its maximum, so the swap partner comes from
            // i to Count-1, which makes this a Fisher-Yates shuffle.
            int randomLocationPosition = Random.Range(i, spawnedObjectLocations.Count);
            spawnedObjectLocations[i] = spawnedObjectLocations[randomLocationPosition];
            spawnedObjectLocations[randomLocationPosition] = tempLocation;
        }

        // Order matters because each call marks the locations it fills: enemies take first pick,
        // then boxes, then other objects.
        SpawnDoor(spawnedObjectLocations, transform, mapManager);
        //spawn enemy
        Spawn(spawnedObjectLocations, transform, mapManager, spawnOptions.enemys);
        //spawn box
        Spawn(spawnedObjectLocations, transform, mapManager, spawnBoxOptions.boxes);
        //spawn other
        var transObjs = transform.Find("StaticObjs");
        // Other objects are parented under the StaticObjs child of the given transform.
        Spawn(spawnedObjectLocations, transObjs, mapManager, spawnObjOptions.objs);

    }

    /// <summary>
    /// Covers x-2..x+2 and y-2..y+2, clipped to the map, so a door near an edge clears fewer than
    /// 25 cells.
    /// </summary>
    private void ClearDoorAround(Dungeon dungeon,int x, int y)
    {
        for (int i = x -2; i <= x + 2; i++)
        {
            for (int j = y - 2; j <= y + 2; j++)
            {
                if (i >= 0 &&
                    j >= 0 &&
                    i < dungeon.map_size_x &&
                    j < dungeon.map_size_y)
                {
                    dungeon.map[i, j].type = Dungeon.noSpawnFloor;
                }

            }
        }
    }

    void SpawnDoor(List<SpawnList> spawnedObjectLocations,Transform transform, MapManager mapManager)
    {
        if (doorPrefab) //if the doorPrefab exists
        {
            for (int i = 0; i < spawnedObjectLocations.Count; i++)
            {
                if (spawnedObjectLocations[i].asDoor > 0)
                {
                    var spawnObject = spawnedObjectLocations[i];
                    // The half-tile offset centres the door on its tile.
                    GameObject instantiatedObject = Instantiate(doorPrefab, new Vector3(spawnObject.x * tileScaling + 0.5f, spawnObject.y * tileScaling + 0.5f, 0), Quaternion.identity);
                    // Rotation is -90 degrees per step past 1: asDoor 1 (room below) gives 0, 2
                    // (room left) gives -90, 3 (room above) gives -180, and 4 (room right) gives
                    // -270.
                    instantiatedObject.transform.Rotate(Vector3.forward * (-90.0f * (spawnedObjectLocations[i].asDoor - 1)));
                    instantiatedObject.transform.parent = transform;
                    spawnedObjectLocations[i].spawnedObject = (instantiatedObject) ? true : false;
                }

            }
        }

    }

    void Spawn(List<SpawnList> spawnedObjectLocations,Transform transform,MapManager mapManager, SpawnableBase[] spawnList)
    {
        int spawnCount = 0;
        foreach (SpawnableBase spawn in spawnList)
        {
            // Random.Range with ints excludes the maximum. For example, minSpawnCount 2 and
            // maxSpawnCount 5 give 2 to 4 spawns, and equal values give exactly that count.
            spawnCount = Random.Range(spawn.minSpawnCount, spawn.maxSpawnCount);
            while (spawnCount > 0)
            {
                
                bool findSpawnPoint = false;
                // Because the list is shuffled, taking the first free, non-corridor location that
                // matches picks a random one.
                for (int j = 0; j < spawnedObjectLocations.Count; j++)
                {
                    bool findArea = false;
                    if (!spawnedObjectLocations[j].spawnedObject && !spawnedObjectLocations[j].byCorridor)
                    {
                        // A spawnRoom beyond the room count is reset to 0 on the spawnable object
                        // itself, so from then on it means any room.
                        if (spawn.spawnRoom > maximumRoomCount)
                        {
                            spawn.spawnRoom = 0;
                        }
                        // A spawnRoom of 0 accepts a location in any room; otherwise the
                        // location's room_id must equal spawnRoom.
                        if (spawn.spawnRoom == 0)
                        {
                            if (spawn.spawnByWall)
                            {
                                if (spawnedObjectLocations[j].byWall)
                                {
                                    findArea = true;

                                }
                            }
                            else
                            {
                                findArea = true;
                            }
                        }
                        else if (spawnedObjectLocations[j].room.room_id == spawn.spawnRoom)
                        {

                            if (spawn.spawnByWall)
                            {

                                if (spawnedObjectLocations[j].byWall)
                                {
                                    findArea = true;
                                }
                            }
                            else
                            {
                                findArea = true;
                            }

                        }
                    }

                    var spawnlist = spawnedObjectLocations[j];

                    Vector3 pos = new Vector3(spawnlist.x * tileScaling + 0.5f, spawnlist.y * tileScaling + 0.5f, 0);
                    if (findArea)
                    {
                        spawn.PutOnMap(pos, transform, mapManager);
                        
                        // Marking the location keeps every later placement, in this pass or later
                        // ones, off this cell.
                        spawnedObjectLocations[j].spawnedObject = true;
                        spawnCount--;
                        findSpawnPoint = true;
                        break;
                    }
                }

                // When no location fits, the count still drops by one, so the while loop ends
                // after at most the rolled count of iterations.
                if (!findSpawnPoint)
                {
                    spawnCount--;
                }

            }
        }
    }

}
