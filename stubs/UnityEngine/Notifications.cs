// Stand-in for the Unity engine's iOS local notifications: keeps the pending notifications with their text and fire time, and prints each change.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    public class LocalNotification
    {
        public string alertBody;
        public string alertAction;
        public DateTime fireDate;
    }

    public static class NotificationServices
    {
        static readonly List<LocalNotification> pending = new List<LocalNotification>();

        public static LocalNotification[] scheduledLocalNotifications
        {
            get { return pending.ToArray(); }
        }

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            pending.Add(notification);
            Debug.Log("Notification scheduled for " + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss") + ": " + notification.alertBody + " [" + notification.alertAction + "]");
        }

        public static void CancelAllLocalNotifications()
        {
            Debug.Log("Notifications cancelled: " + pending.Count);
            pending.Clear();
        }
    }
}
