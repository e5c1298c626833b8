// Stand-in for Heyzap's HZInterstitialAd (Heyzap ads SDK): a fetched ad is ready at once; showing it consumes it, prints it and reports show, then hide after the ad's time, to the display listener (HZAdPlayback does the work).
namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private static readonly HZAdPlayback ad = new HZAdPlayback("interstitial", 2f, "interstitial closed", "hide");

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
