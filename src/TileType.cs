/// <summary>
/// The kind of a tile; every tile the game makes is NORMAL.
/// </summary>
public enum TileType
{
    NORMAL
}
