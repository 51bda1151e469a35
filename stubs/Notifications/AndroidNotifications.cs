// Stand-in for Unity Mobile Notifications (Android): keeps registered channels and prints each notification scheduled or cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Notifications.Android
{
    public enum Importance
    {
        None = 0,
        Low = 2,
        Default = 3,
        High = 4,
    }

    public struct AndroidNotificationChannel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Importance Importance { get; set; }
    }

    public struct AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string SmallIcon { get; set; }
        public string LargeIcon { get; set; }
        public DateTime FireTime { get; set; }
    }

    public class AndroidNotificationCenter
    {
        private static readonly HashSet<string> channels = new HashSet<string>();
        private static int scheduled;
        private static int lastId;

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            channels.Add(channel.Id);
            Debug.Log($"[AndroidNotifications] channel registered: {channel.Id} \"{channel.Name}\" ({channel.Importance})");
        }

        /// <summary>
        /// Schedules the notification on a registered channel. As on Android, a notification for a
        /// channel that was never registered is dropped; the id is returned all the same.
        /// </summary>
        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            int id = ++lastId;
            if (!channels.Contains(channelId))
            {
                Debug.Log($"[AndroidNotifications] unknown channel {channelId}: notification \"{notification.Title}\" not scheduled");
                return id;
            }
            scheduled++;
            Debug.Log($"[AndroidNotifications] scheduled #{id} on {channelId}: \"{notification.Title}\" \"{notification.Text}\" at {notification.FireTime:yyyy-MM-dd HH:mm:ss}");
            return id;
        }

        public static void CancelAllNotifications()
        {
            Debug.Log($"[AndroidNotifications] cancelled all ({scheduled} scheduled)");
            scheduled = 0;
        }
    }
}
