// Stand-in for the Unity engine (UnityEngine, UnityEngine.Tilemaps; GridInformation from 2D extras): grids, tilemaps, cell properties.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct BoundsInt
    {
        public Vector3Int position, size;
        public BoundsInt(Vector3Int position, Vector3Int size) { this.position = position; this.size = size; }
        public Vector3Int min => position;
        public Vector3Int max => position + size;
        public int xMin => position.x; public int yMin => position.y; public int zMin => position.z;
        public int xMax => position.x + size.x; public int yMax => position.y + size.y; public int zMax => position.z + size.z;
        public override string ToString() => $"Position: {position}, Size: {size}";
    }

    public class GridLayout : Behaviour
    {
        public virtual Vector3 cellSize => Vector3.one;
        public Vector3 CellToLocal(Vector3Int cell) => new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, cell.z * cellSize.z);
        public Vector3 GetCellCenterLocal(Vector3Int cell) => CellToLocal(cell) + new Vector3(cellSize.x / 2, cellSize.y / 2, cellSize.z / 2);
        public Vector3 CellToWorld(Vector3Int cell) => transform.TransformPoint(CellToLocal(cell));
        public Vector3 GetCellCenterWorld(Vector3Int cell) => transform.TransformPoint(GetCellCenterLocal(cell));
        public Vector3Int LocalToCell(Vector3 local) => new Vector3Int(
            Mathf.FloorToInt(local.x / cellSize.x), Mathf.FloorToInt(local.y / cellSize.y), Mathf.FloorToInt(cellSize.z == 0 ? 0 : local.z / cellSize.z));
        public Vector3Int WorldToCell(Vector3 world) => LocalToCell(transform.InverseTransformPoint(world));
    }

    public class Grid : GridLayout
    {
        /// <summary>
        /// This is always (1, 1, 0) and cannot be set, unlike Unity's Grid, where cellSize is
        /// settable and only defaults to that.
        /// </summary>
        public override Vector3 cellSize => new Vector3(1, 1, 0);
    }
}

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public Sprite sprite;
    }

    public class Tilemap : GridLayout
    {
        [Serializable]
        internal class Cell { public Vector3Int position; public TileBase tile; }
        [SerializeField] List<Cell> m_Cells = new List<Cell>();
        Dictionary<Vector3Int, TileBase> m_Map;
        BoundsInt? m_Bounds;

        public Grid layoutGrid => GetComponentInParent<Grid>(true);
        public override Vector3 cellSize => layoutGrid != null ? layoutGrid.cellSize : Vector3.one;

        Dictionary<Vector3Int, TileBase> Map
        {
            get
            {
                if (m_Map == null) { m_Map = new Dictionary<Vector3Int, TileBase>(); foreach (var c in m_Cells) m_Map[c.position] = c.tile; }
                return m_Map;
            }
        }

        public void SetTile(Vector3Int position, TileBase tile)
        {
            var map = Map;
            m_Bounds = null;
            if (tile == null) { if (map.Remove(position)) m_Cells.RemoveAll(c => c.position == position); return; }
            if (map.ContainsKey(position)) m_Cells.First(c => c.position == position).tile = tile;
            else m_Cells.Add(new Cell { position = position, tile = tile });
            map[position] = tile;
        }
        public TileBase GetTile(Vector3Int position) => Map.TryGetValue(position, out var t) && t ? t : null;
        public bool HasTile(Vector3Int position) => GetTile(position) != null;
        public void ClearAllTiles() { m_Cells.Clear(); m_Map?.Clear(); m_Bounds = null; }
        internal bool Empty => m_Cells.Count == 0;
        // Stand-in: the painted cells in painting order.
        public IEnumerable<Vector3Int> paintedCells => m_Cells.Select(c => c.position).ToArray();
        /// <summary>
        /// The bounds are measured again after every SetTile or ClearAllTiles, so removing edge
        /// tiles shrinks them; in Unity, cellBounds does not shrink until CompressBounds is called.
        /// </summary>
        public BoundsInt cellBounds => m_Bounds ??= Measure();
        BoundsInt Measure()
        {
            {
                if (m_Cells.Count == 0) return new BoundsInt();
                Vector3Int min = m_Cells[0].position, max = min;
                foreach (var c in m_Cells)
                {
                    min = new Vector3Int(Math.Min(min.x, c.position.x), Math.Min(min.y, c.position.y), Math.Min(min.z, c.position.z));
                    max = new Vector3Int(Math.Max(max.x, c.position.x), Math.Max(max.y, c.position.y), Math.Max(max.z, c.position.z));
                }
                return new BoundsInt(min, max - min + Vector3Int.one);
            }
        }
    }

    // Collides as the union of its tilemap's painted cells.
    public class TilemapCollider2D : Collider2D
    {
        internal override bool Compound => true;
        internal override Physics2D.Shape2D Shape()
        {
            var tm = GetComponent<Tilemap>();
            if (tm == null || tm.Empty) return Physics2D.Shape2D.Box(transform.position, new Vector2(-1, -1));
            var cb = tm.cellBounds;
            Vector3 a = tm.CellToWorld(cb.min), b = tm.CellToWorld(cb.max);
            Vector2 lo = Vector2.Min(a, b), hi = Vector2.Max(a, b), c = (lo + hi) / 2 + WorldOffset();
            return Physics2D.Shape2D.Box(c, (hi - lo) / 2);
        }
        Vector2 WorldOffset() { Vector3 s = transform.lossyScale; return transform.rotation * new Vector3(offset.x * s.x, offset.y * s.y, 0); }
        internal override IEnumerable<Physics2D.Shape2D> Parts(Vector2 min, Vector2 max)
        {
            var tm = GetComponent<Tilemap>();
            if (tm == null) yield break;
            var whole = Shape();
            min = Vector2.Max(min, whole.center - whole.half); max = Vector2.Min(max, whole.center + whole.half);
            if (min.x > max.x || min.y > max.y) yield break;
            Vector2 off = WorldOffset();
            Vector3Int c0 = tm.WorldToCell(min - off), c1 = tm.WorldToCell(max - off);
            var cb = tm.cellBounds;
            Vector3 ls = transform.lossyScale, size = tm.cellSize;
            Vector2 half = new Vector2(Mathf.Abs(size.x * ls.x) / 2, Mathf.Abs(size.y * ls.y) / 2);
            for (int z = cb.zMin; z < cb.zMax; z++)
                for (int y = Math.Max(Math.Min(c0.y, c1.y), cb.yMin); y <= Math.Min(Math.Max(c0.y, c1.y), cb.yMax - 1); y++)
                    for (int x = Math.Max(Math.Min(c0.x, c1.x), cb.xMin); x <= Math.Min(Math.Max(c0.x, c1.x), cb.xMax - 1); x++)
                    {
                        var cell = new Vector3Int(x, y, z);
                        var tile = tm.GetTile(cell);
                        if (tile == null) continue;
                        Vector3 w = tm.GetCellCenterWorld(cell);
                        // Each painted cell collides as a full cell-sized box whatever its tile or
                        // sprite, where Unity uses the tile's collider type and the sprite's
                        // physics shape.
                        yield return Physics2D.Shape2D.Box(new Vector2(w.x, w.y) + off, half);
                    }
        }
    }

    // 2D extras: named properties per grid cell (the scripts only ask which cells have one, never a value).
    [RequireComponent(typeof(Grid))]
    public class GridInformation : MonoBehaviour
    {
        [Serializable]
        internal class Entry
        {
            public Vector3Int position; public string name;
        }
        [SerializeField] List<Entry> m_Entries = new List<Entry>();

        Entry Get(Vector3Int p, string n) => m_Entries.FirstOrDefault(e => e.position == p && e.name == n);
        void Put(Vector3Int p, string n)
        {
            if (Get(p, n) == null) m_Entries.Add(new Entry { position = p, name = n });
        }
        /// <summary>
        /// The value is dropped and the call always returns true; only the fact that the cell has
        /// the named property is kept.
        /// </summary>
        public bool SetPositionProperty(Vector3Int position, string name, int value) { Put(position, name); return true; }

        public Vector3Int[] GetAllPositions(string propertyName) => m_Entries.Where(e => e.name == propertyName).Select(e => e.position).ToArray();
    }
}
