// Stand-in for the Unity engine (UnityEngine): rendering side (Sprite as blank placeholder art, renderers, Camera).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Blank placeholder art with a size: only its size in whole pixels (100 to a unit) matters; the pivot is its centre.
    public sealed class Sprite : Object
    {
        [SerializeField] Vector2 m_Pixels;

        // Host-side: a blank sprite of that size in world units, pivot at its centre.
        public Sprite(string name, Vector2 sizeInUnits)
        {
            this.name = name;
            m_Pixels = new Vector2(Mathf.Max(1, Mathf.RoundToInt(sizeInUnits.x * 100)), Mathf.Max(1, Mathf.RoundToInt(sizeInUnits.y * 100)));
        }

        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Pixels.x / 100, m_Pixels.y / 100, 0.2f));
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

        // The first enabled camera (no camera is tagged "MainCamera").
        public static Camera main => s_Cameras.FirstOrDefault(c => c);

        internal override void OnEngineEnable() { if (!s_Cameras.Contains(this)) s_Cameras.Add(this); }
        internal override void OnEngineDisable() => s_Cameras.Remove(this);
    }
}
