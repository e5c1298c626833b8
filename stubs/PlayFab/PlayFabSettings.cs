// Stand-in for PlayFab's PlayFabSettings (PlayFab SDK): the title the client calls speak for.
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;

        static PlayFabSettings()
        {
            EngineHost.onReset += delegate { TitleId = null; };
        }
    }
}
