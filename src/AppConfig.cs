/// <summary>
/// App-wide settings: the scenes the menus move between, the game-services leaderboard ids, the
/// ad network's publisher id and the store page of the app.
/// </summary>
public static class AppConfig
{
    public enum MenuScene
    {
        MENU,
        GAME
    }

    public const string SCENE_NAME_MENU = "Menu";
    public const string SCENE_NAME_GAME = "Game";

    public const string LEADERBOARD_ID_ANDROID = "YOUR_ANDROID_LEADERBOARD_ID";
    public const string LEADERBOARD_ID_IOS = "YOUR_IOS_LEADERBOARD_ID";

    public const string HEYZAP_PUBLISHER_ID = "YOUR_HEYZAP_PUBLISHER_ID";

    private const string BUNDLE_ID = "com.examplestudio.cysavia";
    private const string STORE_URL_ANDROID = "https://play.google.com/store/apps/details?id=" + BUNDLE_ID;
    private const string STORE_URL_IOS = "https://itunes.apple.com/app/id1000000000";

    /// <summary>
    /// The store page of this build's platform.
    /// </summary>
    public static string STORE_URL
    {
        get
        {
#if UNITY_IOS || UNITY_IPHONE
            return STORE_URL_IOS;
#else
            return STORE_URL_ANDROID;
#endif
        }
    }

    public static string getSceneName(MenuScene scene)
    {
        switch (scene)
        {
            case MenuScene.GAME:
                return SCENE_NAME_GAME;
            default:
                return SCENE_NAME_MENU;
        }
    }
}
