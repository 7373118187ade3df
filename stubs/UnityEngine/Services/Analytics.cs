// Stands in for Unity Analytics (UnityEngine.Analytics.AnalyticsEvent): prints each event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        /// <summary>
        /// Only Ok exists here, while Unity's AnalyticsResult also has failure values such as
        /// NotInitialized and AnalyticsDisabled.
        /// </summary>
        Ok
    }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult GameStart() => Send("GameStart");

        public static AnalyticsResult GameOver() => Send("GameOver");

        public static AnalyticsResult LevelStart(string levelName) => Send("LevelStart " + levelName);

        public static AnalyticsResult LevelComplete(string levelName) => Send("LevelComplete " + levelName);

        public static AnalyticsResult LevelFail(string levelName) => Send("LevelFail " + levelName);

        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData)
        {
            return Send(customEventName + " " + string.Join(", ", eventData.Select(x => x.Key + "=" + x.Value)));
        }

        private static AnalyticsResult Send(string line)
        {
            System.Console.WriteLine("[analytics] " + line);
            return AnalyticsResult.Ok;
        }
    }
}
