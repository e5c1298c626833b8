using System.Collections.Generic;
using UnityEngine;

namespace DrariVo {
    public class CrossPromoTitle {
        public Dictionary<string, string> titleName;
        public Dictionary<string, string> shortDesc;

        public string uid;

        public string appBundleIOS;
        public string appBundleAndroid;
        public string appIconIOS;
        public string appIconAndroid;
        public string promoVer;
        public string urlIOS;
        public string urlAndroid;
        public string customUrlSchemeIOS;
        public string customUrlSchemeAndroid;
        public float timeBetweenInterstitial;
        public PromoStatus promoStatus;

        public List<string> adPriority;
        public List<string> appWallPriority;

        public Texture2D iconTexture2D;
        public Texture2D bannerTexture2D = null;

        public Dictionary<string, string> bannerPortraitIOS;
        public Dictionary<string, string> bannerPortraitAndroid;
        public Dictionary<string, string> bannerLandscapeIOS;
        public Dictionary<string, string> bannerLandscapeAndroid;


        public CrossPromoTitle() {
            promoStatus = PromoStatus.NONE;

            adPriority = new List<string>();
            appWallPriority = new List<string>();

            bannerPortraitIOS = new Dictionary<string, string>();
            bannerPortraitAndroid = new Dictionary<string, string>();
            bannerLandscapeIOS = new Dictionary<string, string>();
            bannerLandscapeAndroid = new Dictionary<string, string>();
        }

        public void addEntryToBannerInfo(Palantir.Platform platform, Palantir.ScreenOrientation orientation, string key, string value) {
            Dictionary<string, string> currDic = null;
            if (platform == Palantir.Platform.IOS) {
                if (orientation == Palantir.ScreenOrientation.PORTRAIT) {
                    currDic = bannerPortraitIOS;
                } else if (orientation == Palantir.ScreenOrientation.LANDSCAPE) {
                    currDic = bannerLandscapeIOS;
                }
            } else if (platform == Palantir.Platform.ANDROID) {
                if (orientation == Palantir.ScreenOrientation.PORTRAIT) {
                    currDic = bannerPortraitAndroid;
                } else if (orientation == Palantir.ScreenOrientation.LANDSCAPE) {
                    currDic = bannerLandscapeAndroid;
                }
            }

            if (currDic.ContainsKey(key)) {
                currDic[key] = value;
            } else {
                currDic.Add(key, value);
            }
        }

        public string getAppName(string lang = null) {
            if (titleName == null) {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(lang)) {
                lang = Palantir.Instance.getLanguageKey();
            }

            if (titleName.ContainsKey(lang)) {
                return titleName[lang];
            } else if (titleName.ContainsKey("en")) {
                return titleName["en"];
            }
            return string.Empty;
        }

        public string getShortDesc(string lang = null) {
            if (shortDesc == null) {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(lang)) {
                lang = Palantir.Instance.getLanguageKey();
            }

            if (shortDesc.ContainsKey(lang)) {
                return shortDesc[lang];
            } else if (shortDesc.ContainsKey("en")) {
                return shortDesc["en"];
            }
            return string.Empty;
        }

        public string getAppBundleId() {
#if UNITY_IOS
            return appBundleIOS;
#elif UNITY_ANDROID
            return appBundleAndroid;
#else
            return appBundleAndroid;
#endif
        }

        public string getUrl() {
#if UNITY_IOS
            return urlIOS;
#elif UNITY_ANDROID
            return urlAndroid;
#else
            return urlAndroid;
#endif
        }

        public string getCustomUrlScheme() {
#if UNITY_IOS
            return customUrlSchemeIOS;
#elif UNITY_ANDROID
            return customUrlSchemeAndroid;
#else
            return customUrlSchemeAndroid;
#endif
        }

    }
}
