// Stand-in for Prime31's FacebookCombo (Prime31 Facebook plug-in): log-in, log-out and the session, held in memory.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class FacebookCombo
    {
        private static bool sessionOpen;
        private static string accessToken = string.Empty;
        private static List<object> permissions = new List<object>();

        static FacebookCombo()
        {
            EngineHost.onReset += delegate
            {
                sessionOpen = false;
                accessToken = string.Empty;
                permissions = new List<object>();
            };
        }

        public static void loginWithReadPermissions(string[] perms)
        {
            login(perms);
        }

        /// <summary>
        /// Read and publish log-ins do the same thing in this stub, while Facebook grants publish
        /// permissions separately.
        /// </summary>
        public static void loginWithPublishPermissions(string[] perms)
        {
            login(perms);
        }

        /// <summary>
        /// Without a session, opens one for the account of the profile file with the permissions
        /// asked and raises sessionOpenedEvent. With a session, adds the permissions to it (the
        /// session is not opened again, so no event).
        /// </summary>
        private static void login(string[] perms)
        {
            if (sessionOpen)
            {
                addPermissions(perms);
                EngineHost.Print("facebook: permissions granted " + string.Join(", ", perms));
                return;
            }

            string error;
            // There is no Facebook dialog or network call here: the profile is loaded directly, so
            // a failed load raises loginFailedEvent at once.
            Dictionary<string, object> profile = Facebook.loadProfile(out error);
            if (profile == null || !profile.ContainsKey("id"))
            {
                EngineHost.Print("facebook: login failed: " + (error ?? "profile has no id"));
                FacebookManager.raiseLoginFailed(new P31Error(error ?? "profile has no id"));
                return;
            }

            sessionOpen = true;
            // This is a made-up token built from the profile id, not one issued by Facebook.
            accessToken = "fbtoken_" + profile["id"];
            permissions = new List<object>();
            addPermissions(perms);
            EngineHost.Print("facebook: login " + profile["id"] + " with " + string.Join(", ", perms));
            FacebookManager.raiseSessionOpened();
        }

        private static void addPermissions(string[] perms)
        {
            for (int i = 0; i < perms.Length; i++)
            {
                if (!permissions.Contains(perms[i]))
                {
                    permissions.Add(perms[i]);
                }
            }
        }

        public static void logout()
        {
            sessionOpen = false;
            accessToken = string.Empty;
            permissions = new List<object>();
            EngineHost.Print("facebook: logout");
        }

        public static bool isSessionValid()
        {
            return sessionOpen;
        }

        public static string getAccessToken()
        {
            return accessToken;
        }

        public static List<object> getSessionPermissions()
        {
            return new List<object>(permissions);
        }
    }
}
