// Stands in for the Android local-notification plugin: keeps the list of scheduled notifications, as the phone's scheduler would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.NotificationAndroid
{
    public class LocalNotification
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string Sound { get; set; }

        public DateTime Time { get; set; }

        /// <summary>Given by the service when the notification is scheduled.</summary>
        public int NotificationId { get; set; }
    }

    public static class NotificationAndroidService
    {
        private static int _lastId;

        public static readonly List<LocalNotification> Scheduled = new List<LocalNotification>();

        public static void Init()
        {
        }

        public static void Create(LocalNotification notification)
        {
            notification.NotificationId = ++_lastId;
            Scheduled.Add(notification);
            Debug.Log("Notification " + notification.NotificationId + " at " + notification.Time + ": " + notification.Message);
        }

        public static void CancelScheduledNotification(int id)
        {
            Scheduled.RemoveAll(n => n.NotificationId == id);
        }

        public static void CancelAllScheduledNotifications()
        {
            Scheduled.Clear();
        }
    }
}
