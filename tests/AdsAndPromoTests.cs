/*
 * Each test feeds the host the command strings a session would produce (click, tap, wait, show,
 * texts, buttons) through run, then checks both the returned output lines and the live singletons:
 * PlayerDataManager for saved counters, PuzzleGameManager for score and panels, and Palantir for
 * the promoted app list. Both headstart tests, one from the menu and one from the results, end in
 * assertHeadstartGame, which reads the board out of a show dump through board.
 */
using System.Linq;
using DrariVo;
using UnityEngine;
using Xunit;

/// <summary>
/// The headstart reward (job 21), the cross-promo app wall, interstitial and page links (job 26).
/// </summary>
public class AdsAndPromoTests : HostTest
{
    private static PlayerDataManager pdm
    {
        get { return PlayerDataManager.Instance; }
    }

    // The board of `show`: the four rows after its echo.
    private static string[] board(string[] lines)
    {
        // Skips to the echoed "> show" line, takes the next four lines as board rows and splits
        // each on spaces, so a 4x4 board gives 16 cells in row order with "." for an empty cell;
        // with no echo the result is empty.
        return lines.SkipWhile(l => l != "> show").Skip(1).Take(4).SelectMany(r => r.Split(' ')).ToArray();
    }

    private static void assertHeadstartGame(string[] lines)
    {
        string[] cells = board(lines);
        Assert.Equal(16, cells.Length);
        // Exactly one occupied cell, and it holds a 7.
        Assert.Equal(new[] { "7" }, cells.Where(c => c != ".").ToArray());
        Assert.Equal(1000, PuzzleGameManager.Instance.gameStats.score);
        // Two bombs from the headstart, and the 7 tile fills reward milestone 1 at once
        // (newGame calls rewardMeter.updateMeter), which grants a bomb, a clone and a refresh.
        Assert.Equal(3, (int)pdm.securePlayerData.powerupBombCount);
        Assert.Equal(1, (int)pdm.securePlayerData.currentMilestoneId);
        // The one-shot headstart flag is cleared once the game has started.
        Assert.False(pdm.tempIsHeadstartOn);
    }

    [Fact]
    public void headstartFromTheMenuShowsTheRewardedAdAndItsCompletionStartsTheGame()
    {
        // the headstart button shows only once the tutorial is done
        pdm.playerData.isTutorialComplete = true;
        // The flag is saved and the host restarted, so the menu is built with the tutorial already
        // complete.
        pdm.savePlayerData();
        restartHost();

        // the start fetched the video: the first click opens the drawer, the second plays it
        Assert.Contains("ad: started", EngineHost.Lines);
        string[] lines = run("click ButtonHeadstart", "click ButtonHeadstart", "wait 1");
        Assert.True(printed(lines, "ad: rewarded video showing"));
        // The scene load waits for the video to end, so one second in it has not happened yet.
        Assert.False(printed(lines, "scene: Game"));

        lines = run("wait 3", "show");
        Assert.True(printed(lines, "scene: Game"));
        assertHeadstartGame(lines);
    }

    [Fact]
    public void headstartFromTheResultsRestartsTheGameInPlace()
    {
        playToGameOver();
        PuzzleGameManager game = PuzzleGameManager.Instance;

        string[] lines = run("click DialogButton0", "click ButtonCloseInterstitial", "click ButtonHeadstart", "click ButtonHeadstart", "wait 4", "show");
        Assert.True(printed(lines, "ad: rewarded video watched to the end"));
        // No "scene: " line at all, because the headstart restarts the round in the same scene;
        // that is why the PuzzleGameManager held before is still the current one and its results
        // panel is hidden.
        Assert.False(printed(lines, "scene: "));
        Assert.Same(game, PuzzleGameManager.Instance);
        Assert.False(game.gameOverPanel.gameObject.activeSelf);
        assertHeadstartGame(lines);
    }

    [Fact]
    public void postGameInterstitialShowsAnotherTitlesBannerWhoseClickOpensItsStorePage()
    {
        string[] lines = playToGameOver("wait 3").Concat(run("buttons")).ToArray();
        Assert.Contains("ButtonInterstitialBanner", lines);
        Assert.NotNull(find("PalantirInterstitial(Clone)").GetComponent<PalantirInterstitial>().banner.texture);
        string shown = lines.First(l => l.StartsWith("analytics: DrararioX Interstitial Show"));
        // Cuts the app id out of the analytics line: for "... {app_id=42}" it starts 7 characters
        // past "app_id=" and drops the closing brace, giving "42".
        string appId = shown.Substring(shown.IndexOf("app_id=") + 7).TrimEnd('}');
        // The banner advertises a title other than the running app.
        Assert.DoesNotContain(Palantir.Instance.AppUid, appId);

        lines = run("click ButtonInterstitialBanner", "click ButtonCloseInterstitial", "wait 1", "buttons");
        Assert.Contains(lines, l => l.StartsWith("url: ") && l.Contains(appId));
        Assert.DoesNotContain("ButtonInterstitialBanner", lines);
    }

    [Fact]
    public void appWallListsTheOtherTitlesAndThePageLinksOpen()
    {
        string[] lines = run("click ButtonMoreApps", "wait 1", "texts", "buttons");
        Palantir palantir = Palantir.Instance;
        // Wall nodes are named "node_" plus each uid, in getAppWallOrderedList order with the
        // running app's own uid left out; the node lines printed must match this list exactly and
        // in order.
        string[] expected = palantir.getAppWallOrderedList().Where(uid => uid != palantir.AppUid).Select(uid => "node_" + uid).ToArray();
        Assert.NotEmpty(expected);
        Assert.Equal(expected, lines.Where(l => l.StartsWith("node_")).ToArray());
        Assert.Contains(lines, l => l.EndsWith("/Header: " + palantir.appWallData.headerText[palantir.getLanguageKey()]));
        PalantirAppWallNode node = find(expected[0]).GetComponent<PalantirAppWallNode>();
        Assert.NotEmpty(node.appTitle.text);
        Assert.NotNull(node.appIcon.texture);

        lines = run("click " + expected[0], "click ButtonCloseAppWall", "wait 1", "buttons");
        Assert.Contains("url: " + node.url, lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("node_"));

        lines = run("click ButtonTwitter", "click ButtonFacebookPage");
        // Only these two url lines appear, in click order.
        Assert.Equal(new[] { "url: " + DrararioWidget.URLTwitterFeed, "url: " + DrararioWidget.URLFacebookPage }, lines.Where(l => l.StartsWith("url: ")).ToArray());
    }
}
