// Stand-in for the Unity engine (UnityEngine): the host API (not Unity's) that builds assets and scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    public static class Host
    {
        internal enum BuildMode { None, Assets, Scene }
        internal static BuildMode s_Mode;
        internal static readonly List<GameObject> s_ScenePending = new List<GameObject>();
        internal static readonly SortedDictionary<int, MonoBehaviour> s_Behaviours = new SortedDictionary<int, MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        // Animators, advanced once a frame after the coroutines.
        internal static readonly HashSet<Animator> s_Animators = new HashSet<Animator>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<Assembly> s_Reload = new List<Assembly>();
        static readonly List<ScriptableObject> s_AssetsBuilt = new List<ScriptableObject>();
        internal static string s_ActiveScene = "";
        static (string name, AsyncOperation op)? s_PendingLoad;

        public const float FrameStep = 0.02f;
        public static event Action FixedUpdated;
        public static event Action Updated;
        public static event Action FrameEnded;
        public static event Action Resetting;

        public static void BuildAssets(Action build)
        {
            var prev = s_Mode;
            s_Mode = BuildMode.Assets;
            try { build(); }
            finally { s_Mode = prev; }
            var made = s_AssetsBuilt.ToArray();
            s_AssetsBuilt.Clear();
            foreach (var so in made) if (so) so.Wake();
        }
        internal static void AssetMade(ScriptableObject so) => s_AssetsBuilt.Add(so);

        public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

        public static void LoadScene(string name)
        {
            if (!s_Scenes.TryGetValue(name, out var build)) throw new ArgumentException($"Scene '{name}' is not registered with the host.");
            if (s_Mode != BuildMode.None) throw new InvalidOperationException("LoadScene inside a build");
            foreach (var g in Object.s_Live.Values.OfType<GameObject>().ToArray())
                if (g && !g.m_IsAsset && g.transform.m_Parent == null && !g.m_DontDestroyOnLoad) g.DestroyNow();
            s_DestroyQueue.RemoveAll(o => !o);
            s_ActiveScene = name;
            s_Mode = BuildMode.Scene;
            var pending = new List<GameObject>();
            try { build(); }
            finally
            {
                s_Mode = BuildMode.None;
                pending.AddRange(s_ScenePending);
                s_ScenePending.Clear();
            }
            foreach (var g in pending) g.m_Building = false;
            foreach (var g in pending) if (g && g.activeInHierarchy) WakeOwn(g);
        }

        // Objects just cloned: wake now, or wait for the scene build that is running.
        internal static void Woken(List<GameObject> made)
        {
            if (s_Mode == BuildMode.Scene) return;
            foreach (var g in made) g.m_Building = false;
            if (s_Mode == BuildMode.Assets) return;
            foreach (var g in made) if (g && g.activeInHierarchy) WakeOwn(g);
        }

        static void WakeOwn(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                if (c.m_Destroyed || !g.activeInHierarchy) continue;
                c.DoAwake();
                if (!c.m_Destroyed && g.activeInHierarchy && (!(c is Behaviour b) || b.m_Enabled)) c.DoEnable();
            }
        }

        internal static void LoadSceneLater(string name, AsyncOperation op)
        {
            if (!s_Scenes.ContainsKey(name)) throw new ArgumentException($"Scene '{name}' is not registered with the host.");
            s_PendingLoad = (name, op);
        }

        // Destroyed at the end of the frame.
        internal static void QueueDestroy(Object obj) => s_DestroyQueue.Add(obj);

        /// <summary>
        /// Behaviours get each message in instance-id order, which is creation order, while Unity
        /// orders scripts by its script execution order settings and otherwise gives no fixed order
        /// among them.
        /// </summary>
        static MonoBehaviour[] Running() =>
            s_Behaviours.Values.Where(b => !b.m_Destroyed && b.m_EnableCalled && b.m_GameObject.Live).ToArray();

        static void Start(MonoBehaviour b)
        {
            if (b.m_Started) return;
            b.m_Started = true;
            Messages.Call(b, "Start");
        }

        static void Send(MonoBehaviour[] list, string message)
        {
            foreach (var b in list)
            {
                if (b.m_Destroyed || !b.m_EnableCalled) continue;
                if (!b.m_Started) { Start(b); if (b.m_Destroyed || !b.m_EnableCalled) continue; }
                Messages.Call(b, message);
            }
        }

        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
            {
                try { d(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        public static void Step()
        {
            if (s_PendingLoad is var (name, op) && op != null)
            {
                s_PendingLoad = null;
                LoadScene(name);
                op.Finish();
            }
            Time.s_FrameCount++;
            // Every frame advances by the fixed FrameStep scaled by timeScale, whereas Unity's
            // deltaTime is the real time the last frame took.
            Time.s_DeltaTime = FrameStep * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Time.s_UnscaledTime += FrameStep;

            foreach (var b in Running()) if (!b.m_Started && !b.m_Destroyed && b.m_EnableCalled) Start(b);

            // At most one FixedUpdate pass and physics step run per frame here, and only while
            // timeScale is above zero; Unity runs as many fixed steps as the accumulated time
            // calls for, which can be none or several in one frame.
            if (Time.timeScale > 0)
            {
                Time.s_InFixed = true;
                try
                {
                    Send(Running().Where(b => Messages.Has(b.GetType(), "FixedUpdate")).ToArray(), "FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
                finally { Time.s_InFixed = false; }
                Raise(FixedUpdated);
            }

            Send(Running().Where(b => Messages.Has(b.GetType(), "Update")).ToArray(), "Update");
            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done && co.m_LastFrame != Time.frameCount) co.Advance();
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (var a in s_Animators.ToArray()) if (a) a.Tick();
            Send(Running().Where(b => Messages.Has(b.GetType(), "LateUpdate")).ToArray(), "LateUpdate");
            Raise(Updated);
            DestroyDue();
            Raise(FrameEnded);
        }

        static void DestroyDue()
        {
            var due = s_DestroyQueue.ToArray();
            s_DestroyQueue.Clear();
            foreach (var o in due) if (o) o.DestroyNow();
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / FrameStep - 1e-4));

        public static void Reset()
        {
            s_Mode = BuildMode.None;
            s_ScenePending.Clear();
            s_AssetsBuilt.Clear();
            foreach (var g in Object.s_Live.Values.OfType<GameObject>().Where(g => g.transform.m_Parent == null).ToArray())
                try { g.DestroyNow(); } catch (Exception e) { Debug.LogException(e); }
            foreach (var o in Object.s_Live.Values.ToArray())
                try { o.DestroyNow(); } catch (Exception e) { Debug.LogException(e); }
            Object.s_Live.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Animators.Clear();
            s_DestroyQueue.Clear();
            s_Scenes.Clear();
            s_PendingLoad = null;
            s_ActiveScene = "";
            Time.ResetClock();
            Physics2D.ResetState();
            Camera.s_Cameras.Clear();
            Raise(Resetting);
            foreach (var a in s_Reload) ReloadStatics(a);
        }

        public static void ReloadDomainOf(Assembly a) { if (!s_Reload.Contains(a)) s_Reload.Add(a); }

        static void ReloadStatics(Assembly a)
        {
            Type[] types;
            try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (var t in types)
            {
                if (t.ContainsGenericParameters) continue;
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        try { f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null); } catch { }
            }
            foreach (var t in types)
            {
                if (t.ContainsGenericParameters) continue;
                var ti = t.TypeInitializer;
                if (ti == null) continue;
                // TypeInitializer.Invoke is a no-op once the type is initialised on .NET, so call the .cctor itself.
                try
                {
                    var dm = new DynamicMethod("rerun_cctor", null, Type.EmptyTypes, t.Module, true);
                    var il = dm.GetILGenerator();
                    il.Emit(OpCodes.Call, ti);
                    il.Emit(OpCodes.Ret);
                    ((Action)dm.CreateDelegate(typeof(Action)))();
                }
                catch (Exception e) { Debug.LogWarning($"Static reset of {t.FullName}: {e.GetBaseException().Message}"); }
            }
        }

        static readonly string[] s_Layers = new string[32];
        public static int DefineLayer(string name)
        {
            int i = Array.IndexOf(s_Layers, name);
            if (i >= 0) return i;
            for (i = 8; i < 32; i++) if (s_Layers[i] == null) { s_Layers[i] = name; return i; }
            throw new InvalidOperationException("No free user layer for " + name);
        }
        internal static int LayerIndex(string name) => Array.IndexOf(s_Layers, name);
    }
}
