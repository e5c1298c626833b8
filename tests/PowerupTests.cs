/*
 * Checks the bomb, clone, refresh and undo power-ups, the milestone rewards and the themes
 * unlocked by merging, each starting from a plain game that startGame lays out. Cells are
 * addressed by the same ids that tap commands use. cell returns a cell's tile value, with 0 for an
 * empty cell, and queue returns the palette's queued values in order. Power-up counts and
 * milestone values are read from SecurePlayerData through casts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerupTests : HostTest
{
    /// <summary>
    /// gm and data are set by startGame, so each test calls it before anything else.
    /// </summary>
    private PuzzleGameManager gm;
    private SecurePlayerData data;

    // Starts a game past the tutorial (PuzzleGameManager.Start plays the tutorial game while
    // playerData.isTutorialComplete is false), lays the given tiles (cell, value pairs), sets the
    // queue and saves the grid as a move would, so undo has it.
    private void startGame(int[] tiles, int[] queue, bool givePowerups = true)
    {
        PlayerDataManager.Instance.playerData.isTutorialComplete = true;
        run("click ButtonPlay", "wait 1");
        gm = PuzzleGameManager.Instance;
        data = PlayerDataManager.Instance.securePlayerData;
        if (givePowerups)
        {
            gm.resetPowerups();
        }
        // tiles holds cell and value pairs, so each step moves two entries forward, and
        // setTileAtGridSpace takes the value first and then the cell.
        for (int i = 0; i < tiles.Length; i += 2)
        {
            gm.setTileAtGridSpace(tiles[i + 1], tiles[i]);
        }
        gm.palette[0].init(queue);
        // Saving the grid the way a move does gives undo this layout to return to.
        gm.saveGridLayout(false, true);
    }

    private static int cell(int id)
    {
        Tile t = GridManager.Instance.getTriggerFromId(id).tile;
        return t != null ? t.tileValue : 0;
    }

    private int[] queue()
    {
        return gm.palette[0].tileQueue.Select(t => t.tileValue).ToArray();
    }

    [Fact]
    public void bombRemovesTheTappedTileSpendsOneAndIsUndoable()
    {
        startGame(new[] { 6, 5, 9, 3 }, new[] { 1, 2 });

        // an empty cell: nothing blown, the bomb stays armed
        run("click ButtonPowerupBomb", "tap 0", "wait 1");
        Assert.Equal(1, (int)data.powerupBombCount);

        run("tap 6", "wait 1");
        Assert.Equal(0, cell(6));
        Assert.Equal(3, cell(9));
        Assert.Equal(0, (int)data.powerupBombCount);
        // With no bombs left, the power-up button is not interactable.
        Assert.Contains("not interactable", run("click ButtonPowerupBomb"));

        // Undo restores the bombed 5 and refunds the bomb, and using undo takes its count from 3
        // to 2.
        run("click ButtonPowerupUndo", "wait 2");
        Assert.Equal(5, cell(6));
        Assert.Equal(1, (int)data.powerupBombCount);
        Assert.Equal(2, (int)data.powerupUndoCount);
    }

    [Fact]
    public void cloneCopiesTheTappedTileToTheQueueFront()
    {
        startGame(new[] { 6, 5 }, new[] { 1, 2 });

        run("click ButtonPowerupClone", "tap 0", "wait 1");
        Assert.Equal(new[] { 1, 2 }, queue());

        run("tap 6", "wait 1");
        // The clone puts 5 at the front of the queue and leaves the tapped tile on the board.
        Assert.Equal(new[] { 5, 1, 2 }, queue());
        Assert.Equal(5, cell(6));
        Assert.Equal(0, (int)data.powerupCloneCount);

        run("click ButtonPowerupUndo", "wait 2");
        Assert.Equal(1, queue()[0]);
        Assert.Equal(1, (int)data.powerupCloneCount);
    }

    [Fact]
    public void refreshRerollsTheQueueFromValuesNextToEmptyCells()
    {
        // 4 and 5 are beyond what a fresh board spawns (1 or 2): only the board's weighting gives them
        startGame(new[] { 5, 4, 10, 5 }, new[] { 1, 1 });

        run("click ButtonPowerupRefresh", "wait 2");
        Assert.Equal(2, queue().Length);
        // Both rerolled values are 4 or 5, values that only the board's weighting can produce.
        Assert.All(queue(), v => Assert.Contains(v, new[] { 4, 5 }));
        Assert.Equal(0, (int)data.powerupRefreshCount);
        Assert.Contains("not interactable", run("click ButtonPowerupRefresh"));

        run("click ButtonPowerupUndo", "wait 2");
        Assert.Equal(new[] { 1, 1 }, queue());
        Assert.Equal(1, (int)data.powerupRefreshCount);
    }

    [Fact]
    public void undoTakesBackUpToThreeMovesMergesIncluded()
    {
        startGame(new int[0], new[] { 1, 1, 2, 2, 1 }, false);

        // nothing to undo yet: the count is kept
        run("click ButtonPowerupUndo", "wait 1");
        Assert.Equal(3, (int)data.powerupUndoCount);

        // the second 1 merges with the first into a 2 on cell 1
        run("tap 0", "wait 1", "tap 1", "wait 1", "tap 12", "wait 1", "tap 15", "wait 1");
        Assert.Equal(new[] { 0, 2, 2, 2 }, new[] { cell(0), cell(1), cell(12), cell(15) });
        Assert.Equal(6, gm.gameStats.score);

        // Three undos take back the moves on 15, 12 and 1, leaving the first 1 on cell 0, the
        // queue starting with 1 again and the score at 0.
        run("click ButtonPowerupUndo", "wait 2", "click ButtonPowerupUndo", "wait 2", "click ButtonPowerupUndo", "wait 2");
        Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { cell(0), cell(1), cell(12), cell(15) });
        Assert.Equal(1, queue()[0]);
        Assert.Equal(0, gm.gameStats.score);
        // All three uses are spent, so the button is disabled even though one move is still left
        // to undo.
        Assert.Contains("not interactable", run("click ButtonPowerupUndo"));
    }

    [Fact]
    public void firstMilestoneGrantsThreePowerupsAfterTheFillAnimationThenOneAtRandomAndTheNextFillsWithScore()
    {
        startGame(new[] { 0, 6, 10, 13 }, new[] { 6, 13, 1 }, false);

        // 6 on 6 makes the first 7: milestone 1
        run("tap 1", "wait 1");
        Assert.True(gm.isMatchResolvingInProgress);
        run("tap 15", "wait 1");
        // A tap made during the fill is ignored, so cell 15 stays empty.
        Assert.Equal(0, cell(15));
        Assert.Contains("not interactable", run("click ButtonPowerupBomb"));

        run("wait 3");
        Assert.False(gm.isMatchResolvingInProgress);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { (int)data.powerupBombCount, (int)data.powerupCloneCount, (int)data.powerupRefreshCount });
        Assert.True(gm.powerupButtonBomb.button.IsInteractable());

        // 13 on 13 makes a 14, 7 past the first milestone: the next one gives a single power-up
        run("tap 11", "wait 5");
        Assert.Equal(2, (int)data.currentMilestoneId);
        Assert.Equal(4, data.powerupBombCount + data.powerupCloneCount + data.powerupRefreshCount);
        Assert.Equal(0f, (float)data.currentMilestoneVal);

        // two 1+1 merges of 6 points each fill the meter by the points, added once each
        int score = gm.gameStats.score;
        gm.setTileAtGridSpace(1, 3);
        gm.setTileAtGridSpace(1, 12);
        gm.palette[0].init(new[] { 1, 1, 2 });
        // Each queued 1 lands next to a laid 1 and merges, adding 6 points; the meter rises by the
        // same 12 as the score, so no point is counted twice.
        run("tap 2", "wait 1", "tap 13", "wait 1");
        Assert.Equal(score + 12, gm.gameStats.score);
        Assert.Equal(12f, (float)data.currentMilestoneVal);
    }

    [Fact]
    public void mergingPast14OwnsTheme2AndPast20Theme7WithANotification()
    {
        // Cell 0 holds a 14 and cell 10 a 20, with a 14, a 20 and a 1 queued.
        startGame(new[] { 0, 14, 10, 20 }, new[] { 14, 20, 1 }, false);
        // The shop shows an objective overlay on theme 2 while it is not owned.
        Assert.Contains(run("click ButtonThemeShop", "wait 1", "texts"), l => l.Contains("ButtonTheme_2/Preview/overlay"));
        run("back", "wait 1");

        run("tap 1", "wait 1");
        Assert.True(PlayerDataManager.Instance.isThemeOwned(2));
        Assert.False(PlayerDataManager.Instance.isThemeOwned(7));
        Assert.Contains(run("texts"), l => l.Contains("NotificationBar") && l.EndsWith(": New theme unlocked!"));
        // the shop shows the owned theme without its objective
        string[] shop = run("click ButtonThemeShop", "wait 1", "texts");
        Assert.DoesNotContain(shop, l => l.Contains("ButtonTheme_2/Preview/overlay"));
        Assert.Contains(shop, l => l.Contains("ButtonTheme_7/Preview/overlay"));
        run("back", "wait 1");

        // The wait lets the first merge settle before the 20 is placed next to cell 10's 20.
        run("wait 5", "tap 11", "wait 1");
        Assert.True(PlayerDataManager.Instance.isThemeOwned(7));

        // Both themes are still owned after a restart, so their ownership was saved.
        restartHost();
        Assert.True(PlayerDataManager.Instance.isThemeOwned(2) && PlayerDataManager.Instance.isThemeOwned(7));
    }
}
