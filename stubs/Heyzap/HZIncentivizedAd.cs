// Stand-in for Heyzap's HZIncentivizedAd (Heyzap ads SDK): a fetched rewarded video is ready at once; showing it consumes it, prints it and reports show, then (after the video's time) completion and hide, to the display listener.
using UnityEngine;

namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private const string TAG = "default";
        private const float AD_DURATION_SECS = 3f;

        private static AdDisplayListener displayListener;
        private static bool isReady;

        static HZIncentivizedAd()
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
            EngineHost.Print("ad: rewarded video ready");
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
                EngineHost.Print("ad: rewarded video not ready");
                return;
            }
            isReady = false;
            EngineHost.Print("ad: rewarded video showing");
            report("show");
            HZAdPlayback.Play(AD_DURATION_SECS, () =>
            {
                EngineHost.Print("ad: rewarded video watched to the end");
                report("incentivized_result_complete");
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
