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
        public BoundsInt(int x, int y, int z, int sx, int sy, int sz) : this(new Vector3Int(x, y, z), new Vector3Int(sx, sy, sz)) { }
        public int x => position.x;
        public int y => position.y;
        public int z => position.z;
        public Vector3Int min => position;
        public Vector3Int max => position + size;
        public int xMin => position.x; public int yMin => position.y; public int zMin => position.z;
        public int xMax => position.x + size.x; public int yMax => position.y + size.y; public int zMax => position.z + size.z;
        public bool Contains(Vector3Int p) => p.x >= xMin && p.y >= yMin && p.z >= zMin && p.x < xMax && p.y < yMax && p.z < zMax;
        public IEnumerable<Vector3Int> allPositionsWithin
        {
            get
            {
                for (int z = zMin; z < zMax; z++)
                    for (int y = yMin; y < yMax; y++)
                        for (int x = xMin; x < xMax; x++) yield return new Vector3Int(x, y, z);
            }
        }
        public override string ToString() => $"Position: {position}, Size: {size}";
    }

    public class GridLayout : Behaviour
    {
        public virtual Vector3 cellSize { get => Vector3.one; set { } }
        public virtual Vector3 cellGap { get => Vector3.zero; set { } }
        Vector3 Step => cellSize + cellGap;
        public Vector3 CellToLocal(Vector3Int cell) => new Vector3(cell.x * Step.x, cell.y * Step.y, cell.z * cellSize.z);
        public Vector3 CellToLocalInterpolated(Vector3 cell) => new Vector3(cell.x * Step.x, cell.y * Step.y, cell.z * cellSize.z);
        public Vector3 GetCellCenterLocal(Vector3Int cell) => CellToLocal(cell) + new Vector3(cellSize.x / 2, cellSize.y / 2, cellSize.z / 2);
        public Vector3 CellToWorld(Vector3Int cell) => transform.TransformPoint(CellToLocal(cell));
        public Vector3 GetCellCenterWorld(Vector3Int cell) => transform.TransformPoint(GetCellCenterLocal(cell));
        public Vector3Int LocalToCell(Vector3 local) => new Vector3Int(
            Mathf.FloorToInt(Step.x == 0 ? 0 : local.x / Step.x), Mathf.FloorToInt(Step.y == 0 ? 0 : local.y / Step.y), Mathf.FloorToInt(cellSize.z == 0 ? 0 : local.z / cellSize.z));
        public Vector3Int WorldToCell(Vector3 world) => LocalToCell(transform.InverseTransformPoint(world));
        public Vector3 LocalToWorld(Vector3 local) => transform.TransformPoint(local);
        public Vector3 WorldToLocal(Vector3 world) => transform.InverseTransformPoint(world);
    }

    public class Grid : GridLayout
    {
        [SerializeField] Vector3 m_CellSize = new Vector3(1, 1, 0);
        [SerializeField] Vector3 m_CellGap;
        public override Vector3 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public override Vector3 cellGap { get => m_CellGap; set => m_CellGap = value; }
    }
}

