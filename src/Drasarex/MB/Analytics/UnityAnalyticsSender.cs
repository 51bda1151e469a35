/*
 * Maps the analytics event types onto Unity Analytics standard events and logs each send.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Drasarex.MB.Analytics
{
    public class UnityAnalyticsSender : AnalyticsBase
    {
        public override void CustomEvent(AnalyticsEventType eventType, IDictionary<string, object> eventData)
        {
            switch (eventType)
            {
                case AnalyticsEventType.AddWatched:
                    AnalyticsEvent.AdComplete(true);
                    break;
                case AnalyticsEventType.LevelPassed:
                    // Needs LEVEL_PASSED_ID in eventData, as SendLevelPassedEvent provides. The
                    // id's ToString becomes the level name, and the whole dictionary goes along as
                    // extra parameters.
                    AnalyticsEvent.LevelComplete(eventData[Constant.LEVEL_PASSED_ID].ToString(), eventData);
                    break;
            }
            Debug.LogFormat("UNITY ANALYTICS. SENT EVENT WITH TYPE: {0}", eventType);
        }
    }
}
