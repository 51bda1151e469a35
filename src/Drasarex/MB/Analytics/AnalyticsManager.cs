/*
 * A singleton that survives scene loads and sends each analytics event to every registered sender,
 * in the order they registered. Senders add and remove themselves through AnalyticsBase.
 * SendLevelPassedEvent and SendAdWatchedEvent build the payload and call SendCustomEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Drasarex.MB.Analytics
{
    public class AnalyticsManager : MonoBehaviour
    {
        public static AnalyticsManager Instance { get; private set; }

        private List<IAnalyticsSender> senders = new List<IAnalyticsSender>();

        private void Awake()
        {
            // The first instance claims Instance and survives scene loads. Any later copy destroys
            // its whole GameObject, including other components on it.
            if (Instance==null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        internal void AddAnalyticsSender(IAnalyticsSender sender)
        {
            if (!senders.Contains(sender))
            {
                senders.Add(sender);
            }
        }

        internal void RemoveAnalyticsSender(IAnalyticsSender sender)
        {
            if (senders.Contains(sender))
            {
                senders.Remove(sender);
            }
        }

        internal void SendCustomEvent(AnalyticsEventType eventType, IDictionary<string, object> eventData = null)
        {
            int size = senders.Count;
            // A missing payload becomes an empty dictionary, so senders never receive null.
            if (eventData==null)
            {
                eventData = new Dictionary<string, object>();
            }
            for (int i = 0; i < size; ++i)
            {
                senders[i].CustomEvent(eventType, eventData);
            }
        }

        internal void SendLevelPassedEvent(int levelID)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // UnityAnalyticsSender reads the level id under this same key, so the two keys must
            // match.
            parameters.Add(Constant.LEVEL_PASSED_ID, levelID);
            SendCustomEvent(AnalyticsEventType.LevelPassed, parameters);
        }

        internal void SendAdWatchedEvent()
        {
            SendCustomEvent(AnalyticsEventType.AddWatched);
        }
    }
}
