// Stand-in for the Unity engine (UnityEngine, .Playables, .Assertions): JsonUtility on System.Text.Json, PlayableDirector, Assert.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    // Public and [SerializeField] fields, by the engine's serialization rule; engine objects as {"instanceID":n}.
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return WriteFields(obj, 0).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            Overwrite(JsonNode.Parse(json) as JsonObject, objectToOverwrite);
        }

        static JsonNode Write(object v, Type t, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t)) return new JsonObject { ["instanceID"] = v is Object o && o ? o.GetInstanceID() : 0 };
            if (t == typeof(string)) return JsonValue.Create((string)v ?? "");
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            if (t == typeof(bool)) return JsonValue.Create((bool)v);
            if (t == typeof(char)) return JsonValue.Create((int)(char)v);
            if (t == typeof(float)) return JsonValue.Create((float)v);
            if (t == typeof(double)) return JsonValue.Create((double)v);
            if (t.IsPrimitive || t == typeof(decimal)) return JsonValue.Create(Convert.ToDecimal(v, CultureInfo.InvariantCulture));
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var arr = new JsonArray();
                if (v != null && depth < 10) foreach (var e in (IEnumerable)v) arr.Add(Write(e, et, depth + 1));
                return arr;
            }
            return WriteFields(v ?? Serialization.NewInstance(t), depth);
        }

        // The engine's own bookkeeping fields (enabled flag, ...) stay out of the JSON.
        static IEnumerable<System.Reflection.FieldInfo> JsonFields(Type t)
        {
            foreach (var f in Serialization.Fields(t))
                if (!(typeof(Object).IsAssignableFrom(f.DeclaringType) && f.DeclaringType.Assembly == typeof(Object).Assembly)) yield return f;
        }

        static JsonObject WriteFields(object v, int depth)
        {
            var obj = new JsonObject();
            if (depth > 10) return obj;
            foreach (var f in JsonFields(v.GetType())) obj[f.Name] = Write(f.GetValue(v), f.FieldType, depth + 1);
            return obj;
        }

        static void Overwrite(JsonObject json, object target)
        {
            if (json == null) return;
            foreach (var f in JsonFields(target.GetType()))
                if (json.TryGetPropertyValue(f.Name, out var node) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(target, Read(node, f.FieldType, f.GetValue(target)));
        }

        static object Read(JsonNode n, Type t, object existing)
        {
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? "" : null;
            if (t == typeof(string)) return n is JsonValue sv && sv.TryGetValue(out string s) ? s : n.ToJsonString();
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, n.GetValue<long>());
            if (t == typeof(char)) return (char)n.GetValue<int>();
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(n.GetValue<double>(), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                var src = n as JsonArray ?? new JsonArray();
                var a = Array.CreateInstance(et, src.Count);
                for (int i = 0; i < src.Count; i++) a.SetValue(Read(src[i], et, null), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(t);
                if (n is JsonArray src) foreach (var e in src) l.Add(Read(e, et, null));
                return l;
            }
            object o = existing ?? Serialization.NewInstance(t);
            Overwrite(n as JsonObject, o);
            return o;
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorWrapMode { Hold, Loop, None }
    public enum DirectorUpdateMode { GameTime, UnscaledGameTime }

    public class PlayableAsset : ScriptableObject
    {
        public double length = 1;
        public virtual double duration => length;
    }

    // Plays its asset over game time: time runs from 0 to duration, then it holds, loops or stops.
    public class PlayableDirector : Behaviour, Host.ITicker
    {
        [SerializeField] PlayableAsset m_Asset;
        public bool playOnAwake = true;
        public DirectorWrapMode extrapolationMode = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
        PlayState m_State = PlayState.Paused;
        bool m_Started;
        public double time { get; set; }
        public double initialTime { get; set; }
        public double duration => m_Asset != null ? m_Asset.duration : 0;

        public void Play() { if (!isActiveAndEnabled) return; m_State = PlayState.Playing; Host.s_Tickers.Add(this); }
        public void Stop()
        {
            m_State = PlayState.Paused; time = initialTime; Host.s_Tickers.Remove(this);
        }

        internal override void OnEngineEnable()
        {
            if (playOnAwake && !m_Started && m_Asset != null) { m_Started = true; time = initialTime; Play(); }
            else if (m_State == PlayState.Playing) Host.s_Tickers.Add(this);
        }
        internal override void OnEngineDisable() { if (m_State == PlayState.Playing) Stop(); Host.s_Tickers.Remove(this); }

        void Host.ITicker.Tick()
        {
            if (m_State != PlayState.Playing) return;
            time += timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (time < duration) return;
            if (extrapolationMode == DirectorWrapMode.Loop && duration > 0) time %= duration;
            else if (extrapolationMode == DirectorWrapMode.Hold) time = duration;
            else Stop();
        }
    }
}

namespace UnityEngine.Assertions
{
    // The scripts name this namespace only in `using` lines: a namespace with no type does not reach another assembly.
    public static class Assert { }
}
