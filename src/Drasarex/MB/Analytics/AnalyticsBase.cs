/*
 * Base component for analytics senders. Enabling it registers it with AnalyticsManager one frame
 * later, and disabling it unregisters it at once. Subclasses override CustomEvent; the base
 * version does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Drasarex.MB.Analytics
{
    public class AnalyticsBase : MonoBehaviour, IAnalyticsSender
    {
        private void OnEnable()
        {
            StartCoroutine(StartDelayedEnable());
        }

        private void OnDisable()
        {
            AnalyticsManager.Instance.RemoveAnalyticsSender(this);
        }

        private IEnumerator StartDelayedEnable()
        {
            // Waiting one frame means AnalyticsManager's Awake in the loaded scene has already set
            // Instance.
            yield return null;
            AnalyticsManager.Instance.AddAnalyticsSender(this);
        }

        /// <summary>
        /// should be overridden in inherited class
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="eventData"></param>
        public virtual void CustomEvent(AnalyticsEventType eventType, IDictionary<string, object> eventData)
        {
            
        }
    }
}  
