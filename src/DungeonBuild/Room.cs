/*
 * Data types for dungeon layout. Room stores a rectangle (x, y, w, h), another Room it links to,
 * and id and branch fields. SpawnList records one candidate spawn cell with its room and flags.
 * SpawnOption and CustomRoom are serializable, so their fields can be set in the Unity Inspector.
 */
using UnityEngine;

namespace DungeonBuild
{
    public class Room
    {

        public int x;
        public int y;
        public int w;
        public int h;
        public Room connectedTo ;
        /// <summary>
        /// New rooms start with branch 0, not flagged as a dead end, and with relative_positioning
        /// set to "x".
        /// </summary>
        public int branch = 0;
        public bool dead_end = false;
        public int room_id;
        public string relative_positioning = "x";

    }

    public class SpawnList {

        public int x;
        public int y;
        public bool byWall;
        public bool byCorridor;
        public int asDoor;
        public Room room;
        public bool spawnedObject;
    }

    [System.Serializable]
    public class SpawnOption
    {
        public int minSpawnCount;
        public int maxSpawnCount;
        public bool spawnByWall;
        public GameObject gameObject;
        [Tooltip("Use 0 for random room, make sure spawn room isnt bigger than your room count")]
        public int spawnRoom;
    }

    [System.Serializable]
    public class CustomRoom {
        [Tooltip("make sure room id isnt bigger than your room count")]
        public int roomId = 1;
        public GameObject floorPrefab;
        public GameObject wallPrefab;
        public GameObject doorPrefab;
        public GameObject cornerPrefab;
    }
}
