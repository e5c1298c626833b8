// Stand-in for Prime31's Etcetera plug-in for Android (EtceteraAndroid): the device's permissions and local notifications.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        private static HashSet<string> grantedPermissions = new HashSet<string>();
        private static HashSet<string> refusedPermissions = new HashSet<string>();
        private static bool refuseRequests = false;
        private static int lastNotificationId = 0;

        static EtceteraAndroid()
        {
            EngineHost.onReset += reset;
        }

        private static void reset()
        {
            grantedPermissions.Clear();
            refusedPermissions.Clear();
            refuseRequests = false;
            lastNotificationId = 0;
        }

        // Only tests call this: while set, the player answers every permission request with "deny".
        public static void setPermissionsRefusedForTests(bool refused)
        {
            refuseRequests = refused;
        }

        public static bool checkSelfPermission(string permission)
        {
            return grantedPermissions.Contains(permission);
        }

        // As on the device: true once the player has refused the permission before.
        public static bool shouldShowRequestPermissionRationale(string permission)
        {
            return refusedPermissions.Contains(permission);
        }

        // The player answers at once; the result event is raised before this returns.
        public static void requestPermissions(string[] permissions, int requestCode)
        {
            bool[] grantResults = new bool[permissions.Length];
            for (int i = 0; i < permissions.Length; i++)
            {
                grantResults[i] = !refuseRequests;
                if (grantResults[i])
                {
                    grantedPermissions.Add(permissions[i]);
                    refusedPermissions.Remove(permissions[i]);
                }
                else
                {
                    refusedPermissions.Add(permissions[i]);
                }
            }
            EtceteraAndroidManager.raisePermissionsResult(new EtceteraAndroidManager.PermissionsResult(requestCode, permissions, grantResults));
        }

        public static int scheduleNotification(AndroidNotificationConfiguration config)
        {
            lastNotificationId++;
            EngineHost.Print("notification: scheduled " + lastNotificationId + " in " + config.secondsFromNow + "s \"" + config.title + "\" \"" + config.subtitle + "\" ticker \"" + config.tickerText + "\" icon " + config.smallIcon);
            return lastNotificationId;
        }

        public static void cancelNotification(int notificationId)
        {
            EngineHost.Print("notification: cancelled " + notificationId);
        }
    }
}
