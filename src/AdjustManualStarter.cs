/*
 * Starts the Adjust SDK from code when this object wakes, copying the settings of a serialized
 * Adjust component into a new AdjustConfig. It registers the four session and event callbacks,
 * which only write success or failure messages to the Unity console, then passes the finished
 * config to Adjust.start.
 */
using UnityEngine;
using com.adjust.sdk;

public class AdjustManualStarter : MonoBehaviour
{
    [SerializeField]
    private Adjust adjust;

    private void Awake()
    {
        // The third argument is true only when the chosen log level is Suppress.
        AdjustConfig config = new AdjustConfig(adjust.appToken, adjust.environment,
            adjust.logLevel == AdjustLogLevel.Suppress);
        config.setEventSuccessDelegate(EventSuccessCallback, "Adjust");
        config.setEventFailureDelegate(EventFailureCallback, "Adjust");
        config.setSessionFailureDelegate(SessionFailureCallback, "Adjust");
        config.setSessionSuccessDelegate(SessionSuccessCallback, "Adjust");
        config.setLogLevel(adjust.logLevel);
        config.setSendInBackground(adjust.sendInBackground);
        config.setEventBufferingEnabled(adjust.eventBuffering);
        config.setLaunchDeferredDeeplink(adjust.launchDeferredDeeplink);
        // Runs last because every setter above must reach the config before start reads it.
        Adjust.start(config);
    }

    public void SessionSuccessCallback(AdjustSessionSuccess eventData)
    {
        Debug.Log("<color=green>ADJUST SUCCESS</color>. Session successfully created!");
    }

    public void SessionFailureCallback(AdjustSessionFailure eventData)
    {
        Debug.Log("<color=red>ADJUST ERROR</color>. " + "Failed to create Adjust! " + eventData.Message);
    }

    public void EventSuccessCallback(AdjustEventSuccess eventData)
    {
        Debug.Log("Event " + eventData.EventToken + " <color=green>successfully</color> tracked.");
    }

    public void EventFailureCallback(AdjustEventFailure eventData)
    {
        Debug.Log("Event " + eventData.EventToken + " <color=red>failed</color> to track. " + eventData.Message);
    }
}
