// Stand-in for the Unity engine (UnityEngine): rendering side (Sprite as blank placeholder art, renderers, Camera).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width, m_Height;
        public int width => m_Width;
        public int height => m_Height;
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "white" };
        public void Apply() { }
    }

    // Blank placeholder art with a size: its texture is blank, only rect, pivot and pixelsPerUnit matter.
    public sealed class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;
        [SerializeField] Rect m_Rect;
        [SerializeField] Vector2 m_Pivot;        // in pixels from the rect's lower-left
        [SerializeField] float m_PixelsPerUnit = 100;

        Sprite() { }
        // Host-side: a blank sprite of that size in world units, pivot at its centre (or pivot given normalized).
        public Sprite(string name, Vector2 sizeInUnits, float pixelsPerUnit = 100, Vector2? pivot = null)
        {
            this.name = name;
            m_PixelsPerUnit = pixelsPerUnit;
            int w = Mathf.Max(1, Mathf.RoundToInt(sizeInUnits.x * pixelsPerUnit)), h = Mathf.Max(1, Mathf.RoundToInt(sizeInUnits.y * pixelsPerUnit));
            m_Texture = new Texture2D(w, h) { name = name };
            m_Rect = new Rect(0, 0, w, h);
            Vector2 p = pivot ?? new Vector2(0.5f, 0.5f);
            m_Pivot = new Vector2(p.x * w, p.y * h);
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var s = new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsPerUnit = pixelsPerUnit };
            s.name = texture != null ? texture.name : "";
            return s;
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit);

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Rect textureRect => m_Rect;
        public Vector2 pivot => m_Pivot;
        public float pixelsPerUnit => m_PixelsPerUnit;
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0.2f);
                Vector3 center = new Vector3((m_Rect.width / 2 - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height / 2 - m_Pivot.y) / m_PixelsPerUnit, 0);
                return new Bounds(center, size);
            }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public int sortingLayerID { get; set; }
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public bool flipX, flipY;
        public SpriteDrawMode drawMode;
        public Vector2 size;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public override Bounds bounds
        {
            get
            {
                if (m_Sprite == null) return base.bounds;
                Bounds b = m_Sprite.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(b.center), new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), b.size.z));
            }
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        [SerializeField] float m_OrthographicSize = 5;
        [SerializeField] bool m_Orthographic = true;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public float depth, nearClipPlane = 0.3f, farClipPlane = 1000f, fieldOfView = 60;
        public int cullingMask = -1;
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float aspect => Screen.height == 0 ? 1 : (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // The first enabled camera tagged "MainCamera" (Unity's rule), else the first enabled camera.
        public static Camera main =>
            s_Cameras.FirstOrDefault(c => c && c.CompareTag("MainCamera")) ?? s_Cameras.FirstOrDefault(c => c);
        public static Camera current => main;
        public static Camera[] allCameras => s_Cameras.Where(c => c).ToArray();
        public static int allCamerasCount => allCameras.Length;

        internal override void OnEngineEnable() { if (!s_Cameras.Contains(this)) s_Cameras.Add(this); }
        internal override void OnEngineDisable() => s_Cameras.Remove(this);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            float h = m_OrthographicSize * 2, w = h * aspect;
            return new Vector3((local.x / w + 0.5f) * Screen.width, (local.y / h + 0.5f) * Screen.height, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = m_OrthographicSize * 2, w = h * aspect;
            return transform.TransformPoint(new Vector3((s.x / Screen.width - 0.5f) * w, (s.y / Screen.height - 0.5f) * h, s.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
    }
}
