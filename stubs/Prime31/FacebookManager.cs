// Stand-in for Prime31's FacebookManager (Prime31 Facebook plug-in): the log-in events the game listens to.
using System;
using UnityEngine;

namespace Prime31
{
    public static class FacebookManager
    {
        public static event Action sessionOpenedEvent;
        public static event Action<P31Error> loginFailedEvent;

        static FacebookManager()
        {
            // A new run of the program starts with no listeners.
            EngineHost.onReset += delegate
            {
                sessionOpenedEvent = null;
                loginFailedEvent = null;
            };
        }

        internal static void raiseSessionOpened()
        {
            if (sessionOpenedEvent != null)
            {
                sessionOpenedEvent();
            }
        }

        internal static void raiseLoginFailed(P31Error error)
        {
            if (loginFailedEvent != null)
            {
                loginFailedEvent(error);
            }
        }
    }
}
