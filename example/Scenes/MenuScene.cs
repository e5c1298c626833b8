/*
 * Builds the Menu scene. SceneKit.Basics provides the canvas and the dialog root, and a content
 * root is added under the canvas. Each helper places its buttons on the content root and its
 * popups (theme shop, language, more-apps loading) under the dialog root. Each button's behaviour
 * comes from the component added to it and the fields set here: the scene to open, the panel to
 * show, the language key or the widget method to call. The headstart drawer comes from
 * GameScene.Headstart in its large layout.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The Menu scene: MainMenuManager with its logos, every menu button (play, tutorial, headstart,
    /// Facebook options and log-out, language with its popup, sound, achievements and leaderboards
    /// overlays, theme shop, more apps / Twitter / Facebook page, debug) and the friends'
    /// leaderboard panel with its scroll snap and log-in button.
    /// </summary>
    public static class MenuScene
    {
        public static void Build()
        {
            RectTransform dialogRoot;
            RectTransform ui = SceneKit.Basics(out dialogRoot);
            RectTransform content = SceneKit.ContentRoot("MenuContent", ui);

            Logo(content);
            MainButtons(content, dialogRoot);
            Social(content);
            Leaderboard(content);
            Language(content, dialogRoot);
            CrossPromo(content, dialogRoot);
        }

        /// <summary>MainMenuManager: the English logo and the other one with its sub text (TextMeshProUGUI).</summary>
        static void Logo(Transform content)
        {
            RectTransform group = Ui.Rect("MenuElements", content, 0f, 0f, 1080f, 1920f);
            MainMenuManager menu = group.gameObject.AddComponent<MainMenuManager>();
            menu.logoEng = Ui.Panel("LogoEng", group, 0f, 720f, 800f, 300f, Color.white, "logo_eng").rectTransform;
            menu.logoNonEng = Ui.Panel("LogoNonEng", group, 0f, 720f, 800f, 300f, Color.white, "logo_non_eng").rectTransform;
            // Both logos share one position. The non-English logo starts inactive, and because the
            // sub text is its child, the sub text is hidden and shown along with it.
            menu.logoNonEngSubText = Ui.Rect("LogoNonEngSubText", menu.logoNonEng, 0f, -160f, 800f, 80f);
            LocalizedText sub = menu.logoNonEngSubText.gameObject.AddComponent<LocalizedText>();
            sub.key = "LabelLogoSub";
            // The LocalizedText and the TextMeshProUGUI it fills sit on the same object, with
            // LabelLogoSub as the key.
            sub.labelTMP = menu.logoNonEngSubText.gameObject.AddComponent<TextMeshProUGUI>();
            menu.logoNonEng.gameObject.SetActive(false);
        }

        /// <summary>Play, tutorial, headstart, theme shop, sound, debug.</summary>
        static void MainButtons(Transform content, Transform dialogRoot)
        {
            SharedPanels.GoTo("ButtonPlay", content, 0f, 420f, "LabelPlay", AppConfig.SCENE_NAME_GAME);
            Ui.Btn<ButtonTutorial>("ButtonTutorial", content, -340f, 260f, "LabelTutorial");
            // Passing false builds the large headstart drawer, unlike the mini one on the results
            // panel.
            GameScene.Headstart(content, 0f, 260f, false);

            // Each scene builds its own shop popup under its own dialog root.
            PopupPanel shop = SharedPanels.ThemeShop(dialogRoot);
            ButtonThemeShop themeShop = Ui.Btn<ButtonThemeShop>("ButtonThemeShop", content, 340f, 260f, "LabelThemeShop");
            themeShop.themeShopPanel = shop;

            SharedPanels.SoundToggle(content, -340f, 100f);
            SharedPanels.DebugButton(content, 340f, -880f, dialogRoot, false);
        }

        /// <summary>Facebook options and log-out, invite, achievements and leaderboards overlays.</summary>
        static void Social(Transform content)
        {
            ButtonFacebookOptions fb = Ui.Btn<ButtonFacebookOptions>("ButtonFacebookOptions", content, 0f, 100f, null);
            // FACEBOOK and the other brand captions are fixed strings, not localization keys.
            Ui.Caption(fb, "FACEBOOK");
            Ui.Btn<ButtonFacebookLogout>("ButtonFacebookLogout", content, 340f, 100f, "LabelLogout");
            ButtonInviteFriends invite = Ui.Btn<ButtonInviteFriends>("ButtonInviteFriends", content, -340f, -60f, "LabelInvite");
            invite.inviteImage = Ui.Spr("invite_image");
            // Only this invite button sets isMainLBFooterButton; the leaderboard's AddFriends
            // prefab leaves it at its default.
            invite.isMainLBFooterButton = true;

            ButtonOSGameOverlay achievements = Ui.Btn<ButtonOSGameOverlay>("ButtonAchievements", content, 0f, -60f, "LabelAchievements");
            achievements.overlay = ButtonOSGameOverlay.OverlayType.ACHIEVEMENTS;
            ButtonOSGameOverlay leaderboards = Ui.Btn<ButtonOSGameOverlay>("ButtonLeaderboards", content, 340f, -60f, "LabelLeaderboard");
            leaderboards.overlay = ButtonOSGameOverlay.OverlayType.LEADERBOARDS;
        }

        /// <summary>
        /// The friends' leaderboard: LeaderboardScrollPanel over a paged scroll (pages made from
        /// Prefabs/UI/LeaderboardPage), its bullets, the message panel and ButtonFacebookLogin.
        /// </summary>
        static void Leaderboard(Transform content)
        {
            Image frame = Ui.Panel("LeaderboardPanel", content, 0f, -540f, 1000f, 560f, Ui.Rgb(0x212F3D), "leaderboard_bg");
            LeaderboardScrollPanel board = frame.gameObject.AddComponent<LeaderboardScrollPanel>();
            Ui.LocLabel("Title", frame.transform, "LabelLeaderboard", 0f, 240f, 600f, 70f, 40);

            // The 900 by 420 here matches the size of Prefabs/UI/LeaderboardPage, the prefab the
            // pages are made from.
            board.scrollSnap = Ui.ScrollSnap("LeaderboardScroll", frame.transform, -10f, 900f, 420f, 1, -250f);

            // The message panel and the login button both sit at the frame's centre; the panel
            // starts hidden.
            board.messagePanel = Ui.Panel("MessagePanel", frame.transform, 0f, 0f, 900f, 300f, Ui.Rgb(0x2C3E50));
            board.messageText = Ui.Label("MessageText", board.messagePanel.transform, string.Empty, 0f, 0f, 860f, 260f, 36);
            board.messagePanel.gameObject.SetActive(false);
            board.loginButton = Ui.Btn<ButtonFacebookLogin>("ButtonFacebookLogin", frame.transform, 0f, 0f, "LabelLogin");
            board.loadingIcon = Ui.Spr("icon_loading");
        }

        /// <summary>ButtonLanguage shows the current language and opens the popup of ButtonLanguage_&lt;name&gt;.</summary>
        static void Language(Transform content, Transform dialogRoot)
        {
            PopupPanel popup = Ui.Popup("LanguagePopup", dialogRoot, 800f, 1300f);
            Transform list = popup.transform;
            Ui.LocLabel("Title", list, "LabelLanguage", 0f, 560f, 600f, 100f, 56);
            // keys and captions are parallel arrays matched by index. Each caption is the
            // language's own name, so it is not localized. The buttons step down 150 from y 380:
            // English at 380, German at −370.
            string[] keys = { "English", "SimplifiedChinese", "TraditionalChinese", "Korean", "Japanese", "German" };
            string[] captions = { "ENGLISH", "简体中文", "繁體中文", "한국어", "日本語", "Deutsch" };
            for (int i = 0; i < keys.Length; i++)
            {
                ButtonLanguageSelect select = Ui.Btn<ButtonLanguageSelect>("ButtonLanguage_" + keys[i], list, 0f, 380f - i * 150f, null);
                Ui.Caption(select, captions[i]);
                // The button stores the key, not the caption it shows.
                select.languageKey = keys[i];
            }
            Ui.Closes(popup, 340f, 560f);

            ButtonLanguage language = Ui.Btn<ButtonLanguage>("ButtonLanguage", content, 0f, -880f, null);
            language.languagePanel = popup;
            // The caption starts empty; the button keeps it as buttonLabel to show the current
            // language.
            language.buttonLabel = Ui.Caption(language, string.Empty);
        }

        /// <summary>DrararioWidget: more apps (with its loading popup), Twitter and Facebook page.</summary>
        static void CrossPromo(Transform content, Transform dialogRoot)
        {
            PopupPanel loading = Ui.Popup("MoreAppsLoaderPopup", dialogRoot, 600f, 300f);
            Ui.LocLabel("Text", loading.transform, "LabelLoading", 0f, 0f, 560f, 200f, 48);

            DrararioWidget widget = Ui.Obj("DrararioWidget", content).AddComponent<DrararioWidget>();
            widget.moreAppsLoaderPanel = loading;
            // These buttons name the widget's methods as strings, so each string must match a
            // DrararioWidget method name exactly.
            Ui.Btn("ButtonMoreApps", content, -340f, -880f, "LabelMoreApps", widget, "OnMoreAppClicked");
            Ui.Caption(Ui.Btn("ButtonTwitter", content, -340f, -180f, null, widget, "OnTwitterClicked"), "TWITTER");
            Ui.Caption(Ui.Btn("ButtonFacebookPage", content, 340f, -180f, null, widget, "OnFacebookClicked"), "FACEBOOK PAGE");
            // The logo button gets no caption.
            Ui.Btn("ButtonDrariVoLogo", content, 0f, -180f, null, widget, "OnDrariVoLogoClicked");
        }
    }
}
