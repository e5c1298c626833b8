/*
 * Covers the social and game-services parts reached from the menu: Facebook log-in and its link to
 * PlayFab, the friends leaderboard built after a round, and the platform overlays for achievements
 * and leaderboards. Tests drive the host with named clicks and waits and read both the returned
 * lines and live singletons such as SocialNetworkManager, PlayFabManager and
 * LeaderboardScrollPanel. Several checks compare values captured earlier in the same test. The
 * Facebook id read from the log-in line is matched against the saved profile after restartHost.
 * The number of printed picture fetches is matched against the rows that got a texture.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using PlayFab;
using S1GameBackend.Pf;
using UnityEngine;
using Xunit;

public class SocialTests : HostTest
{
    [Fact]
    public void facebookLogInReachesPlayFabAndSavesTheProfileAndLogOutShowsTheLogInButton()
    {
        string[] lines = run("click ButtonFacebookLogin", "wait 1");
        // The id is the third space-separated word: "facebook: login 123 ..." splits into
        // "facebook:", "login", "123".
        string facebookId = lines.First(l => l.StartsWith("facebook: login ")).Split(' ')[2];
        Assert.True(SocialNetworkManager.Instance.isLoggedIn());
        Assert.True(PlayFabManager.Instance.isLoggedIn());
        Assert.Contains("publish_actions", Prime31.FacebookCombo.getSessionPermissions());
        Assert.True(printed(lines, "analytics: birth year "));
        Assert.True(printed(lines, "analytics: gender "));
        // Once logged in, the log-in button is hidden.
        Assert.False(shown("ButtonFacebookLogin"));

        // Options while logged in asks to sign out: NO keeps the session, YES ends it and the
        // leaderboard gives way to the log-in button.
        run("click ButtonFacebookOptions", "wait 0.5", "click DialogButton0", "wait 0.5");
        // DialogButton0 is NO here, so the session survives.
        Assert.True(SocialNetworkManager.Instance.isLoggedIn());
        // texts runs before DialogButton1, so the dialog title is still on screen when it is
        // dumped.
        lines = run("click ButtonFacebookOptions", "wait 0.5", "texts", "click DialogButton1", "wait 0.5");
        Assert.Contains(lines, l => l.EndsWith("/Title: Sign Out"));
        Assert.False(SocialNetworkManager.Instance.isLoggedIn());
        Assert.True(shown("ButtonFacebookLogin"));
        // Once signed out, no leaderboard page object is found.
        Assert.Null(find("page_0"));

        // Logged out, options asks to sign in; YES opens the session again.
        lines = run("click ButtonFacebookOptions", "wait 0.5", "texts", "click DialogButton1", "wait 0.5");
        Assert.Contains(lines, l => l.EndsWith("/Title: Sign In"));
        Assert.True(SocialNetworkManager.Instance.isLoggedIn());

        lines = run("click ButtonFacebookLogout", "wait 0.5", "texts");
        Assert.False(SocialNetworkManager.Instance.isLoggedIn());
        Assert.Contains(lines, l => l.EndsWith("/Title: Logged Out"));

        restartHost();
        // The profile saved at log-in survives both the log-out and the restart, so logging out
        // does not clear facebookID or facebookName.
        Assert.Equal(facebookId, PlayerDataManager.Instance.playerData.facebookID);
        Assert.False(string.IsNullOrEmpty(PlayerDataManager.Instance.playerData.facebookName));
    }

    [Fact]
    public void friendsLeaderboardMergesBothStatisticsSortsAndPagesThemWithCrownInviteAndPictures()
    {
        run("click ButtonFacebookLogin", "wait 1");
        playToGameOver();
        GameStats stats = PuzzleGameManager.Instance.gameStats;
        int tile = stats.highestTileValue;
        // Tile and score are captured before DialogButton0 leaves the game-over screen.
        int score = stats.score;
        // The menu gets two seconds so the leaderboard can fill before it is read.
        string[] lines = run("click DialogButton0", "wait 1", "click ButtonMenu", "wait 2");

        LeaderboardScrollPanel board = LeaderboardScrollPanel.Instance;
        // The player's own row carries the round just posted: both statistics merged by PlayFab id.
        LeaderboardEntry mine = board.leaderboardEntryNodesDict[PlayFabManager.Instance.playerPlayFabId];
        Assert.Equal(tile.ToString(), mine.tileValue.text);
        Assert.Equal(score.ToString(), mine.score.text);
        Assert.Contains(board.leaderboardEntryNodesDict.Values, e => e.userName.text == "Kenji");

        // Rows by tile value, then score, both descending; three a page; invite button last.
        List<LeaderboardEntry> rows = board.leaderboardData.Values
            .Select(n => board.leaderboardEntryNodesDict[n.pfid]).ToList();
        // The characters after the first six of a row's object name parse as its index, which
        // gives the display order.
        List<LeaderboardEntry> inOrder = rows.OrderBy(e => int.Parse(e.gameObject.name.Substring(6))).ToList();
        for (int i = 1; i < inOrder.Count; i++)
        {
            int tilePrev = int.Parse(inOrder[i - 1].tileValue.text);
            int tileHere = int.Parse(inOrder[i].tileValue.text);
            Assert.True(tilePrev > tileHere || (tilePrev == tileHere && int.Parse(inOrder[i - 1].score.text) >= int.Parse(inOrder[i].score.text)));
            // Three rows a page: indexes 0 to 2 on page_0 and 3 to 5 on page_1, so index 4 sits on
            // page_1.
            Assert.Equal("page_" + (i / 3), inOrder[i].transform.parent.name);
        }
        // At least one friend's row holds a nonzero score.
        Assert.Contains(rows, e => e.score.text != "0" && e != mine);
        // The invite button takes the slot after the last row: with 5 rows it goes to page_1 (5 /
        // 3), with 6 rows to page_2.
        int lastPage = rows.Count / 3;
        Transform invite = find("z_invitebutton").transform;
        Assert.Equal("page_" + lastPage, invite.parent.name);
        // No empty page follows the invite button.
        Assert.Null(find("page_" + (lastPage + 1)));

        // The crown sits in the first row only.
        Assert.NotNull(inOrder[0].GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name.StartsWith("LeaderboardCrown")));
        Assert.All(inOrder.Skip(1), e => Assert.DoesNotContain(e.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("LeaderboardCrown")));

        // Pictures: the player's from the saved profile, friends' from the friends list, one fetch a row.
        Assert.NotNull(mine.image.texture);
        Assert.Contains(rows, e => e != mine && e.image.texture != null);
        // The count of printed picture fetches must equal the count of rows showing a texture, one
        // fetch for each pictured row.
        Assert.Equal(lines.Count(l => l.StartsWith("facebook: picture ")), rows.Count(e => e.image.texture != null));

        lines = run("click z_invitebutton");
        Assert.True(printed(lines, "share: "));
        // The share is logged with its location tag as one exact line.
        Assert.Contains("analytics: Share Success {Location=Main LB Entry}", lines);
    }

    [Fact]
    public void gameServicesOverlaysShowWhatTheRoundUnlockedAndSubmitted()
    {
        // a 7 first, which unlocks an achievement (milestone 1's animation holds input a moment)
        PlayerDataManager.Instance.playerData.isTutorialComplete = true;
        run("click ButtonPlay", "wait 1");
        PuzzleGameManager.Instance.setTileAtGridSpace(6, 0);
        // With a 6 at cell 0 and a 6 at the front of the queue, a tap on cell 1 merges them into a
        // 7, just as two 2s make a 3 in the play tests.
        PuzzleGameManager.Instance.palette[0].init(new[] { 6, 1 });
        string[] lines = run("tap 1", "wait 4").Concat(playToGameOver()).ToArray();
        int score = PuzzleGameManager.Instance.gameStats.score;
        // Substring(30) drops the 30-character prefix "overlay: achievement unlocked " and leaves
        // the achievement name.
        string[] unlocked = lines.Where(l => l.StartsWith("overlay: achievement unlocked ")).Select(l => l.Substring(30)).ToArray();

        lines = run("click DialogButton0", "wait 1", "click ButtonMenu", "wait 1", "click ButtonLeaderboards", "click ButtonAchievements");
        // The leaderboard overlay line ends with the score of the round just played.
        Assert.Contains(lines, l => l.StartsWith("overlay: leaderboard ") && l.EndsWith("submitted: " + score));
        string achievements = lines.First(l => l.StartsWith("overlay: achievements"));
        Assert.Contains("TILE_VALUE_1", unlocked);
        // Every achievement unlocked in the round must appear in the achievements overlay line.
        Assert.All(unlocked, a => Assert.Contains(a, achievements));
    }

    [Fact]
    public void overlaysSignInFirstWhenGameServicesAreSignedOut()
    {
        // A session whose automatic sign-in has already run (the menu's once-a-session flag) and
        // left the player signed out.
        EngineHost.Reset();
        // Set between Reset and Boot, so the menu skips its automatic sign-in on this boot.
        PlayerDataManager.Instance.tempIsOSGameServicesAutoLoginTriggered = true;
        Host.Boot();
        Assert.False(CloudOnce.Cloud.IsSignedIn);

        string[] lines = run("click ButtonAchievements");
        Assert.True(CloudOnce.Cloud.IsSignedIn);
        // The achievements click signs in first and then opens the overlay: exactly these two
        // overlay lines, in this order.
        Assert.Equal(new[] { "overlay: signed in to game services", "overlay: achievements, unlocked: none" }, lines.Where(l => l.StartsWith("overlay: ")).ToArray());
        string[] overlays = run("click ButtonLeaderboards").Where(l => l.StartsWith("overlay: ")).ToArray();
        // Already signed in, the leaderboard click opens only its overlay, with no second sign-in.
        Assert.Single(overlays);
        Assert.StartsWith("overlay: leaderboard ", overlays[0]);
    }
}
