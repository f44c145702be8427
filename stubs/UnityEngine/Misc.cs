// Stand-in for the Unity engine (UnityEngine, .Playables, .Assertions): JsonUtility on System.Text.Json, PlayableDirector, Assert.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    // Public and [SerializeField] fields, by the engine's serialization rule; engine objects as {"instanceID":n}.
    public static class JsonUtility
    {
        /// <summary>
        /// Only the compact form exists here; Unity also has an overload that takes a prettyPrint
        /// flag.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return WriteFields(obj, 0).ToJsonString();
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


        static JsonObject WriteFields(object v, int depth)
        {
            var obj = new JsonObject();
            if (depth > 10) return obj;
            foreach (var f in Serialization.Fields(v.GetType())) obj[f.Name] = Write(f.GetValue(v), f.FieldType, depth + 1);
            return obj;
        }

        static void Overwrite(JsonObject json, object target)
        {
            if (json == null) return;
            foreach (var f in Serialization.Fields(target.GetType()))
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
    // No asset is ever set, so nothing plays: Stop (all the scripts call) has nothing to stop.
    public class PlayableDirector : Behaviour
    {
        public void Stop() { }
    }
}

namespace UnityEngine.Assertions
{
    // The scripts name this namespace only in `using` lines: a namespace with no type does not reach another assembly.
    public static class Assert { }
}
