// Stand-in for Heyzap's HeyzapAds (Heyzap ads SDK): the mediation test suite, printed.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void ShowMediationTestSuite()
        {
            EngineHost.Print("ad: mediation test suite");
        }
    }
}
