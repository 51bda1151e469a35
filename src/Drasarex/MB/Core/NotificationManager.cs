/*
 * Runs local notifications on Android through one persistent instance. Each Awake registers the
 * notification channel and clears pending notifications. SendNotification schedules a notification
 * on that channel. Regaining focus cancels everything still scheduled. Losing focus or quitting
 * raises OnPause, and isQuit stops a focus loss after quitting from raising it twice.
 */
using System;

using UnityEngine;
using Unity.Notifications.Android;

namespace Drasarex.MB.Core
{
    public class NotificationManager : MonoBehaviour
    {
        public static NotificationManager Instance { get; private set; }

        AndroidNotificationChannel notificationChannel;
        /// <summary>
        /// Overwritten by each SendNotification call.
        /// </summary>
        AndroidNotification notification;

        public static event Action OnPause = delegate { };

        private bool isQuit = false;

        private void Awake()
        {
            // A newer instance destroys its own object and the one already present stays; either
            // way the channel is registered.
            if (Instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }

            // Create notification channel
            notificationChannel = new AndroidNotificationChannel()
            {
                Id = Constant.MINERBEAT_CHANNEL,
                Name = "Default Channel",
                Description = "Push notification",
                Importance = Importance.Default,
            };
            AndroidNotificationCenter.RegisterNotificationChannel(notificationChannel);

            AndroidNotificationCenter.CancelAllNotifications();
        }

        /// <summary>
        /// Schedules a notification to fire at fireTime on the channel registered in Awake.
        /// </summary>
        public void SendNotification(string title, string text, DateTime fireTime)
        {
            notification = new AndroidNotification()
            {
                Title = title,
                Text = text,
                SmallIcon = "app_icon_small",
                LargeIcon = "app_icon_large",
                FireTime = fireTime,
            };

            AndroidNotificationCenter.SendNotification(notification, Constant.MINERBEAT_CHANNEL);
        }

        /// <summary>
        /// Losing focus raises OnPause, which lets listeners schedule notifications while the app
        /// is in the background.
        /// </summary>
        private void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                AndroidNotificationCenter.CancelAllNotifications();
            }
            else if(!isQuit)
            {
                OnPause();
            }
        }

        private void OnApplicationQuit()
        {
            // Clears all notifications before OnPause so listeners start with nothing scheduled.
            AndroidNotificationCenter.CancelAllNotifications();
            OnPause();
            isQuit = true;
        }
    }
}
