/// <summary>
/// The eight neighbours of a grid cell that PuzzleGameManager samples for matches.
/// </summary>
public enum GameDirection
{
    NORTH,
    SOUTH,
    EAST,
    WEST,
    NORTHEAST,
    NORTHWEST,
    SOUTHEAST,
    SOUTHWEST
}
