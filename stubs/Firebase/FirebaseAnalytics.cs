// Stand-in for Firebase Analytics (Firebase.Analytics): each event is printed with its parameters.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;

        public Parameter(string parameterName, long parameterValue) { name = parameterName; value = parameterValue; }

        public Parameter(string parameterName, double parameterValue) { name = parameterName; value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static string EventLevelStart => "level_start";
        public static string EventLevelEnd => "level_end";
        public static string EventLevelUp => "level_up";
        public static string EventTutorialBegin => "tutorial_begin";
        public static string EventTutorialComplete => "tutorial_complete";
        public static string ParameterLevel => "level";
        public static string ParameterCurrency => "currency";
        public static string ParameterQuantity => "quantity";
        public static string ParameterValue => "value";

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);

        /// <summary>
        /// Unlike the real SDK, which queues each event for upload, this stub only prints and never
        /// sends anything.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Engine.Print("[firebase] " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + p.value)));
    }
}
