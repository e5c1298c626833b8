using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace DrariVo {
	/// <summary>
	/// Cross-promotion manager: reads the titles of the studio's other apps from a config URL, loads
	/// their banners in the current language, and shows the interstitial and the app wall.
	/// The config URL is the environment variable PALANTIR_CONFIG_URL, else the config.json that ships
	/// in the Palantir folder next to the stand-ins. Image addresses in the config may be relative to it.
	/// </summary>
	public class Palantir : MonoBehaviour {

		public enum Platform {
			IOS,
			ANDROID
		}

		public enum ScreenOrientation {
			PORTRAIT,
			LANDSCAPE
		}

		public class AppWallData {
			public Dictionary<string, string> headerText;
			public List<string> order = new List<string>();
		}

		const string CONFIG_URL_ENV = "PALANTIR_CONFIG_URL";
		public const string PREFAB_INTERSTITIAL = "PalantirInterstitial";
		public const string PREFAB_APP_WALL = "PalantirAppWall";

		static Palantir instance = null;
		public static Palantir Instance {
			get {
				if (instance == null) {
					var go = new GameObject("Palantir");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<Palantir>();
				}
				return instance;
			}
		}

		public string AppUid { get; private set; }
		public AppWallData appWallData = new AppWallData();

		Dictionary<string, CrossPromoTitle> titles = new Dictionary<string, CrossPromoTitle>();
		string languageKey = "en";
		bool isLoadStarted = false;
		bool isConfigLoaded = false;
		bool hasShownInterstitial = false;
		float lastInterstitialTime;

		private void OnDestroy() {
			if (instance == this) {
				instance = null;
			}
		}

		/// <summary>
		/// Starts the config load once; the banners load after it.
		/// </summary>
		public void init() {
			if (isLoadStarted) {
				return;
			}
			isLoadStarted = true;
			StartCoroutine(loadConfigCoroutine(getConfigUrl()));
		}

		public bool isInitialized() {
			return isConfigLoaded;
		}

		public void setLanguage(string langKey) {
			if (string.IsNullOrEmpty(langKey) || langKey == languageKey) {
				return;
			}
			languageKey = langKey;
			if (isConfigLoaded) {
				// Banners carry text, so they follow the language.
				foreach (var title in titles.Values) {
					title.bannerTexture2D = null;
				}
				loadBanners();
			}
		}

		public string getLanguageKey() {
			return languageKey;
		}

		public List<string> getAppWallOrderedList() {
			return appWallData.order;
		}

		/// <summary>
		/// True when some other title, not installed on this device, has its banner loaded.
		/// </summary>
		public bool isAdReady() {
			return getAdTitle() != null;
		}

		/// <summary>
		/// True until the first interstitial, then once this app's time between interstitials has passed.
		/// </summary>
		public bool isEligibleToShowInterstitial() {
			if (isConfigLoaded == false) {
				return false;
			}
			if (hasShownInterstitial == false) {
				return true;
			}
			float timeBetween = 0f;
			if (string.IsNullOrEmpty(AppUid) == false && titles.ContainsKey(AppUid)) {
				timeBetween = titles[AppUid].timeBetweenInterstitial;
			}
			return Time.unscaledTime - lastInterstitialTime >= timeBetween;
		}

		public void showInterstitial() {
			var title = getAdTitle();
			if (title == null) {
				log("No interstitial ready.");
				return;
			}
			var go = Instantiate(Resources.Load(PREFAB_INTERSTITIAL)) as GameObject;
			var interstitial = go.GetComponent<PalantirInterstitial>();
			interstitial.loadBanner(title);
			interstitial.show();
			hasShownInterstitial = true;
			lastInterstitialTime = Time.unscaledTime;
			log("Interstitial of " + title.uid);
		}

		public void showAppWall() {
			var go = Instantiate(Resources.Load(PREFAB_APP_WALL)) as GameObject;
			var appWall = go.GetComponent<PalantirAppWall>();
			appWall.loadData(titles);
			appWall.show();
		}

		public void log(string message) {
			Debug.Log("Palantir: " + message);
		}

		// Own title's ad priority first, then every title in config order.
		CrossPromoTitle getAdTitle() {
			if (isConfigLoaded == false) {
				return null;
			}
			var order = new List<string>();
			if (string.IsNullOrEmpty(AppUid) == false && titles.ContainsKey(AppUid)) {
				order.AddRange(titles[AppUid].adPriority);
			}
			order.AddRange(titles.Keys);
			foreach (var uid in order) {
				if (uid == AppUid || titles.ContainsKey(uid) == false) {
					continue;
				}
				var title = titles[uid];
				if (title.bannerTexture2D != null && PalantirUtil.isAppInstalled(title.getAppBundleId()) == false) {
					return title;
				}
			}
			return null;
		}

		static string getConfigUrl() {
			var url = System.Environment.GetEnvironmentVariable(CONFIG_URL_ENV);
			if (string.IsNullOrEmpty(url) == false) {
				return url;
			}
			return new System.Uri(Path.Combine(Application.streamingAssetsPath, "Palantir", "config.json")).AbsoluteUri;
		}

		IEnumerator loadConfigCoroutine(string configUrl) {
			log("Loading config from: " + configUrl);
			string configText = null;
			using (var www = new WWW(configUrl)) {
				while (www.isDone == false) {
					yield return null;
				}
				if (string.IsNullOrEmpty(www.error) == false) {
					log("Config not loaded: " + www.error);
					yield break;
				}
				configText = www.text;
			}

			string parseError = null;
			try {
				parseConfig(configText, configUrl);
			} catch (System.Exception e) {
				parseError = e.Message;
			}
			if (parseError != null) {
				log("Config not read: " + parseError);
				yield break;
			}

			isConfigLoaded = true;
			log("Config loaded: " + titles.Count + " titles.");
			loadBanners();
		}

		void parseConfig(string json, string configUrl) {
			titles.Clear();
			using (var doc = JsonDocument.Parse(json)) {
				var root = doc.RootElement;
				AppUid = getString(root, "appUid");

				JsonElement wall;
				if (root.TryGetProperty("appWall", out wall)) {
					appWallData.headerText = getStringDict(wall, "headerText");
					appWallData.order = getStringList(wall, "order");
				}

				foreach (var node in root.GetProperty("titles").EnumerateArray()) {
					var title = new CrossPromoTitle();
					title.uid = getString(node, "uid");
					title.titleName = getStringDict(node, "name");
					title.shortDesc = getStringDict(node, "shortDesc");
					title.appBundleIOS = getString(node, "appBundleIOS");
					title.appBundleAndroid = getString(node, "appBundleAndroid");
					title.appIconIOS = resolveUrl(configUrl, getString(node, "appIconIOS"));
					title.appIconAndroid = resolveUrl(configUrl, getString(node, "appIconAndroid"));
					title.promoVer = getString(node, "promoVer");
					title.urlIOS = getString(node, "urlIOS");
					title.urlAndroid = getString(node, "urlAndroid");
					title.customUrlSchemeIOS = getString(node, "customUrlSchemeIOS");
					title.customUrlSchemeAndroid = getString(node, "customUrlSchemeAndroid");

					JsonElement value;
					if (node.TryGetProperty("timeBetweenInterstitial", out value)) {
						title.timeBetweenInterstitial = (float)value.GetDouble();
					}
					PromoStatus status;
					if (System.Enum.TryParse(getString(node, "promoStatus"), true, out status)) {
						title.promoStatus = status;
					}
					title.adPriority = getStringList(node, "adPriority");

					JsonElement banners;
					if (node.TryGetProperty("banners", out banners)) {
						addBanners(title, banners, "ios", Platform.IOS, configUrl);
						addBanners(title, banners, "android", Platform.ANDROID, configUrl);
					}

					PalantirUtil.safeAddValueToDict(titles, title.uid, title);
				}
			}
		}

		// banners: { platform: { orientation: { language: url } } }
		void addBanners(CrossPromoTitle title, JsonElement banners, string platformName, Platform platform, string configUrl) {
			JsonElement byOrientation;
			if (banners.TryGetProperty(platformName, out byOrientation) == false) {
				return;
			}
			foreach (var orientationNode in byOrientation.EnumerateObject()) {
				var orientation = orientationNode.Name == "landscape" ? ScreenOrientation.LANDSCAPE : ScreenOrientation.PORTRAIT;
				foreach (var langNode in orientationNode.Value.EnumerateObject()) {
					title.addEntryToBannerInfo(platform, orientation, langNode.Name, resolveUrl(configUrl, langNode.Value.GetString()));
				}
			}
		}

		void loadBanners() {
			foreach (var title in titles.Values) {
				if (title.uid == AppUid) {
					continue;
				}
				var url = getBannerUrl(title);
				if (string.IsNullOrEmpty(url) == false) {
					StartCoroutine(loadBannerCoroutine(title, url, languageKey));
				}
			}
		}

		// The portrait banner in the current language, else in English.
		string getBannerUrl(CrossPromoTitle title) {
#if UNITY_IOS
			var banners = title.bannerPortraitIOS;
#else
			var banners = title.bannerPortraitAndroid;
#endif
			if (banners.ContainsKey(languageKey)) {
				return banners[languageKey];
			} else if (banners.ContainsKey("en")) {
				return banners["en"];
			}
			return null;
		}

		IEnumerator loadBannerCoroutine(CrossPromoTitle title, string url, string langKey) {
			log("Loading banner from: " + url);
			using (var www = new WWW(url)) {
				while (www.isDone == false) {
					yield return null;
				}
				if (string.IsNullOrEmpty(www.error) == false) {
					log("Banner not loaded: " + www.error);
				} else if (langKey == languageKey) {
					title.bannerTexture2D = www.texture;
				}
			}
		}

		static string resolveUrl(string configUrl, string url) {
			if (string.IsNullOrEmpty(url)) {
				return url;
			}
			System.Uri baseUri;
			if (System.Uri.TryCreate(configUrl, System.UriKind.Absolute, out baseUri) == false) {
				baseUri = new System.Uri(Path.GetFullPath(configUrl));
			}
			return new System.Uri(baseUri, url).AbsoluteUri;
		}

		static string getString(JsonElement node, string key) {
			JsonElement value;
			if (node.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.String) {
				return value.GetString();
			}
			return null;
		}

		static Dictionary<string, string> getStringDict(JsonElement node, string key) {
			var dict = new Dictionary<string, string>();
			JsonElement value;
			if (node.TryGetProperty(key, out value)) {
				foreach (var entry in value.EnumerateObject()) {
					PalantirUtil.safeAddStringToDict(dict, entry.Name, entry.Value.GetString());
				}
			}
			return dict;
		}

		static List<string> getStringList(JsonElement node, string key) {
			var list = new List<string>();
			JsonElement value;
			if (node.TryGetProperty(key, out value)) {
				foreach (var entry in value.EnumerateArray()) {
					list.Add(entry.GetString());
				}
			}
			return list;
		}
	}
}
