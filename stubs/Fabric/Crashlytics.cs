// Stand-in for Fabric's Crashlytics (Fabric.Crashlytics): reports are printed.
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void ThrowNonFatal()
        {
            EngineHost.Print("log: crashlytics: non-fatal exception reported");
        }

        /// <summary>
        /// Prints only, while Fabric's Crash ends the app.
        /// </summary>
        public static void Crash()
        {
            EngineHost.Print("error: crashlytics: crash reported");
        }
    }
}
