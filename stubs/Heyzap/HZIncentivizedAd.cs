// Stand-in for Heyzap's HZIncentivizedAd (Heyzap ads SDK): a fetched rewarded video is ready at once; showing it consumes it, prints it and reports show, then (after the video's time) completion and hide, to the display listener (HZAdPlayback does the work).
namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private static readonly HZAdPlayback ad = new HZAdPlayback("rewarded video", 3f, "rewarded video watched to the end", "incentivized_result_complete", "hide");

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            ad.SetDisplayListener(listener == null ? null : new System.Action<string, string>(listener));
        }

        public static void Fetch()
        {
            ad.Fetch();
        }

        public static bool IsAvailable()
        {
            return ad.IsAvailable();
        }

        public static void Show()
        {
            ad.Show();
        }
    }
}
