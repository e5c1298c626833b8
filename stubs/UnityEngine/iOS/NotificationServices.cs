// Stand-in for Unity's iOS local notifications (UnityEngine.iOS): keeps the app icon's badge number and prints what is presented.
namespace UnityEngine.iOS
{
    public enum NotificationType
    {
        Badge
    }

    public class LocalNotification
    {
        public int applicationIconBadgeNumber;
    }

    public static class NotificationServices
    {
        private static int badgeNumber = 0;

        static NotificationServices()
        {
            EngineHost.onReset += reset;
        }

        private static void reset()
        {
            badgeNumber = 0;
        }

        public static void RegisterForNotifications(NotificationType notificationTypes)
        {
            EngineHost.Print("notification: registered for " + notificationTypes);
        }

        /// <summary>
        /// Unlike Unity, which presents the notification on the device, this stub only records the
        /// badge number and prints it.
        /// </summary>
        public static void PresentLocalNotificationNow(LocalNotification notification)
        {
            badgeNumber = notification.applicationIconBadgeNumber;
            EngineHost.Print("notification: badge " + badgeNumber);
        }

        public static void CancelAllLocalNotifications()
        {
            EngineHost.Print("notification: cancelled all, badge " + badgeNumber);
        }
    }
}
