/// <summary>
/// The power-ups of a round. The order matters: power-up buttons pass the value as an int to
/// PuzzleGameManager.enterPowerupMode(int), and saved grids store the name.
/// </summary>
public enum GamePowerUp
{
    NONE,
    BOMB,
    CLONE,
    REFRESH,
    UNDO
}
