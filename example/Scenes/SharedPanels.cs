using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Pieces that more than one scene holds: the theme shop popup, the debug panel, the sound
    /// toggle and the go-to-scene button.
    /// </summary>
    public static class SharedPanels
    {
        /// <summary>Theme ids with their card kind, in ThemeManager.Theme order.</summary>
        static readonly ButtonThemePack.ThemePackCategory[] cardKinds =
        {
            ButtonThemePack.ThemePackCategory.Free,         // 0 Default
            ButtonThemePack.ThemePackCategory.Premium,      // 1 DefaultDark, the free "classic"
            ButtonThemePack.ThemePackCategory.Unlockable,   // 2 IceMidnight, past 14
            ButtonThemePack.ThemePackCategory.Premium,      // 3 Honey
            ButtonThemePack.ThemePackCategory.Premium,      // 4 Sakura
            ButtonThemePack.ThemePackCategory.Premium,      // 5 Dusk
            ButtonThemePack.ThemePackCategory.Premium,      // 6 Royal
            ButtonThemePack.ThemePackCategory.Unlockable,   // 7 PinkSnow, past 20
            ButtonThemePack.ThemePackCategory.Premium,      // 8 Ocean
        };

        const float PageWidth = 960f;

        /// <summary>
        /// The theme shop: ThemePickerPanel over a paged scroll (three cards a page, bullets under
        /// it), the cards ButtonTheme_0 … ButtonTheme_8, ButtonVipBundle and ButtonRestorePurchases.
        /// </summary>
        public static PopupPanel ThemeShop(Transform dialogRoot)
        {
            PopupPanel popup = Ui.Popup("ThemeShopPopup", dialogRoot, 1000f, 1700f);
            Transform content = popup.transform;
            Ui.LocLabel("Title", content, "LabelThemeShop", 0f, 760f, 800f, 100f, 60);

            ThemePickerPanel picker = content.gameObject.AddComponent<ThemePickerPanel>();
            picker.iconPadlock = Ui.Spr("icon_padlock");
            picker.iconTick = Ui.Spr("icon_tick");
            picker.scrollSnap = Ui.ScrollSnap("ThemeScroll", content, 250f, PageWidth, 700f, 3, -150f);

            for (int id = 0; id < cardKinds.Length; id++)
            {
                float x = (id / 3) * PageWidth - PageWidth + (id % 3 - 1) * 310f;
                ThemeCard(picker.scrollSnap.ScreensContainer, id, cardKinds[id], x);
            }

            ButtonVipBundle vip = Ui.Btn<ButtonVipBundle>("ButtonVipBundle", content, 0f, -350f, "LabelVipBundle");
            Ui.Size(vip, 800f, 200f);
            vip.themeId = 99;
            vip.priceLabel = Ui.Label("Price", vip.transform, string.Empty, 280f, 0f, 200f, 80f, 40);
            vip.priceTickImage = Ui.Panel("Tick", vip.transform, 280f, 0f, 80f, 80f, Color.white, "icon_tick");
            picker.vipBundleButton = vip;

            Ui.Btn<ButtonRestorePurchases>("ButtonRestorePurchases", content, 0f, -580f, "LabelRestore");
            Ui.Closes(popup, 420f, 760f);
            return popup;
        }

        static void ThemeCard(Transform parent, int id, ButtonThemePack.ThemePackCategory kind, float x)
        {
            ButtonThemePack card = Ui.Btn<ButtonThemePack>("ButtonTheme_" + id, parent, x, 0f, null);
            Ui.Size(card, 290f, 560f);
            card.themeId = id;
            card.category = kind;
            card.previewImage = Ui.Panel("Preview", card.transform, 0f, 120f, 260f, 166f, ThemePrefabs.Hsv(0.1f * id, 0.5f, 0.9f), "theme_preview_" + id);
            card.themeNameLabel = Ui.Label("Name", card.transform, string.Empty, 0f, -20f, 260f, 70f, 32);
            card.defaultCtaSprite = Ui.Spr("cta_default");
            card.selectedCtaSprite = Ui.Spr("cta_selected");
            card.ctaButton = Ui.Panel("Cta", card.transform, 0f, -200f, 240f, 100f, Color.white, "cta_default");
            card.ctaLabel = Ui.Label("CtaLabel", card.ctaButton.transform, string.Empty, 0f, 0f, 220f, 90f, 36);
            card.ctaIcon = Ui.Panel("CtaIcon", card.ctaButton.transform, 0f, 0f, 64f, 64f, Color.white, "icon_tick");
        }

        /// <summary>The sound toggle (ButtonToggleAudio on the SFX setting), its image showing on or off.</summary>
        public static void SoundToggle(Transform parent, float x, float y)
        {
            ButtonToggleAudio toggle = Ui.Btn<ButtonToggleAudio>("ButtonSFX", parent, x, y, "LabelSound");
            toggle.audioType = AudioType.SFX;
            toggle.buttonImage = toggle.GetComponent<Image>();
            toggle.imageOn = Ui.Spr("icon_sound_on");
            toggle.imageOff = Ui.Spr("icon_sound_off");
        }

        /// <summary>A ButtonGoToScene: the generic click sound, then MainLoader swaps to scene.</summary>
        public static void GoTo(string name, Transform parent, float x, float y, string caption, string scene)
        {
            Ui.Btn<ButtonGoToScene>(name, parent, x, y, caption).goToScene = scene;
        }

        /// <summary>
        /// ButtonDebug (carrying ButtonDebug, so its methods can be sent to it by name) opens the
        /// debug panel, whose buttons call one ButtonDebug method each. Only in a development build
        /// (the setting DEVELOPMENT_BUILD=1), as a release build has no debug UI.
        /// </summary>
        public static void DebugButton(Transform parent, float x, float y, Transform dialogRoot, bool inGame)
        {
            if (System.Environment.GetEnvironmentVariable("DEVELOPMENT_BUILD") != "1")
            {
                return;
            }
            PopupPanel panel = Ui.Popup("DebugPopup", dialogRoot, 900f, 1600f);
            Transform content = panel.transform;
            Ui.LocLabel("Title", content, "LabelDebug", 0f, 720f, 600f, 100f, 56);

            string[][] rows =
            {
                new[] { "ButtonDebugTutorial", "TUTORIAL", "OnTutorialClick", null },
                new[] { "ButtonDebugResetTutorial", "RESET TUTORIAL", "OnTutorialFlagReset", null },
                new[] { "ButtonDebugUnlockThemes", "ALL THEMES", "OnAllThemesUnlocked", null },
                new[] { "ButtonDebugRemoveThemes", "NO THEMES", "OnAllThemesRemove", null },
                new[] { "ButtonDebugAdSuite", "AD SUITE", "OnAdMediationShow", null },
                new[] { "ButtonDebugConsume", "CONSUME", "OnAndroidConsumePurchase", null },
                new[] { "ButtonDebugNonFatal", "NON-FATAL", "crashlyticsThrowNonFatal", null },
                new[] { "ButtonDebugCrash", "CRASH", "crashlyticsCrash", null },
                new[] { "ButtonDebugSceneTest", "TEST", "OnGoToScene", "Test" },
                new[] { "ButtonDebugSceneBenchmark", "BENCHMARK", "OnGoToScene", "Benchmark03" },
                new[] { "ButtonDebugSceneMenu", "MENU", "OnGoToScene", AppConfig.SCENE_NAME_MENU },
            };
            float y0 = 560f;
            for (int i = 0; i < rows.Length; i++)
            {
                string[] row = rows[i];
                if (!inGame && row[2] == "OnTutorialClick")
                {
                    continue;   // needs the Game scene's PuzzleGameManager
                }
                ButtonDebug debug = Ui.Btn<ButtonDebug>(row[0], content, (i % 2 == 0) ? -200f : 200f, y0 - (i / 2) * 150f, null, row[2], row[3]);
                Ui.Caption(debug, row[1]);
            }
            Ui.Closes(panel, 380f, 720f);

            Ui.Opens("ButtonDebug", parent, x, y, "LabelDebug", panel).gameObject.AddComponent<ButtonDebug>();
        }
    }
}
