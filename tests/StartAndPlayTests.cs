/*
 * Checks start-up, the menu's game-services sign-in, and core play: placing and merging tiles,
 * saving and reopening a game, undo and restart. play() skips the tutorial and ends with "show".
 * board() then cuts out the six lines after the last "> show" echo: four grid rows, then the queue
 * line, then the score line. Tests compare these arrays directly. Saved state is checked by
 * reloading PlayerDataManager or by restarting the host.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartAndPlayTests : HostTest
{
    /// <summary>Marks the tutorial done (the flag TutorialManager sets) so Play opens a plain game.</summary>
    private string[] play()
    {
        PlayerDataManager.Instance.playerData.isTutorialComplete = true;
        return run("click ButtonPlay", "wait 1", "show");
    }

    private static string[] board(string[] lines)
    {
        // FindLastIndex picks the latest echo, so earlier shows in the same run are skipped; with
        // no echo, -1 + 1 gives 0 and the slice starts at the first line.
        int from = System.Array.FindLastIndex(lines, l => l == "> show") + 1;
        return lines.Skip(from).Take(6).ToArray();
    }

    [Fact]
    public void startUpLoadsPlayerDataSetsTheLanguageStartsTheManagersAndGoesOnToTheMenu()
    {
        // EngineHost.Lines holds what was printed from boot on, before any test command ran.
        string[] lines = EngineHost.Lines.ToArray();
        Assert.Equal(new[] { "scene: Loader", "scene: Menu" }, lines.Where(l => l.StartsWith("scene: ")).ToArray());
        Assert.True(printed(lines, "store: billing started"));
        Assert.True(printed(lines, "log: Palantir: Config loaded"));
        Assert.NotNull(AudioManager.Instance.getDedicatedClipChannel(AudioManager.DedicatedLoopId.AMBIENT).clip);
        Assert.NotNull(MainLoader.Instance);
        Assert.Equal("English", PlayerDataManager.Instance.playerData.settingLanguage);
        Assert.Equal("English", LocalizationManager.Instance.getLanguage());

        // what an earlier run saved is loaded and sets the language
        PlayerDataManager.Instance.playerData.settingLanguage = "German";
        PlayerDataManager.Instance.savePlayerData();
        // The language is saved and the host restarted, so the reload has to come from the saved
        // data.
        restartHost();
        Assert.Equal("German", LocalizationManager.Instance.getLanguage());
        Assert.Contains("UI Root/MenuContent/ButtonPlay/Label: SPIELEN", run("texts"));
    }

    [Fact]
    public void menuSignsInToGameServicesOnceASession()
    {
        const string signIn = "overlay: signed in to game services";
        // Exactly one sign-in line since boot.
        Assert.Single(EngineHost.Lines, signIn);
        Assert.True(PlayerDataManager.Instance.tempIsOSGameServicesAutoLoginTriggered);
        play();
        // Coming back to the menu in the same session does not sign in again.
        Assert.DoesNotContain(signIn, run("click ButtonOptions", "click ButtonMenu", "wait 1"));

        restartHost();
        // A new host session signs in once more.
        Assert.Single(EngineHost.Lines, signIn);
    }

    [Fact]
    public void aTapPlacesTheFrontTileMergesItsEqualNeighboursAndSavesTheGame()
    {
        play();
        PuzzleGameManager.Instance.setTileAtGridSpace(2, 0);
        PuzzleGameManager.Instance.palette[0].init(new[] { 2, 5 });

        // A 2 at cell 0 and a front tile of 2: the tap on cell 1 merges them into a 3 there and
        // clears cell 0, and the queue moves on to the 5.
        string[] after = board(run("tap 1", "wait 1", "show"));
        Assert.Equal(new[] { ". 3 . .", ". . . .", ". . . .", ". . . ." }, after.Take(4).ToArray());
        Assert.StartsWith("queue: 5 ", after[4]);
        Assert.StartsWith("score: 7 ", after[5]);

        PlayerDataManager.Instance.loadPlayerData();
        // "|1~3|" in the saved grid records cell 1 holding a 3.
        Assert.Contains("|1~3|", PlayerDataManager.Instance.securePlayerData.previousSavedGrid);

        // a tap on a filled cell changes nothing
        Assert.Equal(after, board(run("tap 1", "wait 1", "show")));

        // a multi-touch event manager hears every finger: the second one, on cell 5, places the 5
        EventManager single = Object.FindObjectOfType<EventManager>();
        // The single-touch manager is turned off so only the multi-touch one handles the injected
        // touches.
        single.enabled = false;
        EventManager multi = new GameObject("MultiTouchEvents").AddComponent<EventManager>();
        multi.isMultiTouch = true;
        multi.layerMask = single.layerMask;
        // A short wait lets the new component start before any touch arrives.
        run("wait 0.1");
        int finger = 0;
        foreach (int id in new[] { 1, 5 })
        {
            Vector3 at = Camera.main.WorldToScreenPoint(GridManager.Instance.getTriggerFromId(id).transform.position);
            // Both touches begin together, as fingers 0 and 1.
            EngineHost.InjectTouch(new Vector2(at.x, at.y), TouchPhase.Began, finger++);
        }
        // Row 0 is unchanged because cell 1 is filled; the second finger lands on cell 5, which is
        // row 1, column 1 on the four-column grid.
        Assert.Equal(new[] { ". 3 . .", ". 5 . ." }, board(run("wait 1", "show")).Take(2).ToArray());
    }

    [Fact]
    public void leavingAndReopeningTheGameBringsBackBoardScoreQueueAndUndoStack()
    {
        play();
        string[] before = board(run("tap 5", "wait 1", "show"));
        string[] moved = board(run("tap 10", "wait 1", "show"));

        string[] reopened = board(run("click ButtonOptions", "click ButtonMenu", "wait 1", "click ButtonPlay", "wait 1", "show"));
        Assert.Equal(moved, reopened);

        string[] undone = board(run("click ButtonPowerupUndo", "wait 2", "show"));
        // Undo brings back the grid and the score line; the queue line (index 4) is not compared.
        Assert.Equal(before.Take(4), undone.Take(4));
        Assert.Equal(before[5], undone[5]);
    }

    [Fact]
    public void restartWithYesGivesAFreshBoardAndQueueAndNoKeepsTheGame()
    {
        play();
        PuzzleGameManager.Instance.setTileAtGridSpace(2, 0);
        PuzzleGameManager.Instance.palette[0].init(new[] { 2, 4 });
        string[] played = board(run("tap 1", "wait 1", "show"));

        // DialogButton0 declines the restart, so the board is unchanged.
        Assert.Equal(played, board(run("click ButtonOptions", "click ButtonRestart", "wait 1", "click DialogButton0", "wait 1", "show")));

        string[] fresh = board(run("click ButtonRestart", "wait 1", "click DialogButton1", "wait 1", "show"));
        Assert.Equal(new[] { ". . . .", ". . . .", ". . . .", ". . . ." }, fresh.Take(4).ToArray());
        // Splitting by spaces leaves "queue:" plus two values, e.g. "queue: 1 2" gives three
        // parts, so a fresh game queues two tiles.
        Assert.Equal(2, fresh[4].Split(' ').Length - 1);
        Assert.StartsWith("score: 0 ", fresh[5]);
        // After the restart, the saved undo stack begins again at its start marker.
        Assert.Contains("undo1~<start>|", PlayerDataManager.Instance.securePlayerData.previousSavedGrid);
    }
}
