using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// The start of the app, placed in the Loader scene and kept across scenes: it sets up what no
/// other script starts (tweens, player data, language, social listeners, the ambient channel, the
/// shop, ads and cross-promo), then goes to the menu. Scene changes go through it.
/// </summary>
public partial class MainLoader : MonoBehaviour
{
    private static MainLoader instance = null;

    public static MainLoader Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void Start()
    {
        DOTween.Init();

        LocalizationManager.Instance.init();
        SocialNetworkManager.Instance.initListeners();

        // the game's ambient loop, played by PuzzleGameManager when a round starts, under the SFX
        // setting that the sound switch (ButtonToggleAudio) flips
        AudioManager audioManager = AudioManager.Instance;
        audioManager.setDedicatedClipChannel(AudioManager.DedicatedLoopId.AMBIENT, audioManager.getAudioBank().gameJingle, AudioType.SFX, 1.0f, true);

        CashShopManagerGooglePlay.Instance.init();
        initAdListeners();
        initCrossPromo();

        swapSceneWithTransition(AppConfig.MenuScene.MENU);
    }

    public void swapSceneWithTransition(AppConfig.MenuScene scene)
    {
        PlayerDataManager.Instance.tempCurrentMenuScene = scene;
        SceneManager.LoadScene(AppConfig.getSceneName(scene));
    }

    public void swapSceneWithTransition(string sceneName)
    {
        if (sceneName == AppConfig.SCENE_NAME_MENU)
        {
            PlayerDataManager.Instance.tempCurrentMenuScene = AppConfig.MenuScene.MENU;
        }
        else if (sceneName == AppConfig.SCENE_NAME_GAME)
        {
            PlayerDataManager.Instance.tempCurrentMenuScene = AppConfig.MenuScene.GAME;
        }

        SceneManager.LoadScene(sceneName);
    }
}
