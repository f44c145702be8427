// Stand-in for the Unity engine (UnityEngine): rendering side (Sprite as blank placeholder art, renderers, Camera).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    // Blank placeholder art with a size: its texture is blank, only rect, pivot and pixelsPerUnit matter.
    public sealed class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;
        [SerializeField] Rect m_Rect;
        [SerializeField] Vector2 m_Pivot;        // in pixels from the rect's lower-left
        [SerializeField] float m_PixelsPerUnit = 100;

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
        [SerializeField] int m_SortingOrder;
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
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

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        [SerializeField] float m_OrthographicSize = 5;
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        // The first enabled camera tagged "MainCamera" (Unity's rule), else the first enabled camera.
        public static Camera main =>
            s_Cameras.FirstOrDefault(c => c && c.CompareTag("MainCamera")) ?? s_Cameras.FirstOrDefault(c => c);

        internal override void OnEngineEnable() { if (!s_Cameras.Contains(this)) s_Cameras.Add(this); }
        internal override void OnEngineDisable() => s_Cameras.Remove(this);
    }
}
