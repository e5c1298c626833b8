using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_5_3_OR_NEWER
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
#endif
namespace DrariVo {
	public class PalantirAppWall : PalantirAdUnit {

		public RectTransform bannerRectTransform;
		public Image dimmer;
		public Text headerText;
		public VerticalLayoutGroup contentVerticalLayoutGroup;
		public ContentSizeFitter contentContentSizeFitter;

		public Sprite badgeNew;
		public Sprite badgeHot;

		float easeDuration = 0.75f;
		bool isLerp = false;
		bool isVisible = false;
		Vector3 bannerPosStart;
		Vector3 bannerPosEnd;
		float dimmerAlphaStart;
		float dimmerAlphaEnd;
		float currTime;

		Dictionary<string, CrossPromoTitle> crossPromoTitleData;
		
		private void Start () {
			DontDestroyOnLoad(gameObject);
		}

		private void Update () {
			if (isLerp) {
				currTime = Mathf.Min(currTime, easeDuration);

				var bannerDistY = bannerPosEnd.y - bannerPosStart.y;
				var bannerLerpY = easeInOutBack(currTime, bannerPosStart.y, bannerDistY, easeDuration, 0.7f);
				bannerRectTransform.anchoredPosition = new Vector2(0f, bannerLerpY);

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

		public void loadData(Dictionary<string, CrossPromoTitle> titleData) {
			this.crossPromoTitleData = titleData;
			if (Palantir.Instance.appWallData.headerText != null) {
				var langKey = Palantir.Instance.getLanguageKey();
				if (Palantir.Instance.appWallData.headerText.ContainsKey(langKey)) {
					this.headerText.text = Palantir.Instance.appWallData.headerText[langKey];
				}
			}
			StartCoroutine(this.loadDataCoroutine());
		}

		private IEnumerator loadDataCoroutine() {
			contentVerticalLayoutGroup.enabled = true;
			contentContentSizeFitter.enabled = true;
			var displayedList = new Dictionary<string, bool>();

			var orderedList = Palantir.Instance.getAppWallOrderedList();
			if (orderedList != null) {
				for (var i=0; i<orderedList.Count; i++) {
					var currAppUid = orderedList[i];
					if (string.IsNullOrEmpty(currAppUid) == false && crossPromoTitleData.ContainsKey(currAppUid)) {
						if (currAppUid == Palantir.Instance.AppUid) {
							continue;
						}
						if (displayedList.ContainsKey(currAppUid)) {
							continue;
						}
						this.createEntry(crossPromoTitleData[currAppUid]);
						PalantirUtil.safeAddValueToDict(displayedList, currAppUid, true);
					}
				}
			}

			foreach(var node in crossPromoTitleData) {
				if (node.Key == Palantir.Instance.AppUid) {
					continue;
				}
				if (displayedList.ContainsKey(node.Key)) {
					continue;
				}
				this.createEntry(node.Value);
				PalantirUtil.safeAddValueToDict(displayedList, node.Key, true);
			}

			yield return null;
			contentContentSizeFitter.enabled = false;
			contentVerticalLayoutGroup.enabled = false;
		}

		private void createEntry(CrossPromoTitle node) {
			var entry = GameObject.Instantiate(Resources.Load("PalantirAppWallNode")) as GameObject;
			entry.transform.SetParent(contentVerticalLayoutGroup.gameObject.transform);
			entry.transform.localScale = Vector3.one;
			entry.name = "node_" + node.uid;

			var entryScript = entry.GetComponent<PalantirAppWallNode>();
			entryScript.appTitle.text = node.getAppName();
			entryScript.appDesc.text = node.getShortDesc();

			switch (node.promoStatus) {
				case PromoStatus.NEW: {
					entryScript.badgeIcon.sprite = badgeNew;
					break;
				}
				case PromoStatus.HOT: {
					entryScript.badgeIcon.sprite = badgeHot;
					break;
				}
				default: {
					entryScript.badgeIcon.sprite = null;
					entryScript.badgeContainer.gameObject.SetActive(false);
					break;
				}
			}

			entryScript.url = node.getUrl();
			if (node.iconTexture2D == null) {
				var cachedTexture = PalantirUtil.getImageFromCache(
					node.getAppBundleId() + ".appicon." + node.promoVer
				);
				if (cachedTexture != null) {
					node.iconTexture2D = cachedTexture;
					entryScript.appIcon.texture = cachedTexture;
				} else {
#if UNITY_IOS
					var imageUrl = node.appIconIOS;
#else
					var imageUrl = node.appIconAndroid;
#endif
					StartCoroutine(loadIconToAppWallCoroutine(imageUrl, node, entryScript.appIcon));
				}
			} else {
				entryScript.appIcon.texture = node.iconTexture2D;
			}
		}

		public static IEnumerator loadIconToAppWallCoroutine(string imageUrl, CrossPromoTitle title, RawImage iconRawImage) {
			Palantir.Instance.log("Loading image from: " + imageUrl);
			imageUrl = WWW.UnEscapeURL(imageUrl);
			imageUrl = imageUrl.Trim();

			using (var www = new WWW(imageUrl)) {
				while(www.isDone == false) {
					yield return null;
				}
				if (string.IsNullOrEmpty(www.error)) {
					try {
						title.iconTexture2D = www.texture;
						if (title.iconTexture2D != null) {
							PalantirUtil.saveImageToCache(
								title.getAppBundleId() + ".appicon." + title.promoVer, www.texture
							);
							if (iconRawImage != null) {
								iconRawImage.texture = title.iconTexture2D;
							}
							Palantir.Instance.log("Loaded success. Image from: " + imageUrl);
						}
					} catch (System.Exception e) {
						Palantir.Instance.log("Exception: " + e.Message + ". " + e.ToString());
					}
				}
			}
		}

		public override void show() {
			isLerp = true;
			isVisible = true;
			currTime = 0f;
			bannerPosStart = new Vector3(0f, -2200f, 0f);
			bannerPosEnd = new Vector3(0f, 0f, 0f);
			dimmer.gameObject.SetActive(true);
			dimmerAlphaStart = 0f;
			dimmerAlphaEnd = 0.8f;
			base.show();
		}
		public override void hide() {
			isLerp = true;
			isVisible = false;
			currTime = 0f;
			bannerPosStart = new Vector3(0f, 0f, 0f);
			bannerPosEnd = new Vector3(0f, -2200f, 0f);
			dimmerAlphaStart = 0.8f;
			dimmerAlphaEnd = 0f;
			base.hide();
		}
	}
}
