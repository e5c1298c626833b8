using UnityEngine;
using System.Collections.Generic;
using TMPro;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class LocalizationManager : MonoBehaviour {
	
	public TMP_FontAsset tmpFont;
	
	// Usable app languages
	public readonly string[] AppLanguages = { "English", 
		"SimplifiedChinese", "TraditionalChinese", 
		"Korean", "Japanese",
		"German"
	};
	
	private string language;
	Dictionary<string, Dictionary<string, object>> dataDict;
	
	// Singleton
	private static	LocalizationManager	instance			= null;
	
	// Instance
	public static LocalizationManager Instance {
		get
		{
			return instance;
		}
	}
	
	void Awake() {
		instance = this;
	}

	void Start () {
		load();
		
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
		
	}
	
	public void init() {
		if(string.IsNullOrEmpty(PlayerDataManager.Instance.playerData.settingLanguage)) {
			string selectedLang = AppLanguages[0];
			
			switch(Application.systemLanguage) {
			case SystemLanguage.ChineseSimplified: 
				selectedLang = AppLanguages[1];
				break;
			case SystemLanguage.ChineseTraditional: 
				selectedLang = AppLanguages[2];
				break;
			case SystemLanguage.Korean: 
				selectedLang = AppLanguages[3];				
				break;
			case SystemLanguage.Japanese: 
				selectedLang = AppLanguages[4];
				break;
			case SystemLanguage.German: 
				selectedLang = AppLanguages[5];
				break;
			default: 
				selectedLang = AppLanguages[0];
				break;
			}
			
			PlayerDataManager.Instance.playerData.settingLanguage = selectedLang;
		}
		
		setLanguage(PlayerDataManager.Instance.playerData.settingLanguage);
	}
	
	/// <summary>
	/// Sets the language.
	/// </summary>
	/// <param name="lang">Lang.</param>
	public void setLanguage(string lang) {
		bool supported = false;
		for(int i = 0; i < AppLanguages.Length; i++) {
			if(lang == AppLanguages[i])
			{
				supported = true;
				break;
			}
		}
		
		if(!supported) {
			// default to english
			lang = AppLanguages[0];
		}
		
		language = lang;
		
		// [*] 2017.2.3 Load localize fonts.
		// ex) language is "English" -> fontName(SDF) = "SDF_English"
		TMP_FontAsset newFont = Resources.Load<TMP_FontAsset>("Fonts/SDF_" + language);
		
		if(newFont != null) {
			tmpFont = newFont;
		}
		else {
			newFont = Resources.Load<TMP_FontAsset>("Fonts/SDF_English");
			tmpFont = newFont;
			
			DrararioHelper.Log ("Cannot find font asset for " + language + ". Reverting to English SDF asset.");
		}
		// [*] 2017.2.3 Load localize fonts.
	}
	
	public string getLanguage() {
		return language;
	}
	
	/// <summary>
	/// Load loacalization resource
	/// </summary>
	public void load() {
		dataDict = CSVReader.Read("localization");
	}
	
	/// <summary>
	/// Get text based on key and current set language. Defaults to English if
	/// text is unavailable in selected language, otherwise return an empty string
	/// if the key is not found.
	/// </summary>
	/// <param name="key">Key.</param>
	public string getText(string key) {
		if(dataDict == null) load();

		if(string.IsNullOrEmpty(language)) {
			setLanguage(PlayerDataManager.Instance.playerData.settingLanguage);
		}
		
		if(dataDict != null && dataDict.ContainsKey(key)) {
			if(dataDict[key].ContainsKey(language)) {
				string val = dataDict[key][language].ToString().Trim();
				val = processSpecialChars(val);
				
				if(string.IsNullOrEmpty(val)) {
					val = dataDict[key][AppLanguages[0]].ToString().Trim();
					val = processSpecialChars(val);
					return val;
				}
				else
					return val;
			}
			else {
				string val = dataDict[key][AppLanguages[0]].ToString().Trim();
				val = processSpecialChars(val);
				return val;
			}
		}
		else {
			return string.Empty;
		}
	}
	
	private string processSpecialChars(string str) {
		// Convert <n> into EOL
		string result = str.Replace("<n>", "\n");
		result = result.Replace("<14>", "<sprite=\"TUTORIAL_ASSET_TILE\" name=\"TUTORIAL_ASSET_TILE_0\">");
		
		return result;
	}
}
