// Stand-in for the Unity engine (UnityEngine): 2D physics (bodies that move, overlap messages, CircleCast, layers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;
        public int value => m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
        public static int NameToLayer(string layerName) => Host.LayerIndex(layerName);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    [Serializable]
    public struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;
        // Triggers are never hit.
        internal bool Accepts(Collider2D c) => !c.isTrigger && !(useLayerMask && (layerMask.value & (1 << c.gameObject.layer)) == 0);
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] Vector2 m_Velocity;
        // Set by the start, read by nothing: no gravity (a top-down game), force or drag, so every body moves by its velocity.
        public float gravityScale = 1;
        public bool isKinematic;
        Vector2? m_MoveTarget;

        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
        public Vector2 position
        {
            get => transform.position;
            set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }
        public void MovePosition(Vector2 p) => m_MoveTarget = p;

        internal void Integrate(float dt)
        {
            if (m_MoveTarget.HasValue) { position = m_MoveTarget.Value; m_MoveTarget = null; }
            else if (m_Velocity != Vector2.zero) position += m_Velocity * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>(true);

        internal abstract Physics2D.Shape2D Shape();
        // Compound colliders (tilemaps) are made of parts; Parts gives those near a world region.
        internal virtual bool Compound => false;
        internal virtual IEnumerable<Physics2D.Shape2D> Parts(Vector2 min, Vector2 max) { yield return Shape(); }
        internal Vector2 WorldOffsetCenter(out Vector3 lossy)
        {
            Transform t = transform;
            lossy = t.lossyScale;
            Vector3 off = t.rotation * new Vector3(m_Offset.x * lossy.x, m_Offset.y * lossy.y, 0);
            return (Vector2)(t.position + off);
        }
        internal override void OnEngineDisable() => Physics2D.Gone(this);
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
        /// <summary>
        /// The box collides as the axis-aligned box around its rotated outline, so a rotated box
        /// reaches farther than in Unity, which collides with the rotated box itself.
        /// </summary>
        internal override Physics2D.Shape2D Shape()
        {
            Vector2 c = WorldOffsetCenter(out Vector3 s);
            float hx = Math.Abs(m_Size.x * s.x) / 2, hy = Math.Abs(m_Size.y * s.y) / 2;
            Vector3 r = transform.right, u = transform.up;   // AABB of the rotated box
            return Physics2D.Shape2D.Box(c, new Vector2(Math.Abs(r.x) * hx + Math.Abs(u.x) * hy, Math.Abs(r.y) * hx + Math.Abs(u.y) * hy));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
        internal override Physics2D.Shape2D Shape()
        {
            Vector2 c = WorldOffsetCenter(out Vector3 s);
            return Physics2D.Shape2D.Circle(c, m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        internal ContactPoint2D[] m_Contacts = new ContactPoint2D[0];
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider?.gameObject;
        public ContactPoint2D[] contacts => m_Contacts;
    }

    public struct RaycastHit2D
    {
        public float distance { get; set; }
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        static readonly int[] s_IgnoreMask = new int[32];
        /// <summary>
        /// Passing ignore as false changes nothing here, so a layer pair once ignored stays
        /// ignored; in Unity, false turns collisions between the two layers back on.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) { s_IgnoreMask[layer1] |= 1 << layer2; s_IgnoreMask[layer2] |= 1 << layer1; }
        }

        internal static void ResetState() => s_Contacts.Clear();

        // ---- shapes ----
        internal struct Shape2D
        {
            public bool circle; public Vector2 center, half; public float radius;
            public static Shape2D Box(Vector2 c, Vector2 h) => new Shape2D { center = c, half = h };
            public static Shape2D Circle(Vector2 c, float r) => new Shape2D { circle = true, center = c, radius = r, half = new Vector2(r, r) };
        }

        internal static Vector2 Closest(Shape2D s, Vector2 p)
        {
            if (s.circle)
            {
                Vector2 d = p - s.center;
                return d.sqrMagnitude <= s.radius * s.radius ? p : s.center + d.normalized * s.radius;
            }
            return new Vector2(Mathf.Clamp(p.x, s.center.x - s.half.x, s.center.x + s.half.x), Mathf.Clamp(p.y, s.center.y - s.half.y, s.center.y + s.half.y));
        }

        internal static bool Overlaps(Shape2D a, Shape2D b)
        {
            if (Math.Abs(a.center.x - b.center.x) > a.half.x + b.half.x || Math.Abs(a.center.y - b.center.y) > a.half.y + b.half.y) return false;
            if (!a.circle && !b.circle) return Math.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
            if (a.circle && b.circle) { float r = a.radius + b.radius; return (a.center - b.center).sqrMagnitude < r * r || (r == 0 && a.center == b.center); }
            if (a.circle) { var t = a; a = b; b = t; }
            Vector2 q = Closest(a, b.center);
            return (q - b.center).sqrMagnitude < b.radius * b.radius || (b.radius == 0 && q == b.center);
        }

        // A collider against a plain shape; gives the touching part for compound colliders.
        internal static bool Touch(Collider2D c, Shape2D s, out Shape2D part)
        {
            part = c.Shape();
            if (!Overlaps(part, s)) return false;
            if (!c.Compound) return true;
            foreach (var p in c.Parts(s.center - s.half, s.center + s.half))
                if (Overlaps(p, s)) { part = p; return true; }
            return false;
        }
        static bool Pair(Collider2D a, Shape2D sa, Collider2D b, Shape2D sb)
        {
            if (a.Compound && b.Compound) return false;
            if (a.Compound) return Touch(a, sb, out _);
            if (b.Compound) return Touch(b, sa, out _);
            return true;
        }
        static Shape2D Part(Collider2D self, Collider2D other)
        {
            if (!self.Compound) return self.Shape();
            Touch(self, other.Compound ? self.Shape() : other.Shape(), out var p);
            return p;
        }

        // contact point
        static void Contact(Shape2D a, Shape2D b, out Vector2 point)
        {
            if (!a.circle && !b.circle)
            {
                float x0 = Math.Max(a.center.x - a.half.x, b.center.x - b.half.x), x1 = Math.Min(a.center.x + a.half.x, b.center.x + b.half.x);
                float y0 = Math.Max(a.center.y - a.half.y, b.center.y - b.half.y), y1 = Math.Min(a.center.y + a.half.y, b.center.y + b.half.y);
                point = new Vector2((x0 + x1) / 2, (y0 + y1) / 2);
                return;
            }
            point = b.circle ? Closest(b, a.circle ? a.center : Closest(a, b.center)) : Closest(b, a.center);
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        static IEnumerable<Collider2D> ActiveColliders() =>
            Object.s_Live.Values.OfType<Collider2D>().Where(c => c.m_EnableCalled && !c.m_Destroyed && c.m_GameObject.Live).ToArray();

        // ---- simulation ----
        sealed class Contact2D { public bool trigger; }
        static readonly Dictionary<(Collider2D a, Collider2D b), Contact2D> s_Contacts = new Dictionary<(Collider2D, Collider2D), Contact2D>();

        /// <summary>
        /// Bodies only move by their velocity or MovePosition and pass through each other, where
        /// Unity pushes colliding bodies apart, and no OnTriggerStay2D or OnCollisionStay2D
        /// messages are sent, only Enter and Exit.
        /// </summary>
        public static bool Simulate(float step)
        {
            foreach (var rb in Object.s_Live.Values.OfType<Rigidbody2D>().ToArray())
                if (!rb.m_Destroyed && rb.m_GameObject.Live && rb.m_GameObject.activeInHierarchy) rb.Integrate(step);

            var cols = ActiveColliders().ToArray();
            var shapes = cols.Select(c => c.Shape()).ToArray();
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D, bool)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A pair with a trigger still counts when neither collider has a Rigidbody2D,
                    // unlike Unity, where at least one of the two needs a body for any contact to
                    // be reported.
                    if (!trigger && bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if ((s_IgnoreMask[a.m_GameObject.layer] & (1 << b.m_GameObject.layer)) != 0) continue;
                    if (!Overlaps(shapes[i], shapes[j]) || !Pair(a, shapes[i], b, shapes[j])) continue;
                    var k = Key(a, b);
                    now.Add(k);
                    if (!s_Contacts.ContainsKey(k)) { s_Contacts[k] = new Contact2D { trigger = trigger }; entered.Add((k.Item1, k.Item2, trigger)); }
                }
            foreach (var k in s_Contacts.Keys.Where(k => !now.Contains(k)).ToArray()) Exit(k);
            foreach (var (a, b, trigger) in entered)
            {
                if (!s_Contacts.ContainsKey((a, b))) continue;
                if (trigger) { SendTrigger(a, b, "OnTriggerEnter2D"); SendTrigger(b, a, "OnTriggerEnter2D"); }
                else { SendCollision(a, b, "OnCollisionEnter2D"); SendCollision(b, a, "OnCollisionEnter2D"); }
            }
            return true;
        }

        static void Exit((Collider2D a, Collider2D b) k)
        {
            if (!s_Contacts.TryGetValue(k, out var c)) return;
            s_Contacts.Remove(k);
            if (c.trigger) { SendTrigger(k.a, k.b, "OnTriggerExit2D"); SendTrigger(k.b, k.a, "OnTriggerExit2D"); }
            else { SendCollision(k.a, k.b, "OnCollisionExit2D"); SendCollision(k.b, k.a, "OnCollisionExit2D"); }
        }

        // A collider stops touching when it is disabled, deactivated or destroyed.
        internal static void Gone(Collider2D c)
        {
            foreach (var k in s_Contacts.Keys.Where(k => k.a == c || k.b == c).ToArray()) Exit(k);
        }

        static IEnumerable<MonoBehaviour> Receivers(Collider2D self)
        {
            if (self.m_Destroyed || self.m_GameObject == null || self.m_GameObject.m_Destroyed) yield break;
            foreach (var mb in self.m_GameObject.m_Components.OfType<MonoBehaviour>().ToArray()) yield return mb;
            var rb = self.attachedRigidbody;
            if (rb != null && rb.m_GameObject != self.m_GameObject)
                foreach (var mb in rb.m_GameObject.m_Components.OfType<MonoBehaviour>().ToArray()) yield return mb;
        }

        static void SendTrigger(Collider2D self, Collider2D other, string message)
        {
            foreach (var mb in Receivers(self).ToArray()) if (!mb.m_Destroyed) Messages.Call(mb, message, other);
        }

        static void SendCollision(Collider2D self, Collider2D other, string message)
        {
            var receivers = Receivers(self).ToArray();
            if (receivers.Length == 0) return;
            Contact(Part(self, other), Part(other, self), out Vector2 point);
            var col = new Collision2D { collider = other, rigidbody = other.attachedRigidbody };
            // Each collision carries exactly one contact point, the middle of the overlap or the
            // closest point on a circle, where Unity can report several.
            col.m_Contacts = new[] { new ContactPoint2D { point = point } };
            foreach (var mb in receivers) if (!mb.m_Destroyed) Messages.Call(mb, message, col);
        }

        // ---- queries ----
        static bool Ray(Vector2 o, Vector2 d, Vector2 c, float r, out float t)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
            t = 0;
            if (cc <= 0) return true;
            if (b > 0) return false;
            float disc = b * b - cc;
            if (disc < 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            return true;
        }

        // Time of impact of a circle (o, r) moving along unit d against a shape.
        static bool Sweep(Vector2 o, float r, Vector2 d, Shape2D s, out float t)
        {
            if (s.circle) return Ray(o, d, s.center, s.radius + r, out t);
            t = 0;
            Vector2 lo = s.center - s.half - new Vector2(r, r), hi = s.center + s.half + new Vector2(r, r);
            if (Overlaps(Shape2D.Circle(o, r), s)) return true;
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { var x = t1; t1 = t2; t2 = x; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            Vector2 p = o + d * t;
            bool outX = Math.Abs(p.x - s.center.x) > s.half.x + 1e-5f, outY = Math.Abs(p.y - s.center.y) > s.half.y + 1e-5f;
            if (r > 0 && outX && outY)
            {
                Vector2 corner = new Vector2(s.center.x + Math.Sign(p.x - s.center.x) * s.half.x, s.center.y + Math.Sign(p.y - s.center.y) * s.half.y);
                return Ray(o, d, corner, r, out t);
            }
            return true;
        }

        static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, Func<Collider2D, bool> accept)
        {
            var hits = new List<RaycastHit2D>();
            bool still = direction.sqrMagnitude < 1e-12f;
            Vector2 d = still ? Vector2.zero : direction.normalized;
            foreach (var c in ActiveColliders())
            {
                if (!accept(c)) continue;
                var whole = c.Shape();
                float t = float.PositiveInfinity;
                Vector2 end = still || distance <= 0 ? origin : origin + d * distance;
                Vector2 rr = new Vector2(radius, radius);
                foreach (var part in c.Compound ? c.Parts(Vector2.Min(origin, end) - rr, Vector2.Max(origin, end) + rr) : new[] { whole })
                {
                    float pt;
                    if (still || distance <= 0) { if (!Overlaps(Shape2D.Circle(origin, radius), part)) continue; pt = 0; }
                    else if (!Sweep(origin, radius, d, part, out pt) || pt > distance) continue;
                    if (pt < t) t = pt;
                }
                if (float.IsPositiveInfinity(t)) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = t });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        static int Fill(List<RaycastHit2D> hits, RaycastHit2D[] results)
        {
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static int CircleCast(Vector2 origin, float radius, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance) =>
            Fill(Cast(origin, radius, direction, distance, contactFilter.Accepts), results);
    }
}
