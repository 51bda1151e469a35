/*
 * Lists the analytics events that both concrete senders handle in their switches.
 */
namespace Drasarex.MB.Analytics
{
    public enum AnalyticsEventType
    {
        AddWatched,
        LevelPassed
    }
}
