/*
 * Forwards the two analytics event types to the Adjust SDK, each as an AdjustEvent built from the
 * token the constructor maps to that type. The event data dictionary is never read, so Adjust gets
 * no parameters. Every call ends with a debug log line, even for a type the switch does not
 * handle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Drasarex.MB.Analytics
{
    public class AdjustAnalyticsSender : AnalyticsBase
    {
        /// <summary>
        /// Holds one token per event type. CustomEvent indexes this directly, so a type handled in
        /// the switch must have an entry here or the lookup throws KeyNotFoundException.
        /// </summary>
        private Dictionary<AnalyticsEventType, string> adjustTokens;

        public AdjustAnalyticsSender()
        {
            adjustTokens = new Dictionary<AnalyticsEventType, string>()
            {
                { AnalyticsEventType.AddWatched, "ADJUST_AD_WATCHED_TOKEN" },
                { AnalyticsEventType.LevelPassed, "ADJUST_LEVEL_PASSED_TOKEN" }
            };
        }

        public override void CustomEvent(AnalyticsEventType eventType, IDictionary<string, object> eventData)
        {
            switch (eventType)
            {
                case AnalyticsEventType.AddWatched:
                    com.adjust.sdk.AdjustEvent adWatchedEvent = new com.adjust.sdk.AdjustEvent(adjustTokens[AnalyticsEventType.AddWatched]);
                    com.adjust.sdk.Adjust.trackEvent(adWatchedEvent);
                    break;
                case AnalyticsEventType.LevelPassed:
                    com.adjust.sdk.AdjustEvent levelPassedEvent = new com.adjust.sdk.AdjustEvent(adjustTokens[AnalyticsEventType.LevelPassed]);
                    com.adjust.sdk.Adjust.trackEvent(levelPassedEvent);
                    break;
            }
            Debug.LogFormat("ADJUST ANALYTICS. SENT EVENT WITH TYPE: {0}", eventType);
        }
    }
}
