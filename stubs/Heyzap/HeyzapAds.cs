// Stand-in for Heyzap's HeyzapAds (Heyzap ads SDK): the SDK's start and the mediation test suite, printed.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId)
        {
            EngineHost.Print("ad: started");
        }

        public static void ShowMediationTestSuite()
        {
            EngineHost.Print("ad: mediation test suite");
        }
    }
}
