// Stand-in for the Unity engine (UnityEngine): Object (registry, null rule, Instantiate, Destroy) and the field-copy rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        /// <summary>
        /// Only HideAndDontSave is defined, with the value Unity gives it; Unity's other flags,
        /// such as None, HideInHierarchy and DontSave, are absent here.
        /// </summary>
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_NextId;
        // Every live object in creation order (instance ids only grow).
        internal static readonly SortedDictionary<int, Object> s_Live = new SortedDictionary<int, Object>();

        readonly int m_InstanceID;
        internal bool m_Destroyed;
        internal bool m_IsAsset;             // made inside Host.BuildAssets
        string m_Name = "";
        public HideFlags hideFlags { get; set; }

        public Object()
        {
            m_InstanceID = ++s_NextId;
            m_IsAsset = Host.s_Mode == Host.BuildMode.Assets;
            s_Live.Add(m_InstanceID, this);
        }

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public int GetInstanceID() => m_InstanceID;
        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().FullName})";

        internal static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
        public override int GetHashCode() => m_InstanceID;

        // ---- finding ----
        internal static bool InScene(Object o)
        {
            if (o.m_Destroyed || o.m_IsAsset) return false;
            if (o is GameObject g) return !g.m_IsAsset && g.activeInHierarchy;
            if (o is Component c) return c.m_GameObject != null && !c.m_GameObject.m_IsAsset && c.m_GameObject.activeInHierarchy;
            return false;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        /// <summary>
        /// The first match in creation order is returned; Unity does not promise which match it
        /// returns.
        /// </summary>
        public static Object FindObjectOfType(Type t) => s_Live.Values.FirstOrDefault(o => t.IsInstanceOfType(o) && InScene(o));
        public static T[] FindObjectsOfType<T>() where T : Object => s_Live.Values.Where(o => o is T && InScene(o)).Cast<T>().ToArray();

        // ---- destroying ----
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            Host.QueueDestroy(obj);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            if (m_Destroyed) return;
            if (this is ScriptableObject so) { so.CallMessage("OnDisable"); so.CallMessage("OnDestroy"); }
            MarkDestroyed();
        }
        internal void MarkDestroyed() { m_Destroyed = true; s_Live.Remove(m_InstanceID); if (this is MonoBehaviour) Host.s_Behaviours.Remove(m_InstanceID); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- instantiating ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, position, rotation);

        static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Serialization.NewInstance(so.GetType());
                copy.name = so.name + "(Clone)";
                Serialization.CopyFields(so, copy, new Dictionary<Object, Object> { { so, copy } });
                copy.OnCreated();
                return copy;
            }
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null) throw new ArgumentException("Cannot instantiate " + original.GetType());

            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            GameObject root = CloneTree(srcRoot, null, map, made);
            root.name = srcRoot.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component c) Serialization.CopyFields(c, kv.Value, map);

            Transform rt = root.transform;
            if (pos.HasValue)
            {
                if (parent != null) rt.SetParent(parent, true);
                rt.position = pos.Value; rt.rotation = rot.Value;
            }
            else if (parent != null) rt.SetParent(parent, false);
            else { rt.localPosition = srcRoot.transform.position; rt.localRotation = srcRoot.transform.rotation; }

            foreach (var g in made) g.m_Building = false;
            Host.Woken(made);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var go = new GameObject(src.name, building: true);
            made.Add(go);
            go.m_ActiveSelf = src.m_ActiveSelf; go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (parent != null) t.AttachTo(parent);
            foreach (var c in src.m_Components)
                if (!(c is Transform) && !c.m_Destroyed) map[c] = go.AddComponentInternal(c.GetType());
            foreach (Transform child in st.m_Children.ToArray()) CloneTree(child.gameObject, t, map, made);
            return go;
        }
    }

    // The engine's serialization rule (used by Instantiate and JsonUtility).
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type t)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(t, out var f)) return f;
                var list = new List<FieldInfo>();
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (var fi in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!fi.IsInitOnly && !fi.IsLiteral && !fi.IsDefined(typeof(NonSerializedAttribute), false)
                            && (fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) && Supported(fi.FieldType))
                            list.Add(fi);
                return s_Fields[t] = list.ToArray();
            }
        }

        internal static bool Supported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Supported(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Supported(t.GetGenericArguments()[0]);
            bool serializable = t.IsDefined(typeof(SerializableAttribute), false);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || serializable;
            return t.IsClass && serializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract;
        }

        internal static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            // A null field or element stays null in the copy, while Unity's serializer gives a
            // null field of a Serializable class a new default instance when it clones.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type vt = v.GetType();
            if (vt.IsValueType || v is string) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                Type et = vt.GetElementType();
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
                return na;
            }
            if (v is IList l && vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in l) nl.Add(CopyValue(e, et, map, depth + 1));
                return nl;
            }
            if (!Supported(vt)) return v;
            var n = NewInstance(vt);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
