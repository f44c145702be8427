// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Screen, PlayerPrefs, ScriptableObject, yields, Resources, attributes.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_UnscaledTime;
        internal static float s_DeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixed;
        static float s_TimeScale = 1;
        internal static void ResetClock() { s_Time = s_UnscaledTime = s_DeltaTime = 0; s_FrameCount = 0; s_TimeScale = 1; }

        public static float time => (float)s_Time;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledTime => (float)s_UnscaledTime;
        /// <summary>
        /// Frozen for the whole frame as a copy of unscaled time, where Unity's
        /// realtimeSinceStartup reads the real clock and keeps moving within a frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_UnscaledTime;
        public static float fixedDeltaTime => Host.FrameStep;
        public static int frameCount => s_FrameCount;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = value; }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, string text)
        {
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.Out.WriteLine(prefix + text);
        }
        static string S(object o) => o == null ? "Null" : Convert.ToString(o, CultureInfo.InvariantCulture);
        public static void Log(object message) => Write(LogType.Log, S(message));
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, S(message));
        public static void LogError(object message) => Write(LogType.Error, S(message));
        public static void LogException(Exception e) => Write(LogType.Exception, e.ToString());
    }

    public enum SystemLanguage
    {
        /// <summary>
        /// Four members numbered from zero, so their int values differ from Unity's SystemLanguage,
        /// which lists many languages and does not start with Chinese.
        /// </summary>
        Chinese, English, ChineseSimplified, ChineseTraditional
    }

    public static class Application
    {
        static string s_DataPath;
        // Read from the machine, as Unity does: a Chinese UI culture is Chinese, any other English.
        public static SystemLanguage systemLanguage { get; set; } =
            System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
        /// <summary>
        /// Settable and rooted in the system temp folder here, where Unity's persistentDataPath is
        /// read-only and points to a folder for each application.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    // One folder for every run, so a save is there for the next start.
                    s_DataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin-data");
                    System.IO.Directory.CreateDirectory(s_DataPath);
                }
                return s_DataPath;
            }
            set => s_DataPath = value;
        }
    }

    public static class Screen
    {
        public static int height { get; set; } = 1080;
    }

    public static class PlayerPrefs
    {
        // Nothing is ever stored: every key reads as its default.
        public static int GetInt(string key, int defaultValue) => defaultValue;
    }

    public class ScriptableObject : Object
    {
        bool m_Woken;
        public ScriptableObject()
        {
            if (m_IsAsset) Host.AssetMade(this);
        }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Serialization.NewInstance(type);
            so.OnCreated();
            return so;
        }
        internal void OnCreated() { if (!m_IsAsset) Wake(); }
        internal void Wake()
        {
            if (m_Woken) return;
            m_Woken = true;
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }
        internal void CallMessage(string name) { if (m_Woken) Messages.Call(this, name); }
    }

    // ---- coroutine yields ----
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_Done;
        public bool isDone => m_Done;
        internal void Finish()
        {
            m_Done = true;
        }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.s_Live.Values.OfType<T>().Where(o => !o.m_Destroyed).ToArray();
        /// <summary>
        /// Frees nothing and returns an operation that is already done, where Unity unloads
        /// unreferenced assets and finishes the operation on a later frame.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
}
