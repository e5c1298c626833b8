#if UNITY_IOS
using NotificationServices = UnityEngine.iOS.NotificationServices;
using NotificationType = UnityEngine.iOS.NotificationType;
#endif
using UnityEngine;

public class DrararioLocalNotifications
{
    public static void setBadgeCount(int badgeCount)
    {
        #if UNITY_IOS
        NotificationServices.RegisterForNotifications(NotificationType.Badge);
        NotificationServices.PresentLocalNotificationNow(new UnityEngine.iOS.LocalNotification(){applicationIconBadgeNumber = 0});
        NotificationServices.CancelAllLocalNotifications();
        NotificationServices.PresentLocalNotificationNow(new UnityEngine.iOS.LocalNotification(){applicationIconBadgeNumber = badgeCount});
        #endif
    }
}
