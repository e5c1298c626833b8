/*
 * Exposes debug actions for UI buttons: switching scenes, resetting tutorial progress, granting or
 * removing all themes together with the ad-free and VIP flags in the player's secure data, opening
 * the ad mediation test suite, consuming a test purchase, and triggering crash reports.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Fabric.Crashlytics;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonDebug : MonoBehaviour
{
	public enum VAR
	{
		NONE,
		CONTROL_SCHEME
	}

	public VAR debugVar = VAR.NONE;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void OnClick()
	{

	}

	public void OnGoToScene(string str)
	{
		MainLoader.Instance.swapSceneWithTransition(str);
	}

	public void OnTutorialClick()
	{
		// The reset count is saved first, then a new game is created and started in that order,
		// and the options panel is hidden last.
		PlayerDataManager.Instance.securePlayerData.roundsPlayed = 0;
		PlayerDataManager.Instance.savePlayerData();

		PuzzleGameManager.Instance.newGame(true, true);
        PuzzleGameManager.Instance.startGame();
        PuzzleGameManager.Instance.optionsPanel.hidePanel();
	}

	public void OnTutorialFlagReset()
	{
		PlayerDataManager.Instance.securePlayerData.roundsPlayed = 0;
		PlayerDataManager.Instance.playerData.isTutorialComplete = false;
		PlayerDataManager.Instance.savePlayerData();
	}

	public void OnAdMediationShow()
	{
		Heyzap.HeyzapAds.ShowMediationTestSuite();
	}

	public void OnAllThemesUnlocked()
	{
		// Adds theme ids 0 through 7 one at a time, then sets both flags and saves once at the
		// end.
		PlayerDataManager.Instance.addThemeToPlayerLibrary(0);
		PlayerDataManager.Instance.addThemeToPlayerLibrary(1);
		PlayerDataManager.Instance.addThemeToPlayerLibrary(2);
		PlayerDataManager.Instance.addThemeToPlayerLibrary(3);
		PlayerDataManager.Instance.addThemeToPlayerLibrary(4);
		PlayerDataManager.Instance.addThemeToPlayerLibrary(5);
		PlayerDataManager.Instance.addThemeToPlayerLibrary(6);
		PlayerDataManager.Instance.addThemeToPlayerLibrary(7);
		PlayerDataManager.Instance.securePlayerData.adsDisabled = true;
		PlayerDataManager.Instance.securePlayerData.vipStatus = true;
		PlayerDataManager.Instance.savePlayerData();
	}

	public void OnAllThemesRemove()
	{
		// Stored per-theme keys are deleted by index before the list is cleared, since the loop
		// count comes from the list.
		for(int i=0;i<PlayerDataManager.Instance.securePlayerData.themes.Count;++i)
		{
			ObscuredPrefs.DeleteKey("theme_"+i);
		}
		PlayerDataManager.Instance.securePlayerData.themes.Clear();
		PlayerDataManager.Instance.securePlayerData.themes = new List<ObscuredInt>();
		// Theme 0 is put back and selected so one theme remains, and SwapTheme then applies that
		// selection.
		PlayerDataManager.Instance.securePlayerData.themes.Add(0);
		PlayerDataManager.Instance.securePlayerData.selectedThemeId = 0;
		PlayerDataManager.Instance.securePlayerData.adsDisabled = false;
		PlayerDataManager.Instance.securePlayerData.vipStatus = false;
		PlayerDataManager.Instance.savePlayerData();

		GameTheme.SwapTheme();
	}

	public void OnAndroidConsumePurchase()
	{
		Debug.Log("Consume purchase");
		Prime31.GoogleIAB.consumeProduct("android.test.purchased");
	}

	public void crashlyticsThrowNonFatal()
	{
		// Reports a non-fatal error through the crash reporting library, while crashlyticsCrash
		// below crashes the app on purpose.
		Crashlytics.ThrowNonFatal();
	}

	public void crashlyticsCrash()
	{
		Crashlytics.Crash();
	}
}
