using System.Linq;
using Xunit;

/// <summary>
/// The rules the moves rest on, driven through the Game scene's objects: tiles put on the board
/// and the queue set through PuzzleGameManager and Palette, then host taps and clicks.
/// </summary>
public class GameRulesTests : HostTest
{
    private PuzzleGameManager game
    {
        get { return PuzzleGameManager.Instance; }
    }

    private SecurePlayerData saved
    {
        get { return PlayerDataManager.Instance.securePlayerData; }
    }

    /// <summary>Marks the tutorial done (the flag TutorialManager sets) so Play opens a plain game.</summary>
    private void play()
    {
        PlayerDataManager.Instance.playerData.isTutorialComplete = true;
        run("click ButtonPlay", "wait 1");
    }

    private void put(int value, params int[] cells)
    {
        foreach (int cell in cells)
        {
            game.setTileAtGridSpace(value, cell);
        }
    }

    private void queue(params int[] values)
    {
        game.palette[0].init(values);
    }

    /// <summary>The board rows, queue, score and power-up lines of `show`.</summary>
    private string[] show()
    {
        return run("show").Skip(1).Take(7).ToArray();
    }

    private string[] rows()
    {
        return show().Take(4).ToArray();
    }

    [Fact]
    public void equalNeighboursMergeAlongTheFourLinesAtDistanceOneButNotAcrossTheBoardsEdge()
    {
        play();
        put(2, 1, 6, 10, 8);    // N, E, SE, SW of cell 5
        put(2, 7, 13, 3);       // two cells away in a line, or off the lines
        put(1, 0);              // NW, not equal
        queue(2, 2);

        run("tap 5", "wait 1");
        Assert.Equal(new[] { "1 . . 2", ". 3 . 2", ". . . .", ". 2 . ." }, rows());

        // cell 4 starts a row: cell 3 (west by id) and cell 7 (south-west by id) are not its neighbours
        run("tap 4", "wait 1");
        Assert.Equal(new[] { "1 . . 2", "2 3 . 2", ". . . .", ". 2 . ." }, rows());
    }

    [Fact]
    public void mergesChainAndEachLinkScoresByValueTileCountAndChainDepth()
    {
        play();
        put(2, 0);
        put(3, 1);
        put(4, 9, 10);
        put(5, 7);              // two cells away: the chain stops at 5
        queue(2, 1);

        run("tap 5", "wait 2");
        Assert.Equal(new[] { ". . . .", ". 5 . 5", ". . . .", ". . . ." }, rows());
        // ceil(10 * (1 + 0.3 (value - 1)) * (1 + 0.3 (tiles - 3)) * (1 + 0.4 (depth - 1))):
        // 2+2 -> 3 at depth 0 gives 7, 3+3 -> 4 at depth 1 gives 14, 4+4+4 -> 5 at depth 2 gives 31
        Assert.Equal(7 + 14 + 31, game.gameStats.score);
        Assert.Equal(5, game.gameStats.highestTileValue);
    }

    [Fact]
    public void theSavedGameReadsBackIntoTheSameSaveString()
    {
        play();
        put(6, 0);
        put(2, 5);
        queue(6, 3, 2);
        run("tap 1", "wait 3", "tap 6", "wait 1", "click ButtonPowerupBomb", "tap 5", "wait 1");
        string before = saved.previousSavedGrid;
        Assert.Contains("lastpowused~BOMB|mileid~1|", before);

        restartHost();
        play();
        game.saveGridLayout();
        Assert.Equal(before, saved.previousSavedGrid);
    }

    [Fact]
    public void spawnedValuesFollowTheHighestTileAndTheLowTilesLeft()
    {
        play();
        Palette palette = game.palette[0];
        System.Func<int[]> draw = () => Enumerable.Range(0, 300).Select(i => palette.getRandomTileValue()).ToArray();

        game.highestTileValueOnGrid = 4;
        Assert.Equal(new[] { 1, 2 }, draw().Distinct().OrderBy(v => v).ToArray());

        game.highestTileValueOnGrid = 10;
        int[] mid = draw();
        Assert.Equal(1, mid.Min());
        Assert.Equal(7, mid.Max());

        // past 12 with no tile below 5 left, fresh tiles come from 5 to 13
        put(16, 0);
        put(6, 1);
        queue(8, 9);
        game.highestTileValueOnGrid = 16;
        int[] high = draw();
        Assert.Equal(5, high.Min());
        Assert.Equal(13, high.Max());

        // while a 3 is left, nothing below it comes
        put(3, 2);
        int[] low = draw();
        Assert.Equal(3, low.Min());
        Assert.Equal(12, low.Max());
    }
}
