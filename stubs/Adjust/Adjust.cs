// Stand-in for the Adjust SDK: the Adjust settings component, config and events; prints what is started and tracked.
using System;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production,
    }

    public enum AdjustLogLevel
    {
        Verbose = 1,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        Suppress,
    }

    /// <summary>The settings component; AdjustManualStarter reads its fields and starts the SDK.</summary>
    public class Adjust : UnityEngine.MonoBehaviour
    {
        public string appToken;
        public AdjustEnvironment environment;
        public AdjustLogLevel logLevel;
        public bool sendInBackground;
        public bool eventBuffering;
        public bool launchDeferredDeeplink;

        private static AdjustConfig startedConfig;

        /// <summary>
        /// A null config throws here when its fields are read, unlike the Adjust SDK, which logs
        /// that the config is missing and returns.
        /// </summary>
        public static void start(AdjustConfig adjustConfig)
        {
            startedConfig = adjustConfig;
            UnityEngine.Debug.Log($"[Adjust] start app token {adjustConfig.AppToken} ({adjustConfig.Environment}, log level {adjustConfig.LogLevel}, " +
                $"send in background {adjustConfig.SendInBackground}, event buffering {adjustConfig.EventBuffering}, deferred deeplink {adjustConfig.LaunchDeferredDeeplink})");
        }

        /// <summary>Prints the event; nothing is sent, so no success or failure callback follows.</summary>
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            UnityEngine.Debug.Log(startedConfig == null
                ? $"[Adjust] track event {adjustEvent.EventToken} ignored: Adjust not started"
                : $"[Adjust] track event {adjustEvent.EventToken}");
        }
    }

    public class AdjustConfig
    {
        internal readonly string AppToken;
        internal readonly AdjustEnvironment Environment;
        internal AdjustLogLevel LogLevel;
        internal bool SendInBackground;
        internal bool EventBuffering;
        internal bool LaunchDeferredDeeplink;

        /// <summary>
        /// allowSuppressLogLevel is ignored in this stub; in the Adjust SDK it decides whether the
        /// Suppress log level may be used.
        /// </summary>
        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
            AppToken = appToken;
            Environment = environment;
        }

        public void setLogLevel(AdjustLogLevel logLevel) => LogLevel = logLevel;
        public void setSendInBackground(bool sendInBackground) => SendInBackground = sendInBackground;
        public void setEventBufferingEnabled(bool eventBufferingEnabled) => EventBuffering = eventBufferingEnabled;
        public void setLaunchDeferredDeeplink(bool launchDeferredDeeplink) => LaunchDeferredDeeplink = launchDeferredDeeplink;

        // Callbacks are accepted; the stand-in talks to no server, so none is ever called.
        public void setEventSuccessDelegate(Action<AdjustEventSuccess> eventSuccessDelegate, string sceneName = "Adjust") { }
        public void setEventFailureDelegate(Action<AdjustEventFailure> eventFailureDelegate, string sceneName = "Adjust") { }
        public void setSessionSuccessDelegate(Action<AdjustSessionSuccess> sessionSuccessDelegate, string sceneName = "Adjust") { }
        public void setSessionFailureDelegate(Action<AdjustSessionFailure> sessionFailureDelegate, string sceneName = "Adjust") { }
    }

    public class AdjustEvent
    {
        internal readonly string EventToken;

        public AdjustEvent(string eventToken)
        {
            EventToken = eventToken;
        }
    }

    public class AdjustEventSuccess
    {
        public string EventToken { get; set; }
    }

    public class AdjustEventFailure
    {
        public string EventToken { get; set; }
        public string Message { get; set; }
    }

    public class AdjustSessionSuccess
    {
    }

    public class AdjustSessionFailure
    {
        public string Message { get; set; }
    }
}
