using UnityEngine;

namespace Example
{
    /// <summary>
    /// The board's prefabs: Prefabs/Game/Puzzles/TouchTrigger, …/Tile, …/TileColourBank and
    /// Prefabs/Game/AudioBank.
    /// </summary>
    public static class PuzzlePrefabs
    {
        public static void Register()
        {
            EngineHost.RegisterPrefab("Prefabs/Game/Puzzles/TouchTrigger", TouchTrigger);
            EngineHost.RegisterPrefab("Prefabs/Game/Puzzles/Tile", Tile);
            EngineHost.RegisterPrefab("Prefabs/Game/Puzzles/TileColourBank", () => ColourBank(0));
            EngineHost.RegisterPrefab("Prefabs/Game/AudioBank", AudioBank);
        }

        /// <summary>
        /// A board cell: a 1.2-unit box collider on the trigger layer (what EventManager's mask
        /// sees) and the checkerboard mask sprite LoadTheme colours.
        /// </summary>
        static GameObject TouchTrigger()
        {
            GameObject go = Ui.Obj("TouchTrigger");
            go.layer = Ui.TriggerLayer;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1.2f, 1.2f);
            TouchTrigger trigger = go.AddComponent<TouchTrigger>();
            trigger.mask = Ui.SpriteObj("Mask", go.transform, Color.gray, "grid_box", 1);
            return go;
        }

        /// <summary>
        /// A tile: outer and inner sprites and the value label (TextMesh, which brings its renderer,
        /// and the game's SortingLayer on the default layer). No collider: touches go to the cell under it.
        /// </summary>
        static GameObject Tile()
        {
            GameObject go = Ui.Obj("Tile");
            SpriteRenderer outer = go.AddComponent<SpriteRenderer>();
            outer.sprite = Ui.Spr("tile_outer");
            outer.sortingOrder = 11;
            Tile tile = go.AddComponent<Tile>();
            tile.spriteRenderer = outer;
            tile.innerSpriteRenderer = Ui.SpriteObj("Inner", go.transform, Color.white, "tile_inner", 12);
            tile.mask = 1 << Ui.TriggerLayer;

            GameObject label = Ui.Obj("Label", go.transform);
            tile.tileLabel = label.AddComponent<TextMesh>();
            label.AddComponent<global::SortingLayer>().sortLayerOrder = 13;
            return go;
        }

        /// <summary>A TileColourBank with theme themeId's colours (the prefab uses theme 0's).</summary>
        public static GameObject ColourBank(int themeId)
        {
            GameObject go = Ui.Obj("TileColourBank");
            TileColourBank bank = go.AddComponent<TileColourBank>();
            bank.colorList = ThemePrefabs.TileColours(themeId);
            bank.innerWidth = 0.87f;
            return go;
        }

        static GameObject AudioBank()
        {
            GameObject go = Ui.Obj("AudioBank");
            AudioBank bank = go.AddComponent<AudioBank>();
            bank.gameJingle = new AudioClip("game_jingle", 30f);
            bank.sfxTilePlacement = Clip("sfx_tile_placement");
            bank.sfxCombineNormal = Clip("sfx_combine_normal");
            bank.sfxCombineSpecial1 = Clip("sfx_combine_special1");
            bank.sfxCombineSpecial2 = Clip("sfx_combine_special2");
            bank.sfxNoMoreMoves = Clip("sfx_no_more_moves");
            bank.sfxPowerupModeEntered = Clip("sfx_powerup_mode_entered");
            bank.sfxPowerupActivatedBomb = Clip("sfx_powerup_bomb");
            bank.sfxPowerupActivatedClone = Clip("sfx_powerup_clone");
            bank.sfxPowerupActivatedRefresh = Clip("sfx_powerup_refresh");
            bank.uiGenericButton = Clip("ui_generic_button");
            bank.uiResults1 = Clip("ui_results1");
            bank.uiResults2 = Clip("ui_results2");
            return go;
        }

        static AudioClip Clip(string name)
        {
            return new AudioClip(name, 0.5f);
        }
    }
}
