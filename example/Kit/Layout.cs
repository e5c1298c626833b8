using UnityEngine;

namespace Example
{
    /// <summary>
    /// Where the board and the HUD sit. The camera is 10 world units tall on a 1080×1920 canvas,
    /// so one world unit is 192 canvas units.
    /// </summary>
    public static class Layout
    {
        public const float PixelsPerUnit = 192f;
        public const float CellSpacing = 1.3f;

        /// <summary>World position of cell 0 (top-left); GridManager lays cells right and down from it.</summary>
        public static readonly Vector3 BoardOrigin = new Vector3(-1.95f, 2.45f, 0f);

        /// <summary>World positions of the two queue slots under the board.</summary>
        public static readonly Vector3 QueueFront = new Vector3(0f, -3.4f, 0f);
        public static readonly Vector3 QueueNext = new Vector3(1.3f, -3.4f, 0f);

        /// <summary>Power-up buttons in the order bomb, clone, refresh, undo, along the bottom.</summary>
        public static readonly float[] PowerupX = { -360f, -120f, 120f, 360f };
        public const float PowerupY = -840f;

        /// <summary>Canvas position over cell id of the 4-wide board.</summary>
        public static Vector2 CellOnCanvas(int id)
        {
            int x = id % 4;
            int y = id / 4;
            return new Vector2((BoardOrigin.x + x * CellSpacing) * PixelsPerUnit, (BoardOrigin.y - y * CellSpacing) * PixelsPerUnit);
        }
    }
}
