using System.Collections.Generic;

namespace Drasarex.MB.Analytics
{
    //Allow to set up a couple analytics systems, that can send diffrent properies but, perhaps,
    //sent a lot of common events. So, our manager provide a binding between sending event and
    //special analytics sender
    internal interface IAnalyticsSender
    {
        /// <summary>
        /// Through AnalyticsManager this is called once per event for each registered sender, and
        /// eventData is never null.
        /// </summary>
        void CustomEvent(AnalyticsEventType eventType, IDictionary<string, object> eventData);
    }
}
