// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour (messages, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken, m_EnableCalled;

        public Component() { m_GameObject = GameObject.s_Owner; }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
        /// <summary>
        /// An undefined tag just compares unequal here, where Unity reports that the tag is not
        /// defined.
        /// </summary>
        public bool CompareTag(string t) => m_GameObject.tag == t;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject.GetComponentInParent<T>(includeInactive);

        // Engine-side hooks for built-in components (colliders, cameras, ...).
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        internal virtual void OnEngineDestroy() { }

        internal void DoAwake()
        {
            if (m_Awoken || m_Destroyed) return;
            m_Awoken = true;
            Messages.Call(this, "Awake");
        }
        internal void DoEnable()
        {
            if (m_EnableCalled || m_Destroyed) return;
            m_EnableCalled = true;
            OnEngineEnable();
            Messages.Call(this, "OnEnable");
        }
        internal void DoDisable()
        {
            if (!m_EnableCalled) return;
            m_EnableCalled = false;
            OnEngineDisable();
            Messages.Call(this, "OnDisable");
        }
        internal void DoDestroy()
        {
            if (m_Destroyed) return;
            OnEngineDestroy();
            if (m_Awoken) Messages.Call(this, "OnDestroy");
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            DoDisable();
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
            DoDestroy();
            m_GameObject?.m_Components.Remove(this);
            MarkDestroyed();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject == null || !m_GameObject.Live || !m_GameObject.activeInHierarchy) return;
                if (value) { DoAwake(); DoEnable(); } else DoDisable();
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public MonoBehaviour() { Host.s_Behaviours.Add(GetInstanceID(), this); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            Host.s_Coroutines.Add(co);
            co.Advance();
            return co;
        }
        public void StopAllCoroutines() { foreach (var co in m_Coroutines.ToArray()) co.Stop(); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal int m_LastFrame = -1;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root) { m_Owner = owner; m_Stack.Push(root); }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        // Runs the routine up to its next yield that waits (called once a frame by the host).
        internal void Advance()
        {
            if (m_Done) return;
            m_LastFrame = Time.frameCount;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { m_Stack.Push(nested); continue; }
                // A yielded Coroutine or AsyncOperation also waits just one frame here, while
                // Unity holds the caller until that coroutine ends or the operation is done.
                return; // null or anything else: next frame
            }
        }
    }

    // Finds and calls engine messages (any access level, inherited), cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name), out var m)) return m;
                for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject) && k != typeof(object); k = k.BaseType)
                {
                    foreach (var mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition && (m == null || mi.GetParameters().Length > 0))
                            m = mi;
                    if (m != null) break;
                }
                return s_Cache[(type, name)] = m;
            }
        }

        internal static bool Has(Type type, string name) => Find(type, name) != null;

        internal static void Call(Object target, string name, object arg = null)
        {
            if (!(target is MonoBehaviour) && !(target is ScriptableObject)) return;
            var m = Find(target.GetType(), name);
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }
    }
}
