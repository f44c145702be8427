// Stand-in for Unity Analytics (UnityEngine.Analytics.AnalyticsEvent, UnityEngine.RemoteSettings) and the
// GameAnalytics SDK (GameAnalyticsSDK): no service; each event is logged with Debug.Log and kept in a public
// list the host can read. RemoteSettings values are set by the host, which also raises Updated (ForceUpdate).
// Host.Resetting clears the lists, the values and RemoteSettings' listeners.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Analytics
{
    public class AnalyticsEventRecord
    {
        public string name;
        public string levelName;
        public Dictionary<string, object> data;   // a copy taken when sent
        public override string ToString() => levelName == null ? name : name + " " + levelName;
    }

    public static class AnalyticsEvent
    {
        public static readonly List<AnalyticsEventRecord> sent = new List<AnalyticsEventRecord>();

        static AnalyticsEvent() { Host.Resetting += () => sent.Clear(); }

        static void Send(string name, string levelName, IDictionary<string, object> eventData)
        {
            var e = new AnalyticsEventRecord { name = name, levelName = levelName,
                data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData) };
            sent.Add(e);
            Debug.Log("[Analytics] " + e);
        }

        public static void GameStart() => Send("game_start", null, null);
        public static void GameOver(string levelName, IDictionary<string, object> eventData) => Send("game_over", levelName, eventData);
        public static void LevelStart(string levelName, IDictionary<string, object> eventData) => Send("level_start", levelName, eventData);
        public static void LevelComplete(string levelName, IDictionary<string, object> eventData) => Send("level_complete", levelName, eventData);
        public static void LevelFail(string levelName, IDictionary<string, object> eventData) => Send("level_fail", levelName, eventData);
    }
}

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;

        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static RemoteSettings() { Host.Resetting += () => { values.Clear(); Updated = null; }; }

        public static bool GetBool(string key, bool defaultValue) => values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        // Host side: set values, then ForceUpdate() delivers them (raises Updated) as a fetch would.
        public static void SetBool(string key, bool value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void ForceUpdate() => Updated?.Invoke();
    }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static readonly List<string> sent = new List<string>();

        static GameAnalytics() { Host.Resetting += () => { sent.Clear(); }; }

        public static void Initialize()
        {
            Debug.Log("[GameAnalytics] initialized");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            string e = progressionStatus + ":" + progression01;
            sent.Add(e);
            Debug.Log("[GameAnalytics] progression " + e);
        }
    }
}
