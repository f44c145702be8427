// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, lifecycle of its hierarchy).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Building;          // created during a scene build or a clone: lifecycle calls wait
        internal bool m_DontDestroyOnLoad;
        readonly Transform m_Transform;
        int m_Layer;
        /// <summary>
        /// Any string is taken as a tag here, where Unity rejects setting a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool building)
        {
            this.name = name;
            m_Building = building;
            if (Host.s_Mode == Host.BuildMode.Scene) { m_Building = true; Host.s_ScenePending.Add(this); }
            m_Transform = (Transform)AddComponentInternal(typeof(Transform), false);
        }

        public Transform transform => m_Transform;
        /// <summary>
        /// Any int is kept here, where Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        internal bool Live => !m_Destroyed && !m_IsAsset && !m_Building;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) ActivateTree(); else DeactivateTree();
        }

        // Called when this object has just become active in the hierarchy.
        internal void ActivateTree()
        {
            if (!Live || !activeInHierarchy) return;
            foreach (var c in m_Components.ToArray())
            {
                if (c.m_Destroyed || c.m_GameObject != this) continue;
                if (!activeInHierarchy) return;
                c.DoAwake();
                if (!activeInHierarchy) return;
                if (!(c is Behaviour b) || b.m_Enabled) c.DoEnable();
            }
            foreach (var child in m_Transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) child.gameObject.ActivateTree();
        }

        internal void DeactivateTree()
        {
            if (m_Destroyed || m_IsAsset) return;
            foreach (var c in m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                c.DoDisable();
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var child in m_Transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) child.gameObject.DeactivateTree();
        }

        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject>();
            void Walk(GameObject g) { list.Add(g); foreach (var c in g.m_Transform.m_Children.ToArray()) Walk(c.gameObject); }
            Walk(this);
            return list;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            var all = Subtree();
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                {
                    c.DoDisable();
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray()) c.DoDestroy();
            m_Transform.Detach();
            foreach (var g in all)
            {
                foreach (var c in g.m_Components) c.MarkDestroyed();
                g.MarkDestroyed();
            }
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            return AddComponentInternal(type, true);
        }

        [ThreadStatic] internal static GameObject s_Owner;

        internal Component AddComponentInternal(Type type, bool required = false)
        {
            if (required)
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (GetComponent(rc.m_Type) == null) AddComponentInternal(rc.m_Type, true);
            var prev = s_Owner;
            s_Owner = this;
            Component c;
            try { c = (Component)Serialization.NewInstance(type); }
            finally { s_Owner = prev; }
            c.m_GameObject = this;
            if (m_IsAsset) c.m_IsAsset = true;
            m_Components.Add(c);
            if (Live && activeInHierarchy)
            {
                c.DoAwake();
                if (!c.m_Destroyed && activeInHierarchy && (!(c is Behaviour b) || b.m_Enabled)) c.DoEnable();
            }
            return c;
        }

        internal IEnumerable<Component> Alive() => m_Components.Where(c => !c.m_Destroyed);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => Alive().FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(includeInactive).OfType<T>().ToArray();

        IEnumerable<Component> InChildren(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in Alive().ToArray()) yield return c;
            foreach (var child in m_Transform.m_Children.ToArray())
                if (includeInactive || child.gameObject.m_ActiveSelf)
                    foreach (var c in child.gameObject.InChildren(includeInactive)) yield return c;
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>(false).FirstOrDefault();
        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.Alive().OfType<T>());
            return list.ToArray();
        }

        // ---- finding ----
        static IEnumerable<GameObject> SceneObjects() =>
            s_Live.Values.OfType<GameObject>().Where(g => !g.m_IsAsset && g.activeInHierarchy).ToArray();

        /// <summary>
        /// Compares the whole name only, where Unity also reads a name that contains '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => SceneObjects().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => SceneObjects().Where(g => g.tag == tag).ToArray();
    }
}
