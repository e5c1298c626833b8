// Stand-in for Prime31's EtceteraAndroidManager (Etcetera plug-in for Android): the permission result event.
using System;

namespace Prime31
{
    /// <summary>
    /// The result event fires synchronously inside EtceteraAndroid.requestPermissions here; on a
    /// device it comes later, after the player answers the dialog.
    /// </summary>
    public static class EtceteraAndroidManager
    {
        public class PermissionsResult
        {
            public int requestCode;
            public string[] permissions;
            public bool[] grantResults;

            public PermissionsResult(int requestCode, string[] permissions, bool[] grantResults)
            {
                this.requestCode = requestCode;
                this.permissions = permissions;
                this.grantResults = grantResults;
            }
        }

        public static event Action<PermissionsResult> onRequestPermissionsResultEvent;

        internal static void raisePermissionsResult(PermissionsResult result)
        {
            if (onRequestPermissionsResultEvent != null)
            {
                onRequestPermissionsResultEvent(result);
            }
        }
    }
}
