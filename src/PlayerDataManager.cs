using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the player's saved data for the whole session: playerData (settings and trackers, saved
/// as XML through DataManager) and securePlayerData (scores, power-ups, themes, saved through
/// ObscuredPrefs), plus the session-only flags the scenes pass to each other.
/// </summary>
public class PlayerDataManager : MonoBehaviour
{
    private const string PLAYER_DATA_KEY = "playerData";

    public PlayerData playerData;
    public SecurePlayerData securePlayerData;

    // Session flags, never saved
    public AppConfig.MenuScene tempCurrentMenuScene = AppConfig.MenuScene.MENU;
    public bool tempIsHeadstartOn = false;
    public bool tempIsTutorialGameTriggered = false;
    public bool tempIsOSGameServicesAutoLoginTriggered = false;

    private static PlayerDataManager instance = null;

    /// <summary>
    /// Created on first access and kept across scene loads; the saved data is loaded on creation
    /// so every caller finds it filled.
    /// </summary>
    public static PlayerDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject singletonGameObject = new GameObject();
                instance = singletonGameObject.AddComponent<PlayerDataManager>();
                singletonGameObject.name = "singleton_playerdatamanager";
                DontDestroyOnLoad(singletonGameObject);
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
        loadPlayerData();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Reads both parts back from the prefs; a player with no save starts from the defaults.
    /// </summary>
    public void loadPlayerData()
    {
        playerData = DataManager.Load<PlayerData>(PLAYER_DATA_KEY);
        if (playerData == null)
        {
            playerData = new PlayerData();
        }

        // SecurePlayerData loads itself from ObscuredPrefs when made
        securePlayerData = new SecurePlayerData();
    }

    /// <summary>
    /// Writes both parts and flushes the prefs to disk.
    /// </summary>
    public void savePlayerData()
    {
        DataManager.Save<PlayerData>(PLAYER_DATA_KEY, playerData);
        securePlayerData.save();
        DataManager.ForceSaveData();
    }

    public bool isThemeOwned(int themeId)
    {
        for (int i = 0; i < securePlayerData.themes.Count; i++)
        {
            if ((int)securePlayerData.themes[i] == themeId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds the theme to the owned list once; the caller saves.
    /// </summary>
    public void addThemeToPlayerLibrary(int themeId)
    {
        if (isThemeOwned(themeId))
        {
            return;
        }
        securePlayerData.themes.Add(themeId);
    }

    /// <summary>
    /// A flag is set when its name is in playerData.miscMetaDataFlag, a comma separated list.
    /// </summary>
    public bool getMiscMetaDataFlag(string flag)
    {
        return getMiscMetaDataFlags().Contains(flag);
    }

    /// <summary>
    /// Sets or clears the flag and saves straight away.
    /// </summary>
    public void setMiscMetaDataFlag(string flag, bool value)
    {
        List<string> flags = getMiscMetaDataFlags();

        if (value && !flags.Contains(flag))
        {
            flags.Add(flag);
        }
        else if (!value)
        {
            flags.Remove(flag);
        }

        playerData.miscMetaDataFlag = string.Join(",", flags.ToArray());
        savePlayerData();
    }

    private List<string> getMiscMetaDataFlags()
    {
        List<string> flags = new List<string>();

        if (!string.IsNullOrEmpty(playerData.miscMetaDataFlag))
        {
            string[] parts = playerData.miscMetaDataFlag.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            flags.AddRange(parts);
        }
        return flags;
    }
}
