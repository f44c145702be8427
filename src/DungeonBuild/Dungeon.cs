using System.Collections.Generic;
using UnityEngine;

namespace DungeonBuild
{
    /// <summary>
    /// Rooms joined by corridors on a grid of tile codes: 0 empty, 1 room floor, 3 corridor floor, 2
    /// wall. Random rolls use UnityEngine.Random, so seeding it repeats a dungeon.
    /// </summary>
    public class Dungeon
    {
        public const int empty = 0;
        public const int roomFloor = 1;
        public const int wall = 2;
        public const int pathFloor = 3;
        /// <summary>
        /// Every code DungeonBrush.PaintMapTile paints as wall; Generate writes only 2.
        /// </summary>
        public static readonly List<int> walls = new List<int> { 2, 4, 5, 6, 7 };
        /// <summary>
        /// Floor nothing is put on (around the ad door). It is neither room nor corridor floor nor
        /// a wall code, so DungeonRoom.Spawn neither uses it nor sees a wall there; the brush leaves
        /// it alone, and the floor painted before stays.
        /// </summary>
        public const int noSpawnFloor = 9;
        // Floor keeps this many cells off the map's edge: the wall ring and the ±1 reads need one.
        const int border = 2;

        public int min_size = 4;
        public int max_size = 8;
        public int maximumRoomCount = 7;
        public int roomMargin = 3;
        /// <summary>
        /// Set by Generate: room slots of max_size + margin, twice the square root of the room
        /// count along each side, plus the border on both ends.
        /// </summary>
        public int map_size_x;
        public int map_size_y;

        public MapTile[,] map;
        public List<Room> rooms = new List<Room>();
        public Room startRoom;
        public Room goalRoom;

        /// <summary>
        /// maximumRoomCount rooms (at least 2, so that start and goal differ), ids from 1, each
        /// joined to the nearest room laid before it.
        /// </summary>
        public void Generate()
        {
            int count = Mathf.Max(2, maximumRoomCount);
            int minSize = Mathf.Max(1, min_size);
            int maxSize = Mathf.Max(minSize, max_size);
            int margin = Mathf.Max(1, roomMargin);
            int slot = maxSize + margin;
            int slots = Mathf.CeilToInt(2 * Mathf.Sqrt(count));
            map_size_x = map_size_y = slots * slot + 2 * border;

            map = new MapTile[map_size_x, map_size_y];
            for (int x = 0; x < map_size_x; x++)
            {
                for (int y = 0; y < map_size_y; y++)
                {
                    map[x, y] = new MapTile();
                }
            }

            rooms = new List<Room>();
            for (int i = 0; i < count; i++)
            {
                var room = new Room { room_id = i + 1, w = Random.Range(minSize, maxSize + 1), h = Random.Range(minSize, maxSize + 1) };
                PlaceRoom(room, margin, slot, slots);
                for (int x = room.x; x < room.x + room.w; x++)
                {
                    for (int y = room.y; y < room.y + room.h; y++)
                    {
                        map[x, y].type = roomFloor;
                        map[x, y].room = room;
                    }
                }
                if (rooms.Count > 0)
                {
                    room.connectedTo = rooms[0];
                    foreach (var other in rooms)
                    {
                        if (Distance(room, other) < Distance(room, room.connectedTo))
                        {
                            room.connectedTo = other;
                        }
                    }
                }
                rooms.Add(room);
            }

            foreach (var room in rooms)
            {
                if (room.connectedTo != null)
                {
                    Corridor(room, room.connectedTo);
                }
            }

            for (int x = 0; x < map_size_x; x++)
            {
                for (int y = 0; y < map_size_y; y++)
                {
                    if (map[x, y].type != roomFloor && map[x, y].type != pathFloor) continue;
                    for (int i = x - 1; i <= x + 1; i++)
                    {
                        for (int j = y - 1; j <= y + 1; j++)
                        {
                            if (map[i, j].type == empty) map[i, j].type = wall;
                        }
                    }
                }
            }

            startRoom = rooms[Random.Range(0, rooms.Count)];
            goalRoom = null;
            foreach (var room in rooms)
            {
                if (room != startRoom && (goalRoom == null || Distance(startRoom, room) > Distance(startRoom, goalRoom)))
                {
                    goalRoom = room;
                }
            }
        }

        /// <summary>
        /// Random spots first. A laid room rules out at most 2x2 of the slot corners and there are
        /// at least 4 * count of them, so the scan after always finds one.
        /// </summary>
        void PlaceRoom(Room room, int margin, int slot, int slots)
        {
            for (int tries = 0; tries < 50; tries++)
            {
                room.x = Random.Range(border, map_size_x - border - room.w + 1);
                room.y = Random.Range(border, map_size_y - border - room.h + 1);
                if (Fits(room, margin)) return;
            }
            int first = Random.Range(0, slots * slots);
            for (int i = 0; i < slots * slots; i++)
            {
                int s = (first + i) % (slots * slots);
                room.x = border + s % slots * slot;
                room.y = border + s / slots * slot;
                if (Fits(room, margin)) return;
            }
        }

        bool Fits(Room room, int margin)
        {
            return rooms.TrueForAll(o => room.x >= o.x + o.w + margin || o.x >= room.x + room.w + margin
                || room.y >= o.y + o.h + margin || o.y >= room.y + room.h + margin);
        }

        static int Distance(Room a, Room b)
        {
            int dx = (a.x + a.w / 2) - (b.x + b.w / 2);
            int dy = (a.y + a.h / 2) - (b.y + b.h / 2);
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// An L from centre to centre, bending at random one way or the other.
        /// </summary>
        void Corridor(Room a, Room b)
        {
            int ax = a.x + a.w / 2, ay = a.y + a.h / 2, bx = b.x + b.w / 2, by = b.y + b.h / 2;
            bool horizontalFirst = Random.Range(0, 2) == 0;
            int cx = horizontalFirst ? bx : ax, cy = horizontalFirst ? ay : by;
            Carve(ax, ay, cx, cy);
            Carve(cx, cy, bx, by);
        }

        void Carve(int x0, int y0, int x1, int y1)
        {
            for (int x = Mathf.Min(x0, x1); x <= Mathf.Max(x0, x1); x++)
            {
                for (int y = Mathf.Min(y0, y1); y <= Mathf.Max(y0, y1); y++)
                {
                    if (map[x, y].type == empty || walls.Contains(map[x, y].type))
                    {
                        map[x, y].type = pathFloor;
                    }
                }
            }
        }
    }
}
