// Stand-in for Unity Analytics (legacy AnalyticsEvent API): prints each event sent and answers Ok.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform,
    }

    public static class AnalyticsEvent
    {
        /// <summary>
        /// The advertisingNetwork and placementId arguments are not printed. Nothing is sent, and
        /// the result is Ok even where Unity would report NotInitialized.
        /// </summary>
        public static AnalyticsResult AdComplete(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            Debug.Log($"[UnityAnalytics] ad_complete rewarded={rewarded}" + Format(eventData));
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult LevelComplete(string levelName, IDictionary<string, object> eventData = null)
        {
            Debug.Log($"[UnityAnalytics] level_complete {levelName}" + Format(eventData));
            return AnalyticsResult.Ok;
        }

        private static string Format(IDictionary<string, object> eventData)
        {
            return eventData == null ? "" : " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}";
        }
    }
}
