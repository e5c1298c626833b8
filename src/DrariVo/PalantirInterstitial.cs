using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_5_3_OR_NEWER
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
#endif
namespace DrariVo {
	public class PalantirInterstitial : PalantirAdUnit {

		public RectTransform bannerRectTransform;
		public RawImage banner;
		public Image dimmer;

		float easeDuration = 0.75f;
		bool isLerp = false;
		bool isVisible = false;
		Vector3 bannerPosStart;
		Vector3 bannerPosEnd;
		float dimmerAlphaStart;
		float dimmerAlphaEnd;
		float currTime;

		CrossPromoTitle crossPromoTitleData;
		
		private void Start () {
			DontDestroyOnLoad(gameObject);
		}

		private void Update () {
			if (isLerp) {
				currTime = Mathf.Min(currTime, easeDuration);

				var bannerDistX = bannerPosEnd.x - bannerPosStart.x;
				var bannerLerpX = easeInOutBack(currTime, bannerPosStart.x, bannerDistX, easeDuration, 0.7f);
				bannerRectTransform.anchoredPosition = new Vector2(bannerLerpX, 0f);

				var dimmerAlphaDist = dimmerAlphaEnd - dimmerAlphaStart;
				var dimmerLerpAlpha = easeInOutCubic(currTime, dimmerAlphaStart, dimmerAlphaDist, easeDuration);
				var dimmerColor = dimmer.color;
				dimmerColor.a = dimmerLerpAlpha;
				dimmer.color = dimmerColor;

				currTime += Time.unscaledDeltaTime;
				if (currTime >= easeDuration) {
					isLerp = false;
					if (isVisible == false) {
						dimmer.gameObject.SetActive(false);
						Destroy(gameObject);
					}
				}
			}
		}

		public void OnBannerClick() {
			string url = null;
			#if UNITY_ANDROID
				url = crossPromoTitleData.urlAndroid;
			#endif
			if (string.IsNullOrEmpty(url) == false) {
				Application.OpenURL(url);
				var appUid = crossPromoTitleData.getAppBundleId();
				if (string.IsNullOrEmpty(appUid)) {
					appUid = "undefined";
				}
				Analytics.CustomEvent("DrararioX Interstitial Click", new Dictionary<string, object> {
						{ "app_id", appUid }
					});
			}
		}

		public void loadBanner(CrossPromoTitle titleData) {
			this.crossPromoTitleData = titleData;
			if (titleData.bannerTexture2D != null) {
				banner.texture = titleData.bannerTexture2D;
			}
		}

		public override void show() {
			isLerp = true;
			isVisible = true;
			currTime = 0f;
			bannerPosStart = new Vector3(1600f, 0f, 0f);
			bannerPosEnd = new Vector3(0f, 0f, 0f);
			dimmer.gameObject.SetActive(true);
			dimmerAlphaStart = 0f;
			dimmerAlphaEnd = 0.8f;

			var appUid = crossPromoTitleData.getAppBundleId();
			if (string.IsNullOrEmpty(appUid)) {
				appUid = "undefined";
			}
			Analytics.CustomEvent("DrararioX Interstitial Show", new Dictionary<string, object> {
					{ "app_id", appUid }
				});

			base.show();
		}
		public override void hide() {
			isLerp = true;
			isVisible = false;
			currTime = 0f;
			bannerPosStart = new Vector3(0f, 0f, 0f);
			bannerPosEnd = new Vector3(-1600f, 0f, 0f);
			dimmerAlphaStart = 0.8f;
			dimmerAlphaEnd = 0f;
			base.hide();
		}
	}
}
