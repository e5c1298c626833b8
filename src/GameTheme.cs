using UnityEngine;

/// <summary>
/// The colours of a theme, on each theme prefab (Resources "Prefabs/Themes/Theme_N"). Instance is
/// the selected theme's; SwapTheme() switches it after the selection changes.
/// </summary>
public class GameTheme : MonoBehaviour
{
    private const string THEME_PREFAB_PATH = "Prefabs/Themes/Theme_";

    public TileColourBank tileColourBank;
    public Color gridBox1 = Color.white;
    public Color gridBox2 = Color.white;
    public Color powerupButtonAvailable = Color.white;
    public Color powerupButtonUnavailable = Color.white;

    private static GameTheme instance = null;

    public static GameTheme Instance
    {
        get
        {
            if (instance == null)
            {
                instance = loadTheme(PlayerDataManager.Instance.securePlayerData.selectedThemeId);
            }
            return instance;
        }
    }

    /// <summary>
    /// Makes the selected theme the current one; themed objects redraw on their next LoadTheme.
    /// </summary>
    public static void SwapTheme()
    {
        instance = loadTheme(PlayerDataManager.Instance.securePlayerData.selectedThemeId);
    }

    private static GameTheme loadTheme(int themeId)
    {
        return Resources.Load<GameObject>(THEME_PREFAB_PATH + themeId).GetComponent<GameTheme>();
    }
}
