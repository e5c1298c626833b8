using UnityEngine;
using Heyzap;

/// <summary>
/// The start's ad part: the Heyzap SDK, the display listeners of its interstitial and rewarded
/// video and their first fetch, and the cross-promo manager.
/// </summary>
public partial class MainLoader
{
    private void initAdListeners()
    {
        HeyzapAds.Start(AppConfig.HEYZAP_PUBLISHER_ID);
        HZInterstitialAd.SetDisplayListener(onInterstitialDisplay);
        HZIncentivizedAd.SetDisplayListener(onIncentivizedDisplay);
        HZIncentivizedAd.Fetch();
        HZInterstitialAd.Fetch();
    }

    private void initCrossPromo()
    {
        DrariVo.Palantir.Instance.setLanguage(DrariVo.PalantirUtil.getPalantirLanguageFromDrararioSetting());
        DrariVo.Palantir.Instance.init();
    }

    // PuzzleGameManager stops game time before it shows the post-game interstitial.
    private void onInterstitialDisplay(string adState, string adTag)
    {
        if (adState == "hide")
        {
            Time.timeScale = 1.0f;
        }
    }

    // A rewarded video watched to the end buys a headstart game: the game restarts with it, or
    // opens with it from the menu (PuzzleGameManager.newGame reads the flag and clears it).
    private void onIncentivizedDisplay(string adState, string adTag)
    {
        if (adState == "incentivized_result_complete")
        {
            PlayerDataManager.Instance.tempIsHeadstartOn = true;
            if (PuzzleGameManager.Instance != null)
            {
                PuzzleGameManager.Instance.newGame(true, false);
                PuzzleGameManager.Instance.startGame();
            }
            else
            {
                swapSceneWithTransition(AppConfig.MenuScene.GAME);
            }
        }
    }
}
