/*
 * Static helpers for the cross-promo code: Android plugin calls that check whether a package is
 * installed and return storage paths, a mapping from the player's language setting to short
 * language codes, a PNG image cache on disk, and dictionary insert-or-replace helpers. All three
 * cache methods build the same folder path, so a name saved by one is found by the others.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DrariVo {
	public class PalantirUtil {

		public static bool canOpenURL(string customURL) {
			return false;
		}
		public static bool isAppInstalled(string appBundleId) {
			var pluginClass = new AndroidJavaClass("com.drarivo.palantir.Palantir");
			return pluginClass.CallStatic<bool>("isAppPackageFound", appBundleId);
		}
		public static string getExternalStoragePath() {
			var pluginClass = new AndroidJavaClass("com.drarivo.palantir.Palantir");
			return pluginClass.CallStatic<string>("getExternalStoragePath");
		}
		public static string getInternalStoragePath() {
			var pluginClass = new AndroidJavaClass("com.drarivo.palantir.Palantir");
			return pluginClass.CallStatic<string>("getInternalStoragePath");
		}

		/// <summary>
		/// Empty or unknown settingLanguage values and "English" give "en"; for example "Japanese"
		/// gives "ja".
		/// </summary>
		public static string getPalantirLanguageFromDrararioSetting() {
			if (string.IsNullOrEmpty(PlayerDataManager.Instance.playerData.settingLanguage)) {
				return "en";
			}
			var val = PlayerDataManager.Instance.playerData.settingLanguage;
			switch(val) {
				case "SimplifiedChinese": return "zh-cn";
				case "TraditionalChinese": return "zh-tw";
				case "Korean": return "ko";
				case "Japanese": return "ja";
				case "German": return "de";
				case "Spanish": return "es";
				case "Russian": return "ru";
				case "French": return "fr";
				case "English":
				default: return "en";
			}
		}

		/// <summary>
		/// Writes the PNG under imgName, overwriting any earlier file, in persistentDataPath or the
		/// plugin's internal storage path when that is empty.
		/// </summary>
		public static void saveImageToCache(string imgName, Texture2D texture) {
			byte[] bytes = texture.EncodeToPNG();
			string path = Application.persistentDataPath;
			if (string.IsNullOrEmpty(path) == true) {
				path = getInternalStoragePath();
			}
			path = Path.Combine(path, imgName);
			File.WriteAllBytes(path, bytes);
			Palantir.Instance.log("Image saved to: " + path);
		}

		public static Texture2D getImageFromCache(string imgName) {
			string fileName = Application.persistentDataPath;
			if (string.IsNullOrEmpty(fileName) == true) {
				fileName = getInternalStoragePath();
			}
			fileName = Path.Combine(fileName, imgName);
			if (File.Exists(fileName) == true) {
				byte[] fileData = File.ReadAllBytes(fileName);
				// The 2x2 size is only a starting size, because LoadImage resizes the texture to
				// the decoded image.
				Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				tex.LoadImage(fileData);
				return tex;
			}
			// Null means nothing is cached, so the app wall downloads the icon instead.
			return null;
		}

		public static void removeImageFromCache(string imgName) {
			string fileName = Application.persistentDataPath;
			if (string.IsNullOrEmpty(fileName) == true) {
				fileName = getInternalStoragePath();
			}
			fileName = Path.Combine(fileName, imgName);
			if (File.Exists(fileName) == true) {
				try {
					// Delete errors are logged rather than thrown.
					File.Delete(fileName);
				} catch (System.Exception e) {
					Palantir.Instance.log(e.Message);
				}
			}
		}

		/// <summary>
		/// Trims the value and replaces any existing entry; returns false only when dict is null.
		/// </summary>
		public static bool safeAddStringToDict(Dictionary<string, string> dict, string key, string value) {
			if (dict == null) {
				return false;
			}
			if (dict.ContainsKey(key)) {
				dict[key] = value.Trim();
			} else {
				dict.Add(key, value.Trim());
			}
			return true;
		}
		/// <summary>
		/// Same upsert without trimming; the app wall uses it to record which uids it has shown.
		/// </summary>
		public static bool safeAddValueToDict<T>(Dictionary<string, T> dict, string key, T value) {
			if (dict == null) {
				return false;
			}
			if (dict.ContainsKey(key)) {
				dict[key] = value;
			} else {
				dict.Add(key, value);
			}
			return true;
		}
	}
}