namespace UnityEngine.Tilemaps
{
    public enum TileFlags { None = 0, LockColor = 1, LockTransform = 2, InstantiateGameObjectRuntimeOnly = 4, LockAll = 3 }

    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public enum ColliderType { None, Sprite, Grid }
        public Sprite sprite;
        public Color color = Color.white;
        public GameObject gameObject;
        public TileFlags flags = TileFlags.LockColor;
        public ColliderType colliderType = ColliderType.Sprite;
    }

    public class Tilemap : GridLayout
    {
        [Serializable]
        internal class Cell { public Vector3Int position; public TileBase tile; }
        [SerializeField] List<Cell> m_Cells = new List<Cell>();
        Dictionary<Vector3Int, TileBase> m_Map;
        BoundsInt? m_Bounds;
        public Color color = Color.white;

        public Grid layoutGrid => GetComponentInParent<Grid>(true);
        public override Vector3 cellSize { get => layoutGrid != null ? layoutGrid.cellSize : Vector3.one; set { } }
        public override Vector3 cellGap { get => layoutGrid != null ? layoutGrid.cellGap : Vector3.zero; set { } }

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
        public void SetTiles(Vector3Int[] positions, TileBase[] tiles) { for (int i = 0; i < positions.Length; i++) SetTile(positions[i], tiles[i]); }
        public TileBase GetTile(Vector3Int position) => Map.TryGetValue(position, out var t) && t ? t : null;
        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;
        public bool HasTile(Vector3Int position) => GetTile(position) != null;
        public Sprite GetSprite(Vector3Int position) => (GetTile(position) as Tile)?.sprite;
        public void ClearAllTiles() { m_Cells.Clear(); m_Map?.Clear(); m_Bounds = null; }
        internal bool Empty => m_Cells.Count == 0;
        public int GetUsedTilesCount() => Map.Values.Where(t => t).Distinct().Count();
        public int GetUsedTilesNonAlloc(TileBase[] usedTiles)
        {
            var used = Map.Values.Where(t => t).Distinct().ToArray();
            int n = Math.Min(used.Length, usedTiles.Length);
            Array.Copy(used, usedTiles, n);
            return n;
        }
        // Stand-in: the painted cells in painting order.
        public IEnumerable<Vector3Int> paintedCells => m_Cells.Select(c => c.position).ToArray();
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
        public Vector3Int origin => cellBounds.position;
        public Vector3Int size => cellBounds.size;
        public void CompressBounds() { }
        public void RefreshAllTiles() { }
        public void RefreshTile(Vector3Int position) { }
        public void SetTileFlags(Vector3Int position, TileFlags flags) { }
        public void SetColor(Vector3Int position, Color color) { }
    }

    public class TilemapRenderer : Renderer { }
    // Collides as the union of its tilemap's painted cells (tiles whose colliderType is None are left out).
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
                        if (tile == null || (tile is Tile t && t.colliderType == Tile.ColliderType.None)) continue;
                        Vector3 w = tm.GetCellCenterWorld(cell);
                        yield return Physics2D.Shape2D.Box(new Vector2(w.x, w.y) + off, half);
                    }
        }
    }

    // 2D extras: named properties stored per grid cell.
    [RequireComponent(typeof(Grid))]
    public class GridInformation : MonoBehaviour
    {
        enum Kind { Int, String, Float, Double, Object, Color }
        [Serializable]
        internal class Entry
        {
            public Vector3Int position; public string name; public int kind;
            public int intValue; public float floatValue; public double doubleValue; public string stringValue; public Object objectValue; public Color colorValue;
        }
        [SerializeField] List<Entry> m_Entries = new List<Entry>();

        Entry Get(Vector3Int p, string n) => m_Entries.FirstOrDefault(e => e.position == p && e.name == n);
        Entry Put(Vector3Int p, string n, Kind k)
        {
            var e = Get(p, n);
            if (e == null) { e = new Entry { position = p, name = n }; m_Entries.Add(e); }
            e.kind = (int)k;
            return e;
        }
        public bool SetPositionProperty(Vector3Int position, string name, int value) { Put(position, name, Kind.Int).intValue = value; return true; }
        public bool SetPositionProperty(Vector3Int position, string name, string value) { Put(position, name, Kind.String).stringValue = value; return true; }
        public bool SetPositionProperty(Vector3Int position, string name, float value) { Put(position, name, Kind.Float).floatValue = value; return true; }
        public bool SetPositionProperty(Vector3Int position, string name, double value) { Put(position, name, Kind.Double).doubleValue = value; return true; }
        public bool SetPositionProperty(Vector3Int position, string name, Object value) { Put(position, name, Kind.Object).objectValue = value; return true; }
        public bool SetPositionProperty(Vector3Int position, string name, Color value) { Put(position, name, Kind.Color).colorValue = value; return true; }

        public int GetPositionProperty(Vector3Int position, string name, int defaultValue) { var e = Get(position, name); return e != null && e.kind == (int)Kind.Int ? e.intValue : defaultValue; }
        public string GetPositionProperty(Vector3Int position, string name, string defaultValue) { var e = Get(position, name); return e != null && e.kind == (int)Kind.String ? e.stringValue : defaultValue; }
        public float GetPositionProperty(Vector3Int position, string name, float defaultValue) { var e = Get(position, name); return e != null && e.kind == (int)Kind.Float ? e.floatValue : defaultValue; }
        public double GetPositionProperty(Vector3Int position, string name, double defaultValue) { var e = Get(position, name); return e != null && e.kind == (int)Kind.Double ? e.doubleValue : defaultValue; }
        public Color GetPositionProperty(Vector3Int position, string name, Color defaultValue) { var e = Get(position, name); return e != null && e.kind == (int)Kind.Color ? e.colorValue : defaultValue; }
        public T GetPositionProperty<T>(Vector3Int position, string name, T defaultValue) where T : Object { var e = Get(position, name); return e != null && e.kind == (int)Kind.Object ? e.objectValue as T : defaultValue; }

        public bool ErasePositionProperty(Vector3Int position, string name) => m_Entries.RemoveAll(e => e.position == position && e.name == name) > 0;
        public virtual void Reset() => m_Entries.Clear();
        public Vector3Int[] GetAllPositions(string propertyName) => m_Entries.Where(e => e.name == propertyName).Select(e => e.position).Distinct().ToArray();
    }
}
