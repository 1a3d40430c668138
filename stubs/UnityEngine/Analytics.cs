// Stand-in for Unity Analytics (UnityEngine.Analytics): each event is printed with its parameters.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, null);

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : " " + string.Join(" ", eventData.Select(kv => kv.Key + "=" + kv.Value));
            Engine.Print("[analytics] " + customEventName + data);
            // Always returns Ok, whereas Unity Analytics can also return failure results such as
            // AnalyticsDisabled or TooManyItems.
            return AnalyticsResult.Ok;
        }
    }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult LevelStart(int levelIndex, IDictionary<string, object> eventData = null) =>
            Analytics.CustomEvent("level_start", With(eventData, "level_index", levelIndex));

        public static AnalyticsResult LevelComplete(int levelIndex, IDictionary<string, object> eventData = null) =>
            Analytics.CustomEvent("level_complete", With(eventData, "level_index", levelIndex));

        public static AnalyticsResult LevelQuit(string levelName, IDictionary<string, object> eventData = null) =>
            Analytics.CustomEvent("level_quit", With(eventData, "level_name", levelName));

        static IDictionary<string, object> With(IDictionary<string, object> data, string key, object value)
        {
            var all = new Dictionary<string, object> { [key] = value };
            if (data != null) foreach (var kv in data) all[kv.Key] = kv.Value;
            return all;
        }
    }
}
