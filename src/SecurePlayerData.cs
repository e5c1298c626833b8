using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Each field maps to an ObscuredPrefs key of the same name; load reads keys that save writes, so a
/// renamed key reads back as its default.
/// </summary>
public class SecurePlayerData{
	
	//---------------------------------------------------
	// Serialized Game State Data
	//---------------------------------------------------
	public ObscuredString previousSavedGrid = null;
	public ObscuredInt hightile = 0;
	public ObscuredInt highscore = 0;
	public ObscuredInt powerupBombCount = 0;
	public ObscuredInt powerupCloneCount = 0;
	public ObscuredInt powerupRefreshCount = 0;
	public ObscuredInt powerupUndoCount = 0;
	public ObscuredInt currentMilestoneId = 0;
	public ObscuredFloat currentMilestoneVal = 0f;
	public ObscuredBool adsDisabled = false;
	public ObscuredBool vipStatus = false;
	public ObscuredInt selectedThemeId = 0;
	public ObscuredInt roundsPlayed = 0;
	public List<ObscuredInt> themes;
	
	/// <summary>
	/// Loading here means every new instance starts from stored prefs, not from the field defaults.
	/// </summary>
	public SecurePlayerData(){
		
		//as we are not a singleton or gameobject we must manually load our own
		// data
		this.load();
	}
	
	public void save(){
		//save to prefs
		
		//basics
		ObscuredPrefs.SetInt("hightile", hightile);
		ObscuredPrefs.SetInt("highscore", highscore);
		
		ObscuredPrefs.SetInt("powerupBombCount", powerupBombCount);
		ObscuredPrefs.SetInt("powerupCloneCount", powerupCloneCount);
		ObscuredPrefs.SetInt("powerupRefreshCount", powerupRefreshCount);
		ObscuredPrefs.SetInt("powerupUndoCount", powerupUndoCount);
		
		ObscuredPrefs.SetInt("currentMilestoneId", currentMilestoneId);
		ObscuredPrefs.SetFloat("currentMilestoneVal", currentMilestoneVal);

		ObscuredPrefs.SetString("previousSavedGrid", previousSavedGrid);
		
		//disable Ads
		ObscuredPrefs.SetBool("adsDisabled", adsDisabled);
		ObscuredPrefs.SetBool("vipStatus", vipStatus);
		
		ObscuredPrefs.SetInt("roundsPlayed", roundsPlayed);
		
		//themes
		ObscuredPrefs.SetInt("selectedThemeId", selectedThemeId);
		// The list is always set by load, so the null check matters only if something later sets
		// it to null.
		if(themes != null){
			for(int i = 0; i < themes.Count; i++){
				// Writes theme_0 up to theme_{Count-1} with no gaps, which is the layout load
				// depends on.
				ObscuredPrefs.SetInt("theme_"+i, themes[i]);
			}
		}
		
	}
	
	public void load(){
		//load from prefs
		
		hightile = ObscuredPrefs.GetInt("hightile");
		highscore = ObscuredPrefs.GetInt("highscore");
		
		powerupBombCount = ObscuredPrefs.GetInt("powerupBombCount");
		powerupCloneCount = ObscuredPrefs.GetInt("powerupCloneCount");
		powerupRefreshCount = ObscuredPrefs.GetInt("powerupRefreshCount");
		powerupUndoCount = ObscuredPrefs.GetInt("powerupUndoCount");
		
		currentMilestoneId = ObscuredPrefs.GetInt("currentMilestoneId");
		currentMilestoneVal = ObscuredPrefs.GetFloat("currentMilestoneVal");
		
		previousSavedGrid = ObscuredPrefs.GetString("previousSavedGrid");
		
		//disable Ads
		adsDisabled = ObscuredPrefs.GetBool("adsDisabled");
		vipStatus = ObscuredPrefs.GetBool("vipStatus");
		
		roundsPlayed = ObscuredPrefs.GetInt("roundsPlayed");
		
		//themes
		selectedThemeId = ObscuredPrefs.GetInt("selectedThemeId");
		themes = new List<ObscuredInt>();
		ObscuredInt ThemeId = 0;
		//as we don't really know how many ids we have we can use -1 as an
		// end test
		int i = 0;
		// Reads theme_0, theme_1 and so on until a key is missing, using -1 as the default; a
		// stored -1 or a gap also ends the list.
		while(true){
			ThemeId = ObscuredPrefs.GetInt("theme_"+i, -1);
			if(ThemeId == -1){
				break;
			}else{
				themes.Add(ThemeId);
				i++;
			}
		}
		
		//make sure we have a validly themed board
		//if we are missing the default theme 0 
		bool hasdefaulttheme = false;
		bool hasselectedtheme = false;
		for(int k = 0; k < themes.Count;k++){
			if(themes[k] == 0){
				hasdefaulttheme = true;
			}
			//Check if SelectedTheme is owned
			if(themes[k] == selectedThemeId){
				hasselectedtheme = true;
			}
		}
		//add it if its missing
		if(!hasdefaulttheme){
			themes.Add(0);
		}
		// A selected theme not in the owned list, checked before 0 was appended, falls back to
		// theme 0, which is always owned by now.
		if(!hasselectedtheme){
			selectedThemeId = 0;
		}
		
		DrararioHelper.Log(" Obscured Prefs loaded");
		
	}
}
