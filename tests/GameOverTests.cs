using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests : HostTest
{
    // The first game of a player is the tutorial game (PuzzleGameManager.Start reads
    // playerData.isTutorialComplete): marking it complete skips its 40 s of scripted play.
    private void completeTutorial()
    {
        PlayerDataManager.Instance.playerData.isTutorialComplete = true;
    }

    // Lays tiles with no equal neighbours on cells 0 to 13 and a queue of 4, 4, 3; then the 4 on
    // cell 14 merges with cell 13's (a 5 and some points), a 4 refills 13 and the 3 fills 15: no
    // move is left.
    private string[] playToGameOver(string lastWait = "wait 6")
    {
        PuzzleGameManager gm = PuzzleGameManager.Instance;
        int[] values = { 1, 2, 1, 2, 3, 4, 3, 4, 1, 2, 1, 2, 3, 4 };
        for (int i = 0; i < values.Length; i++)
        {
            gm.setTileAtGridSpace(values[i], i);
        }
        gm.palette[0].init(new[] { 4, 4, 3 });
        return run("tap 14", "wait 1", "tap 13", "wait 1", "tap 15", lastWait);
    }

    [Fact]
    public void fillingTheBoardEndsTheRoundWithResultsRateMeAndSavedBest()
    {
        completeTutorial();
        run("click ButtonPlay", "wait 1");
        string[] lines = playToGameOver();
        PuzzleGameManager gm = PuzzleGameManager.Instance;
        int score = gm.gameStats.score;
        Assert.True(score > 0);
        Assert.True(printed(lines, "analytics: GameOver {Score=" + score));

        string[] texts = run("texts");
        Assert.Contains(texts, l => l.EndsWith("ResultsBlurb: Good game!"));
        Assert.Contains(texts, l => l.EndsWith("Title: Rate Us!"));
        Assert.True(gm.gameOverPanel.gameObject.activeInHierarchy);
        Assert.NotNull(gm.screenshotImage.texture);
        Assert.Same(gm.screenCaptureRenderTex, gm.screenshotImage.texture);
        Assert.True(printed(run("click DialogButton1"), "url: "));

        restartHost();
        SecurePlayerData data = PlayerDataManager.Instance.securePlayerData;
        Assert.Equal(score, (int)data.highscore);
        Assert.Equal(1, (int)data.roundsPlayed);
        Assert.True(string.IsNullOrEmpty(data.previousSavedGrid));
    }

    [Fact]
    public void scoreGoesToTheLeaderboardAndToFacebookAndPlayFabOnlyOnceLoggedIn()
    {
        completeTutorial();
        run("click ButtonPlay", "wait 1");
        string[] lines = playToGameOver();
        int score = PuzzleGameManager.Instance.gameStats.score;
        Assert.True(printed(lines, "facebook: postScore " + score + " refused"));
        Assert.False(printed(lines, "log: PlayFab statistics posted"));

        lines = run("click DialogButton0", "wait 1", "click ButtonMenu", "wait 1", "click ButtonLeaderboards");
        Assert.Contains(lines, l => l.StartsWith("overlay: leaderboard") && l.EndsWith("submitted: " + score));

        run("click ButtonFacebookLogin", "click ButtonPlay", "wait 1");
        lines = playToGameOver();
        Assert.Contains("facebook: postScore " + score, lines);
        Assert.Contains(lines, l => l.StartsWith("log: PlayFab statistics posted") && l.EndsWith("=" + score));
    }

    [Fact]
    public void postGameAdGoesFromCrossPromoToHeyzapAndRateMeAsksOnRoundsOneAndThree()
    {
        completeTutorial();
        run("click ButtonPlay", "wait 1");
        string[] lines = playToGameOver();
        Assert.True(printed(lines, "analytics: DrararioX Interstitial Show"));
        Assert.Contains(run("texts"), l => l.EndsWith("Title: Rate Us!"));

        // round 2: the cross-promo waits its time between interstitials; Heyzap's, fetched at the
        // start, stops game time while it shows
        run("click DialogButton0", "click ButtonCloseInterstitial", "click ButtonRestart", "wait 1");
        lines = playToGameOver("wait 2.5");
        Assert.Contains("ad: interstitial showing", lines);
        Assert.False(printed(lines, "analytics: DrararioX Interstitial Show"));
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
        // the menu shows the headstart button once the tutorial is done: saved, then a new run
        completeTutorial();
        PlayerDataManager.Instance.savePlayerData();
        restartHost();

        // the first press opens the drawer, the second fetches the video, the third plays it
        run("click ButtonHeadstart", "click ButtonHeadstart", "click DialogButton0", "click ButtonHeadstart", "wait 8");
        Assert.Equal(1000, PuzzleGameManager.Instance.gameStats.score);
        int seven = GridManager.Instance.triggerDict.First(p => p.Value.tile != null).Key;
        run("click ButtonPowerupBomb", "tap " + seven, "wait 1");

        string[] lines = playToGameOver();
        Assert.Contains("overlay: achievement unlocked SCORE_VALUE_1", lines);
        Assert.DoesNotContain("overlay: achievement unlocked SCORE_VALUE_2", lines);
        Assert.False(printed(lines, "ad: interstitial"));
        Assert.False(printed(lines, "analytics: DrararioX Interstitial Show"));
    }
}
