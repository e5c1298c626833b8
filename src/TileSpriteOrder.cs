/// <summary>
/// Drawing layers a tile can be put on with Tile.modifySpriteOrderByLayer.
/// </summary>
public enum TileSpriteOrder
{
    DEFAULT,
    BELOW_DEFAULT_1,
    PALETTE,
    PALETTE_TOP_1
}
