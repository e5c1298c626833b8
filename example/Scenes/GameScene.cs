/*
 * Builds the Game scene's object tree and stores on the PuzzleGameManager the parts it works with.
 * Build gets the canvas and dialog root from SceneKit.Basics. Each helper then adds one area and
 * assigns its pieces to the manager's fields: World adds the grid, queue, touch routing and effect
 * pool, then come the HUD's scores, power-ups and meter, the shop and options popups under the
 * dialog root, and finally the round-end and screenshot objects directly on the canvas. The
 * round-end and share objects are created inactive, so the scene opens without them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The Game scene: PuzzleGameManager, the 4×4 GridManager, the Palette with two queue slots,
    /// EventManager, the four power-up buttons, reward meter, score labels, options popup, close-ads
    /// button, theme shop, results panel, ThemeParticlePooler and the share camera.
    /// </summary>
    public static class GameScene
    {
        public static void Build()
        {
            RectTransform dialogRoot;
            RectTransform ui = SceneKit.Basics(out dialogRoot);
            PuzzleGameManager gm = Ui.Obj("PuzzleGameManager").AddComponent<PuzzleGameManager>();
            // The manager keeps the canvas's CanvasGroup, so the canvas SceneKit.Basics returns
            // must already carry one; otherwise GetComponent gives null here.
            gm.mainUiCanvas = ui.GetComponent<CanvasGroup>();

            World(gm);
            RectTransform hud = SceneKit.ContentRoot("HUD", ui);
            Scores(gm, hud);
            Powerups(gm, hud);
            Meter(gm, hud);
            // The shop panel is made before ShopButtons because the shop button needs a reference
            // to it.
            PopupPanel shop = SharedPanels.ThemeShop(dialogRoot);
            ShopButtons(gm, hud, shop);
            Options(gm, hud, dialogRoot);
            // These two are built last and hang from the canvas itself rather than the HUD content
            // root.
            GameOver(gm, ui);
            Share(gm, ui);
        }

        /// <summary>
        /// The world objects under a content root (LoadTheme reaches the cells and tiles): the grid,
        /// the queue, touch routing (through the main camera) and the effect pool.
        /// </summary>
        static void World(PuzzleGameManager gm)
        {
            GameObject world = Ui.Obj("GameWorld");
            // The tag must match exactly, space included; the grid, palette, event manager and
            // pooler are all created under this object.
            world.tag = "Content Root";

            GridManager grid = Ui.Obj("GridManager", world.transform).AddComponent<GridManager>();
            // Cells are laid out under Board, which sits at Layout.BoardOrigin, with
            // Layout.CellSpacing between them; a gridSize of 4 by 4 gives sixteen cells.
            grid.gridParent = Ui.Obj("Board", world.transform, Layout.BoardOrigin.x, Layout.BoardOrigin.y);
            grid.gridSize = new Vector2(4f, 4f);
            grid.gridSpacing = Layout.CellSpacing;

            Palette palette = Ui.Obj("Palette", world.transform).AddComponent<Palette>();
            palette.gameManager = gm;
            // Slot 0 holds the front piece and slot 1 the next one, so their order in this array
            // matters.
            palette.queueContainers = new Transform[]
            {
                Ui.Obj("QueueSlot0", palette.transform, Layout.QueueFront.x, Layout.QueueFront.y).transform,
                Ui.Obj("QueueSlot1", palette.transform, Layout.QueueNext.x, Layout.QueueNext.y).transform,
            };
            // The manager takes an array of palettes; this scene gives it exactly one.
            gm.palette = new Palette[] { palette };

            EventManager events = Ui.Obj("EventManager", world.transform).AddComponent<EventManager>();
            // Only the trigger layer's bit is set, so touches are tested against that layer alone;
            // a layer index of 8, for example, would give 1 << 8 = 256.
            events.layerMask = 1 << Ui.TriggerLayer;

            Ui.Obj("ThemeParticlePooler", world.transform).AddComponent<ThemeParticlePooler>();
        }

        static void Scores(PuzzleGameManager gm, Transform hud)
        {
            Ui.LocLabel("ScoreTitle", hud, "LabelScore", -250f, 900f, 300f, 60f, 32);
            gm.scoreLabel = Ui.Label("ScoreLabel", hud, "0", -250f, 835f, 400f, 90f, 72);
            Ui.LocLabel("BestTitle", hud, "LabelBest", 250f, 900f, 300f, 60f, 32);
            gm.bestScoreLabel = Ui.Label("BestScoreLabel", hud, "0", 250f, 835f, 400f, 90f, 72);
        }

        /// <summary>The four power-up buttons, siblings under one bar (they dim each other).</summary>
        static void Powerups(PuzzleGameManager gm, Transform hud)
        {
            // The bar spans the whole 1080×1920 canvas at its centre, so Layout.PowerupX and
            // PowerupY are canvas coordinates, the same ones the tutorial uses to place its
            // power-up highlights.
            RectTransform bar = Ui.Rect("PowerupBar", hud, 0f, 0f, 1080f, 1920f);
            // Slots 0 to 2 (bomb, clone, refresh) match the power-up numbers the tutorial steps
            // press; undo takes slot 3.
            gm.powerupButtonBomb = Powerup(bar, "ButtonPowerupBomb", GamePowerUp.BOMB, 0);
            gm.powerupButtonClone = Powerup(bar, "ButtonPowerupClone", GamePowerUp.CLONE, 1);
            gm.powerupButtonRefresh = Powerup(bar, "ButtonPowerupRefresh", GamePowerUp.REFRESH, 2);
            gm.powerupButtonUndo = Powerup(bar, "ButtonPowerupUndo", GamePowerUp.UNDO, 3);
        }

        static PowerupButton Powerup(Transform bar, string name, GamePowerUp kind, int slot)
        {
            PowerupButton p = Ui.Btn<PowerupButton>(name, bar, Layout.PowerupX[slot], Layout.PowerupY, null);
            Ui.Size(p, 200f, 200f);
            p.powerup = kind;
            p.button = p.GetComponent<Button>();
            // The sprite name is the enum name in lower case, so GamePowerUp.BOMB loads icon_bomb;
            // a new power-up needs a sprite named the same way.
            p.icon = Ui.Panel("Icon", p.transform, 0f, 0f, 140f, 140f, Color.white, "icon_" + kind.ToString().ToLower());
            // The counter sits at the top-right of the 200×200 button, 70 right and 70 up from its
            // centre, and starts hidden and empty.
            p.counter = Ui.Label("Counter", p.transform, string.Empty, 70f, 70f, 100f, 60f, 36);
            p.counter.gameObject.SetActive(false);
            return p;
        }

        /// <summary>
        /// The reward meter: a slider (0 to 1), the star, three reward icons parked off screen, the
        /// input dimmer and its own canvas (brought in front while it plays).
        /// </summary>
        static void Meter(PuzzleGameManager gm, Transform hud)
        {
            RectTransform rt = Ui.Rect("RewardMeter", hud, 0f, 740f, 900f, 80f);
            RewardMeter meter = rt.gameObject.AddComponent<RewardMeter>();
            meter.parentCanvas = rt.gameObject.AddComponent<Canvas>();
            // The slider is 800 wide, so its right end is at x 400 and the star at x 430 sits just
            // past it.
            meter.meter = Ui.Rect("Meter", rt, 0f, 0f, 800f, 40f).gameObject.AddComponent<Slider>();

            meter.starIcon = Ui.Panel("StarIcon", rt, 430f, 0f, 100f, 100f, Color.white, "star_lowres");
            meter.altStarIconHiRes = Ui.Spr("star_hires");
            meter.rewardIcon = new List<Image>();
            for (int i = 0; i < 3; i++)
            {
                // x 8000 puts the three reward icons far off screen, and they also start inactive;
                // they are added to the list in order 0, 1, 2.
                Image icon = Ui.Panel("RewardIcon" + i, rt, 8000f, 0f, 140f, 140f, Color.white, "icon_reward");
                icon.gameObject.SetActive(false);
                meter.rewardIcon.Add(icon);
            }
            // y −740 cancels the meter's own +740, so the dimmer is centred on the canvas and
            // covers all of it; alpha 0.01 keeps it almost invisible.
            meter.dimmer = Ui.Panel("InputDimmer", rt, 0f, -740f, 1080f, 1920f, new Color(0f, 0f, 0f, 0.01f));
            meter.dimmer.gameObject.SetActive(false);
            // Both lists start empty rather than null, so entries can be added without a null
            // check.
            meter.rewardedPowerup = new List<GamePowerUp>();
            meter.targetPowerupButton = new List<PowerupButton>();
            gm.rewardMeter = meter;
        }

        /// <summary>ButtonThemeShop opens the shop; ButtonCloseAds offers ad removal, then the shop.</summary>
        static void ShopButtons(PuzzleGameManager gm, Transform hud, PopupPanel shop)
        {
            ButtonThemeShop themeShop = Ui.Btn<ButtonThemeShop>("ButtonThemeShop", hud, -360f, 630f, "LabelThemeShop");
            Ui.Size(themeShop, 260f, 80f);
            themeShop.themeShopPanel = shop;

            ButtonCloseAds closeAds = Ui.Btn<ButtonCloseAds>("ButtonCloseAds", hud, 360f, -960f, "LabelRemoveAds");
            Ui.Size(closeAds, 300f, 80f);
            // The close-ads button is given the shop button, not the panel; the manager also keeps
            // a reference to it.
            closeAds.buttonThemeShop = themeShop;
            gm.closeAdsButton = closeAds;
        }

        /// <summary>ButtonOptions opens the options popup: restart, tutorial, sound, debug, menu.</summary>
        static void Options(PuzzleGameManager gm, Transform hud, Transform dialogRoot)
        {
            // Items run down from the title at y 560 in steps of 160 (380, 220, 60, −100, −260);
            // the close button at (340, 560) sits near the top-right of the 800×1300 popup.
            PopupPanel options = Ui.Popup("OptionsPopup", dialogRoot, 800f, 1300f);
            Transform content = options.transform;
            Ui.LocLabel("Title", content, "LabelOptions", 0f, 560f, 600f, 100f, 56);
            Ui.Btn<ButtonRestartGame>("ButtonRestart", content, 0f, 380f, "LabelRestart");
            Ui.Btn<ButtonTutorial>("ButtonTutorial", content, 0f, 220f, "LabelTutorial");
            SharedPanels.SoundToggle(content, 0f, 60f);
            SharedPanels.DebugButton(content, 0f, -100f, dialogRoot, true);
            SharedPanels.GoTo("ButtonMenu", content, 0f, -260f, "LabelMainMenu", AppConfig.SCENE_NAME_MENU);
            Ui.Closes(options, 340f, 560f);
            // The manager gets the panel itself; the HUD button created below only opens it.
            gm.optionsPanel = options;

            Button open = Ui.Opens("ButtonOptions", hud, 360f, 630f, "LabelOptions", options);
            Ui.Size(open, 260f, 80f);
        }

        /// <summary>
        /// The end of a round: the out-of-moves panel, the white flash and the results panel
        /// (blurb, screenshot, celebration effects, share, headstart, restart, menu).
        /// </summary>
        static void GameOver(PuzzleGameManager gm, Transform ui)
        {
            RectTransform outOfMoves = Ui.Rect("OutOfMovesPanel", ui, 0f, 0f, 1080f, 1920f);
            // The manager gets this panel's CanvasGroup; the panel has a half-transparent black
            // image and starts inactive.
            gm.outOfMovesPanel = outOfMoves.gameObject.AddComponent<CanvasGroup>();
            Ui.Img(outOfMoves.gameObject, new Color(0f, 0f, 0f, 0.5f));
            Ui.LocLabel("Text", outOfMoves, "LabelOutOfMoves", 0f, 0f, 900f, 160f, 72);
            outOfMoves.gameObject.SetActive(false);

            // The flash starts fully transparent and inactive.
            gm.gameOverWhiteFlash = Ui.Panel("GameOverWhiteFlash", ui, 0f, 0f, 1080f, 1920f, new Color(1f, 1f, 1f, 0f));
            gm.gameOverWhiteFlash.gameObject.SetActive(false);

            // x 3000 places the results panel well to the right of the 1080-wide canvas, and it is
            // deactivated as well, so it is out of view until it is moved and shown.
            Image panel = Ui.Panel("GameOverPanel", ui, 3000f, 0f, 1080f, 1920f, Ui.Rgb(0x1B2631), "results_bg");
            Transform p = panel.transform;
            gm.gameOverPanel = panel.rectTransform;
            gm.gameOverResultsBlurb = Ui.Label("ResultsBlurb", p, string.Empty, 0f, 760f, 1000f, 140f, 88);
            gm.screenshotImage = Ui.Rect("Screenshot", p, 0f, 220f, 800f, 800f).gameObject.AddComponent<RawImage>();
            gm.gameOverCelebrationEfx1 = Ui.Obj("CelebrationEfx1", p).AddComponent<ParticleSystem>();
            gm.gameOverCelebrationEfx2 = Ui.Obj("CelebrationEfx2", p).AddComponent<ParticleSystem>();
            Ui.Btn<ButtonShareScreenshot>("ButtonShareScreenshot", p, -250f, -360f, "LabelShare");
            Headstart(p, 250f, -360f, true);
            ButtonRestartGame restart = Ui.Btn<ButtonRestartGame>("ButtonRestart", p, -250f, -560f, "LabelRestart");
            // Unlike the restart in the options popup, this one skips the confirmation dialog.
            restart.suppressConfirmationDialog = true;
            SharedPanels.GoTo("ButtonMenu", p, 250f, -560f, "LabelMainMenu", AppConfig.SCENE_NAME_MENU);
            panel.gameObject.SetActive(false);
        }

        /// <summary>
        /// The headstart drawer (Menu has the large one, the results panel the mini one): the
        /// button grows to show the offer; a second press plays the rewarded ad.
        /// </summary>
        public static void Headstart(Transform parent, float x, float y, bool mini)
        {
            // This is public because MenuScene builds its large drawer with the same code; the
            // mini flag chooses between the two.
            ButtonHeadstart hs = Ui.Btn<ButtonHeadstart>("ButtonHeadstart", parent, x, y, "LabelHeadstart");
            Ui.Size(hs, 540f, 128f);
            hs.isMiniVersion = mini;
            Transform t = hs.transform;
            // The 107-high image band sits inside the 128-high button; the large-arrow group and
            // the text band start at alpha 0, so at first only the small arrow and the label show.
            hs.imageBandRectTransform = Ui.Rect("ImageBand", t, 0f, 0f, 540f, 107f);
            RectTransform large = Ui.Rect("Large", hs.imageBandRectTransform, 0f, 0f, 160f, 160f);
            hs.largeCanvasGroup = large.gameObject.AddComponent<CanvasGroup>();
            hs.largeCanvasGroup.alpha = 0f;
            hs.smallArrow = Ui.Panel("SmallArrow", hs.imageBandRectTransform, 0f, 0f, 60f, 60f, Color.white, "arrow_small").rectTransform;
            hs.largeArrow = Ui.Panel("LargeArrow", large, 270f, 0f, 120f, 120f, Color.white, "arrow_large").rectTransform;
            // The text band is centred 100 below the button's centre, outside the button's own
            // height.
            RectTransform textBand = Ui.Rect("TextBand", t, 0f, -100f, 540f, 120f);
            hs.textBandCanvasGroup = textBand.gameObject.AddComponent<CanvasGroup>();
            hs.textBandCanvasGroup.alpha = 0f;
            Ui.LocLabel("Info", textBand, "LabelHeadstartInfo", 0f, 0f, 520f, 110f, 28);
            hs.alertBadge = Ui.Panel("AlertBadge", t, 250f, 50f, 60f, 60f, Ui.Rgb(0xE74C3C), "badge_alert");
        }

        /// <summary>
        /// What the screenshot is taken of: the share camera (off until the capture) and the two
        /// hidden canvases with the score labels.
        /// </summary>
        static void Share(PuzzleGameManager gm, Transform ui)
        {
            // The share camera and both hidden canvases start inactive.
            gm.shareCam = Ui.Obj("ShareCamera").AddComponent<Camera>();
            gm.shareCam.gameObject.SetActive(false);

            RectTransform bg = Ui.Rect("ShareBackgroundCanvasHidden", ui, 0f, 0f, 1080f, 1920f);
            gm.shareBackgroundCanvasHidden = bg.gameObject.AddComponent<Canvas>();
            Ui.Img(bg.gameObject, Ui.Rgb(0x1B2631));
            bg.gameObject.SetActive(false);

            RectTransform front = Ui.Rect("ShareCanvasHidden", ui, 0f, 0f, 1080f, 1920f);
            gm.shareCanvasHidden = front.gameObject.AddComponent<Canvas>();
            // These copies of the score labels sit at y 810, 25 below the HUD's at 835, on a
            // canvas of their own.
            gm.shareScoreLabel = Ui.Label("ShareScoreLabel", front, "0", -250f, 810f, 400f, 90f, 72);
            gm.shareBestScoreLabel = Ui.Label("ShareBestScoreLabel", front, "0", 250f, 810f, 400f, 90f, 72);
            front.gameObject.SetActive(false);
        }
    }
}
