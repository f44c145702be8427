/*
 * Holds one grid cell's type code and the Room it belongs to.
 */
using UnityEngine;

namespace DungeonBuild
{
    public class MapTile {
        public int type;
        public Room room;
    }
}
