/*
 * Plays rounds to game over through playToGameOver and checks what a finished round leaves behind:
 * the score and its analytics line, the results panel and its screenshot, the Rate Us dialog,
 * score posting to Facebook and PlayFab, the post-game ad and score achievements. Saved state is
 * checked by restarting the host and reading SecurePlayerData back. The ad test plays three rounds
 * in one host, so each of its checks depends on the rounds played before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests : HostTest
{
    [Fact]
    public void fillingTheBoardEndsTheRoundWithResultsRateMeAndSavedBest()
    {
        string[] lines = playToGameOver();
        PuzzleGameManager gm = PuzzleGameManager.Instance;
        int score = gm.gameStats.score;
        // The product is 10 × 2.2 × 0.42 = 9.24, which rounds up to 10.
        Assert.Equal(10, score);   // the 4+4 merge into a 5: ceil(10 × (1 + 0.3 × 4) × 0.7 × 0.6)
        Assert.True(printed(lines, "analytics: GameOver {Score=" + score));

        string[] texts = run("texts");
        Assert.Contains(texts, l => l.EndsWith("ResultsBlurb: Good game!"));
        Assert.Contains(texts, l => l.EndsWith("Title: Rate Us!"));
        Assert.True(gm.gameOverPanel.gameObject.activeInHierarchy);
        Assert.NotNull(gm.screenshotImage.texture);
        // The results panel shows the render texture itself as its screenshot.
        Assert.Same(gm.screenCaptureRenderTex, gm.screenshotImage.texture);
        Assert.True(printed(run("click DialogButton1"), "url: "));

        restartHost();
        SecurePlayerData data = PlayerDataManager.Instance.securePlayerData;
        // After the restart the saved data holds this round's score as the best, one round played
        // and no saved grid.
        Assert.Equal(score, (int)data.highscore);
        Assert.Equal(1, (int)data.roundsPlayed);
        Assert.True(string.IsNullOrEmpty(data.previousSavedGrid));
    }

    [Fact]
    public void scoreGoesToFacebookAndPlayFabOnlyOnceLoggedIn()
    {
        string[] lines = playToGameOver();
        int score = PuzzleGameManager.Instance.gameStats.score;
        // Before login the Facebook post is refused and PlayFab receives nothing.
        Assert.True(printed(lines, "facebook: postScore " + score + " refused"));
        Assert.False(printed(lines, "log: PlayFab statistics posted"));

        // The player goes back to the menu and logs in to Facebook; the second round is expected
        // to reach the same score, so the first round's value is reused below.
        run("click DialogButton0", "wait 1", "click ButtonMenu", "wait 1", "click ButtonFacebookLogin");
        lines = playToGameOver();
        Assert.Contains("facebook: postScore " + score, lines);
        Assert.Contains(lines, l => l.StartsWith("log: PlayFab statistics posted") && l.EndsWith("=" + score));
    }

    [Fact]
    public void postGameAdGoesFromCrossPromoToHeyzapAndRateMeAsksOnRoundsOneAndThree()
    {
        playToGameOver();
        Assert.Contains(run("texts"), l => l.EndsWith("Title: Rate Us!"));

        // round 2: the cross-promo waits its time between interstitials; Heyzap's, fetched at the
        // start, stops game time while it shows
        run("click DialogButton0", "click ButtonCloseInterstitial", "click ButtonRestart", "wait 1");
        string[] lines = playToGameOver("wait 2.5");
        Assert.Contains("ad: interstitial showing", lines);
        Assert.False(printed(lines, "analytics: DrararioX Interstitial Show"));
        // Game time is frozen while Heyzap's interstitial shows and returns to 1 once it closes
        // two seconds later.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("ad: interstitial closed", run("wait 2"));
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(run("wait 4", "texts"), l => l.EndsWith("Title: Rate Us!"));

        // round 3: none is ready, so Heyzap's is fetched for a later round
        run("click ButtonRestart", "wait 1");
        Assert.True(printed(playToGameOver(), "ad: interstitial ready"));
        Assert.Contains(run("texts"), l => l.EndsWith("Title: Rate Us!"));
    }

    [Fact]
    public void aThousandPointHeadstartRoundUnlocksTheFirstScoreAchievementAndShowsNoAd()
    {
        // the flag a watched headstart video sets (MainLoader) makes the next game a headstart one
        PlayerDataManager.Instance.playerData.isTutorialComplete = true;
        PlayerDataManager.Instance.tempIsHeadstartOn = true;
        run("click ButtonPlay", "wait 5");   // the 7 fills reward milestone 1: input waits for its animation
        Assert.Equal(1000, PuzzleGameManager.Instance.gameStats.score);
        // The cell id of the only tile on the board, the headstart 7, is found in GridManager's
        // trigger map so the bomb can target it.
        int seven = GridManager.Instance.triggerDict.First(p => p.Value.tile != null).Key;
        run("click ButtonPowerupBomb", "tap " + seven, "wait 1");

        string[] lines = playToGameOver();
        Assert.Contains("overlay: achievement unlocked SCORE_VALUE_1", lines);
        Assert.DoesNotContain("overlay: achievement unlocked SCORE_VALUE_2", lines);
        Assert.False(printed(lines, "ad: interstitial"));
        Assert.False(printed(lines, "analytics: DrararioX Interstitial Show"));
    }
}
