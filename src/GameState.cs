/// <summary>
/// The global state of a round held in GameStats.
/// </summary>
public enum GameState
{
    Idle,
    Playing,
    Paused,
    GameOver
}
