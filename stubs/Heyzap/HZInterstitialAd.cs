// Stand-in for Heyzap's HZInterstitialAd (Heyzap ads SDK): a fetched ad is ready at once; showing it consumes it, prints it and reports show, then hide after the ad's time, to the display listener.
using UnityEngine;

namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private const string TAG = "default";
        private const float AD_DURATION_SECS = 2f;

        private static AdDisplayListener displayListener;
        private static bool isReady;

        static HZInterstitialAd()
        {
            EngineHost.onReset += () =>
            {
                displayListener = null;
                isReady = false;
            };
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            displayListener = listener;
        }

        public static void Fetch()
        {
            if (isReady)
            {
                return;
            }
            isReady = true;
            EngineHost.Print("ad: interstitial ready");
            report("available");
        }

        public static bool IsAvailable()
        {
            return isReady;
        }

        public static void Show()
        {
            if (!isReady)
            {
                EngineHost.Print("ad: interstitial not ready");
                return;
            }
            isReady = false;
            EngineHost.Print("ad: interstitial showing");
            report("show");
            HZAdPlayback.Play(AD_DURATION_SECS, () =>
            {
                EngineHost.Print("ad: interstitial closed");
                report("hide");
            });
        }

        private static void report(string adState)
        {
            if (displayListener != null)
            {
                displayListener(adState, TAG);
            }
        }
    }
}
