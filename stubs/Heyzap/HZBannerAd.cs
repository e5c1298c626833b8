// Stand-in for Heyzap's HZBannerAd (Heyzap ads SDK): one banner that shows and hides; nothing is drawn, it is printed.
using UnityEngine;

namespace Heyzap
{
    public static class HZBannerAd
    {
        // A 320x50 banner stretched to the screen's width.
        private const float BANNER_ASPECT = 50f / 320f;

        private static bool isShowing;

        static HZBannerAd()
        {
            EngineHost.onReset += () => { isShowing = false; };
        }

        public static void ShowWithOptions(HZBannerShowOptions showOptions)
        {
            string position = showOptions != null ? showOptions.Position : null;
            isShowing = true;
            EngineHost.Print("ad: banner shown at " + position);
        }

        public static void Hide()
        {
            if (isShowing)
            {
                isShowing = false;
                EngineHost.Print("ad: banner hidden");
            }
        }

        /// <summary>
        /// True with the banner's size in screen pixels while one shows; false and the rect untouched otherwise.
        /// </summary>
        public static bool GetCurrentBannerDimensions(ref Rect banner)
        {
            if (!isShowing)
            {
                return false;
            }
            float width = Screen.width;
            banner = new Rect(0f, 0f, width, (float)System.Math.Round(width * BANNER_ASPECT));
            return true;
        }
    }
}
