// Stand-in for the Area730 Android notifications plugin: no device here, a scheduled notification is logged and kept in Scheduled.
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications
{
    public class Notification
    {
        public int id;
        public string title, body;
        public bool repeating;
        public long delay, interval;

        internal Notification Copy() { return (Notification)MemberwiseClone(); }
    }

    public class NotificationBuilder
    {
        readonly Notification m_Notification = new Notification();

        public NotificationBuilder(int id, string title, string body) { m_Notification.id = id; m_Notification.title = title; m_Notification.body = body; }

        /// <summary>
        /// The setters that only return this keep nothing, so ticker, defaults, alert-once,
        /// auto-cancel, colour and icons never reach the built notification; the plugin's builder
        /// passes them to the Android notification.
        /// </summary>
        public NotificationBuilder setTicker(string ticker) { return this; }
        public NotificationBuilder setDefaults(int flags) { return this; }
        public NotificationBuilder setAlertOnlyOnce(bool flag) { return this; }
        public NotificationBuilder setDelay(long delayMs) { m_Notification.delay = delayMs; return this; }
        public NotificationBuilder setRepeating(bool isRepeating) { m_Notification.repeating = isRepeating; return this; }
        public NotificationBuilder setAutoCancel(bool flag) { return this; }
        public NotificationBuilder setColor(string color) { return this; }
        public NotificationBuilder setInterval(long intervalMs) { m_Notification.interval = intervalMs; return this; }
        public NotificationBuilder setSmallIcon(string icon) { return this; }
        public NotificationBuilder setLargeIcon(string icon) { return this; }

        public Notification build() { return m_Notification.Copy(); }
    }

    public static class AndroidNotifications
    {
        public static readonly List<Notification> Scheduled = new List<Notification>();

        public static void scheduleNotification(Notification n)
        {
            Scheduled.Add(n);
            Debug.Log("[Notifications] #" + n.id + " \"" + n.title + "\": " + n.body + " in " + n.delay / 1000 + " s" + (n.repeating ? " every " + n.interval / 1000 + " s" : ""));
        }
    }
}
