/*
 * Drives the host through its text commands (click, tap, wait, back, show, texts, buttons) and
 * checks menus, dialogs, popups, language, audio, the debug panel, saved data, small animation
 * scripts and the follow camera, both from the lines each command prints and from live engine
 * objects. Every test starts from HostTest's fresh boot in the menu over an empty data folder.
 * restartHost boots again over that same folder, so a check made after a restart shows what was
 * written to disk rather than what was only held in memory. skipTutorial is called before Play
 * wherever a plain game is wanted.
 */
using System.Linq;
using DG.Tweening;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAndUiTests : HostTest
{
    /// <summary>Marks the tutorial done (PlayerData.isTutorialComplete), so Play starts a plain game.</summary>
    void skipTutorial()
    {
        // Setting the flag alone is enough for the next Play; the save below also keeps it across
        // a later restartHost.
        PlayerDataManager.Instance.playerData.isTutorialComplete = true;
        PlayerDataManager.Instance.savePlayerData();
    }

    /// <summary>
    /// The data folder starts empty, so the first Play opens the tutorial game.
    /// </summary>
    [Fact]
    public void tutorialPlaysOnTheFirstGameThenAgainFromItsButton()
    {
        run("click ButtonPlay", "wait 1");
        // Tweens run at 0.3 of their speed while the tutorial is on and go back to 1 once it ends.
        Assert.Equal(0.3f, DOTween.timeScale);
        // No taps are sent: waiting alone carries the tutorial through all its steps, and show
        // then prints the board rows, one of which holds the 7 it ends on.
        string[] lines = run("wait 42", "show");
        Assert.Equal(16, TutorialManager.Instance.currentStep);   // past the last of the 15 steps
        Assert.False(TutorialManager.Instance.gameObject.activeSelf);
        Assert.Equal(1f, DOTween.timeScale);
        Assert.True(printed(lines, "analytics: Tutorial Complete"));
        Assert.Contains(". 7 . .", lines);

        // After a restart the flag can only come from the save written when the tutorial
        // completed.
        restartHost();
        Assert.True(PlayerDataManager.Instance.playerData.isTutorialComplete);
        // NO keeps the menu; YES reloads the game with the tutorial.
        lines = run("click ButtonTutorial", "wait 0.5", "click DialogButton0", "wait 0.5");
        Assert.False(printed(lines, "scene: Game"));
        lines = run("click ButtonTutorial", "wait 0.5", "click DialogButton1", "wait 1", "show");
        Assert.True(printed(lines, "scene: Game"));
        Assert.Equal(0.3f, DOTween.timeScale);
        // The tutorial game always deals the same queue, so its first printed queue line is
        // compared in full.
        Assert.Equal("queue: 1 1 2 2 2 1 2", lines.First(l => l.StartsWith("queue:")));
    }

    [Fact]
    public void dialogsStackDimAndReturnThePressedButtonAndBackClosesTheTopOne()
    {
        int pressed = -1;
        string pressedText = null;
        bool singleClosed = false;
        // The callback receives the pressed button's index and text; pressed stays -1 until it
        // runs.
        DialogManager.Instance.showMessageDualButtons("Dual", "body", "NO", "YES", (i, t) => { pressed = i; pressedText = t; });
        DialogManager.Instance.showMessage("Single", "body", () => singleClosed = true);
        // The Single dialog opened second lies on top, and texts prints only the top dialog's
        // title, not the Dual one below.
        string[] lines = run("wait 1", "texts");
        Assert.Equal(2, DialogManager.Instance.getDialogCount());
        Assert.Contains(lines, l => l.EndsWith("/Title: Single"));
        Assert.DoesNotContain(lines, l => l.EndsWith("/Title: Dual"));
        GameObject dimmer = find("DialogDimmer");
        // The dimmer's alpha is compared to two decimal places, and blocksRaycasts shows it
        // catches the pointer.
        Assert.Equal(0.78f, dimmer.GetComponent<Image>().color.a, 2);
        Assert.True(dimmer.GetComponent<CanvasGroup>().blocksRaycasts);

        // back presses the top dialog's button 0 and shows the one below
        lines = run("back", "wait 1", "texts");
        // back pressed the Single dialog's button, so only its close callback ran and the Dual
        // callback has not been called yet.
        Assert.True(singleClosed);
        Assert.Equal(-1, pressed);
        Assert.Contains(lines, l => l.EndsWith("/Title: Dual"));

        run("click DialogButton1", "wait 1");
        Assert.Equal(1, pressed);
        Assert.Equal("YES", pressedText);
        Assert.Equal(0, DialogManager.Instance.getDialogCount());
        // Once the last dialog closes, the dimmer is deactivated and stops catching the pointer.
        Assert.False(dimmer.activeSelf);
        Assert.False(dimmer.GetComponent<CanvasGroup>().blocksRaycasts);

        // back with nothing open does nothing
        lines = run("back", "wait 0.5");
        // Engine log lines are filtered out; only the two echoed commands remain, showing back
        // printed nothing when no dialog was open.
        Assert.Equal(new[] { "> back", "> wait 0.5" }, lines.Where(l => !l.StartsWith("log: ")).ToArray());
        Assert.Equal(0, DialogManager.Instance.getDialogCount());

        // a manager made in a scene without a dimmer still shows and closes a dialog
        Object.DestroyImmediate(dimmer);
        // With the manager destroyed, DialogManager.Instance has to yield a new manager, and that
        // scene has no dimmer.
        Object.DestroyImmediate(DialogManager.Instance.gameObject);
        // singleClosed is still true from earlier, so finding it false afterwards proves this
        // dialog's close callback ran.
        DialogManager.Instance.showMessage("Plain", "body", () => singleClosed = false);
        run("wait 1", "click DialogButton0", "wait 1");
        Assert.False(singleClosed);
        Assert.Equal(0, DialogManager.Instance.getDialogCount());
    }

    [Fact]
    public void popupsShowHideAndTheBackKeyClosesTheDialogOverThemFirst()
    {
        // A hidden popup's button cannot be pressed.
        Assert.Contains("no receiver", run("click ButtonLanguage_German"));
        Assert.Equal("English", PlayerDataManager.Instance.playerData.settingLanguage);

        run("click ButtonLanguage", "wait 0.5");
        // After half a second the popup has faded fully in.
        Assert.Equal(1f, find("LanguagePopup").GetComponent<CanvasGroup>().alpha);
        run("click ButtonClose", "wait 0.5");
        Assert.False(shown("LanguagePopup"));

        skipTutorial();
        // Restart in the options popup opens a confirm dialog on top of it.
        run("click ButtonPlay", "wait 1", "click ButtonOptions", "wait 0.5", "click ButtonRestart", "wait 0.5");
        // The first back closes only the dialog and leaves the options popup open; the second back
        // closes the popup.
        run("back", "wait 0.5");
        Assert.Equal(0, DialogManager.Instance.getDialogCount());
        Assert.True(shown("OptionsPopup"));
        run("back", "wait 0.5");
        Assert.False(shown("OptionsPopup"));
    }

    [Fact]
    public void aShownDialogTakesThePointerFromTheButtonsAndTheBoardUnderIt()
    {
        // ButtonFacebookOptions opens a dialog, and while it is shown, clicking a menu button
        // reports blocked and opens no shop.
        Assert.Contains("blocked", run("click ButtonFacebookOptions", "wait 0.5", "click ButtonThemeShop", "wait 0.5"));
        Assert.False(shown("ThemeShopPopup"));
        run("click DialogButton0", "wait 1", "click ButtonThemeShop", "wait 0.5");
        Assert.True(shown("ThemeShopPopup"));

        skipTutorial();
        run("click ButtonPlay", "wait 1", "click ButtonOptions", "wait 0.5", "click ButtonRestart", "wait 0.5");
        // run returns the echoed "> tap 0" and "> show" first, so index 2 is the top board row,
        // still empty because the dialog swallowed the tap.
        Assert.Equal(". . . .", run("tap 0", "show")[2]);
        run("click DialogButton0", "wait 1", "tap 0");
        // Here index 1 is the top row, since this run echoes only "> show".
        Assert.NotEqual(". . . .", run("show")[1]);
    }

    [Fact]
    public void languageIsSavedAndTextsFontLogoAndCrossPromoFollowIt()
    {
        // Boot must print no missing-font warning for the default language.
        Assert.DoesNotContain(EngineHost.Lines, l => l.Contains("Cannot find font asset"));
        string[] lines = run("click ButtonLanguage", "wait 0.5", "click ButtonLanguage_German", "wait 0.5", "texts");
        Assert.Contains("UI Root/MenuContent/ButtonPlay/Label: SPIELEN", lines);
        Assert.Contains("UI Root/MenuContent/ButtonLanguage/Label: Deutsch", lines);
        Assert.False(shown("LanguagePopup"));
        // German still shows the English logo; Korean below switches to the non-English logo and
        // sets its subtitle in the Korean font.
        Assert.True(shown("LogoEng"));

        lines = run("click ButtonLanguage", "wait 0.5", "click ButtonLanguage_Korean", "wait 0.5", "texts");
        Assert.Contains("UI Root/MenuContent/ButtonPlay/Label: 플레이", lines);
        Assert.Contains("UI Root/MenuContent/ButtonLanguage/Label: 한국어", lines);
        Assert.Equal("SDF_Korean", find("LogoNonEngSubText").GetComponent<TextMeshProUGUI>().font.name);
        Assert.True(shown("LogoNonEng"));
        Assert.False(shown("LogoEng"));
        // The cross-promo banner is loaded in the Korean flavour, chosen by the _ko file suffix.
        Assert.Contains(lines, l => l.StartsWith("log: Palantir: Loading banner") && l.EndsWith("_ko.png"));

        restartHost();
        // The restart shows the chosen language was saved and applied again at boot.
        Assert.Equal("Korean", LocalizationManager.Instance.getLanguage());
        Assert.True(shown("LogoNonEng"));
        skipTutorial();
        Assert.Contains("UI Root/HUD/ButtonOptions/Label: 옵션", run("click ButtonPlay", "wait 1", "texts"));
    }

    [Fact]
    public void soundToggleFlipsAndSavesTheSettingAndOneShotsAndTheGamesAmbientLoopFollowIt()
    {
        AudioClip click = AudioManager.Instance.getAudioBank().uiGenericButton;
        ButtonToggleAudio toggle = find("ButtonSFX").GetComponent<ButtonToggleAudio>();
        run("click ButtonSFX");
        Assert.False(PlayerDataManager.Instance.playerData.settingSFX);
        Assert.Same(toggle.imageOff, toggle.GetComponent<Image>().sprite);
        // With sound effects off, playOneShot returns null instead of something that plays.
        Assert.Null(AudioManager.playOneShot(click));
        skipTutorial();
        run("click ButtonPlay", "wait 1");
        // The game's ambient loop does not start while sound effects are off.
        Assert.False(AudioManager.Instance.getDedicatedClipChannel(AudioManager.DedicatedLoopId.AMBIENT).isPlaying);

        restartHost();
        Assert.False(PlayerDataManager.Instance.playerData.settingSFX);
        run("click ButtonSFX");
        Assert.True(PlayerDataManager.Instance.playerData.settingSFX);
        // With the setting back on, one-shots return a non-null result and the game scene starts
        // the ambient loop.
        Assert.NotNull(AudioManager.playOneShot(click));
        run("click ButtonPlay", "wait 1");
        Assert.True(AudioManager.Instance.isDedicatedClipPlaying(AudioManager.DedicatedLoopId.AMBIENT));
    }

    [Fact]
    public void debugPanelButtonsDoWhatTheirScriptsSay()
    {
        // Without DEVELOPMENT_BUILD set, the debug button is not among the listed buttons.
        Assert.DoesNotContain("ButtonDebug", run("buttons"));
        restartAsDevelopmentBuild();
        // In a development build the debug panel stays hidden until ButtonDebug opens it, so its
        // buttons have no receiver at first.
        Assert.Contains("no receiver", run("click ButtonDebugAdSuite"));
        run("click ButtonDebug", "wait 0.5", "click ButtonDebugUnlockThemes");
        SecurePlayerData data = PlayerDataManager.Instance.securePlayerData;
        // All eight themes, ids 0 to 7, become owned, and VIP and ad removal are switched on.
        Assert.True(Enumerable.Range(0, 8).All(PlayerDataManager.Instance.isThemeOwned));
        Assert.True((bool)data.vipStatus && (bool)data.adsDisabled);

        run("click ButtonDebugRemoveThemes");
        data = PlayerDataManager.Instance.securePlayerData;
        // Removing themes leaves only theme 0 and clears both flags.
        Assert.Equal(new[] { 0 }, data.themes.Select(t => (int)t).ToArray());
        Assert.False((bool)data.vipStatus || (bool)data.adsDisabled);

        string[] lines = run("click ButtonDebugAdSuite", "click ButtonDebugConsume", "click ButtonDebugResetTutorial");
        Assert.True(printed(lines, "ad: mediation test suite"));
        Assert.True(printed(lines, "store: consume android.test.purchased"));
        // After a restart, the tutorial reset and the theme removal are both read back from disk.
        restartHost();
        Assert.False(PlayerDataManager.Instance.playerData.isTutorialComplete);
        Assert.Equal(new[] { 0 }, PlayerDataManager.Instance.securePlayerData.themes.Select(t => (int)t).ToArray());

        // In the game the tutorial button starts the tutorial over and closes the options.
        skipTutorial();
        // roundsPlayed is raised first, so seeing it back at 0 shows the in-game tutorial button
        // resets it.
        PlayerDataManager.Instance.securePlayerData.roundsPlayed = 4;
        run("click ButtonPlay", "wait 1", "click ButtonOptions", "wait 0.5", "click ButtonDebug", "wait 0.5", "click ButtonDebugTutorial", "wait 1");
        Assert.Equal(0, (int)PlayerDataManager.Instance.securePlayerData.roundsPlayed);
        Assert.True(TutorialManager.Instance.gameObject.activeInHierarchy);
        Assert.False(shown("OptionsPopup"));
        Assert.True(printed(run("click ButtonDebugSceneBenchmark"), "scene: Benchmark03"));
    }

    [Fact]
    public void dataManagerSavesXmlThroughPlayerPrefsAndEncryptionRoundTrips()
    {
        PlayerData saved = new PlayerData();
        saved.settingLanguage = "Japanese";
        // The name holds XML special characters, so the round trip checks they are escaped and
        // read back intact.
        saved.facebookName = "Ana <&> Bo";
        DataManager.Save("testData", saved);
        // ForceSaveData writes the pending data out before the restart drops everything held in
        // memory.
        DataManager.ForceSaveData();
        restartHost();
        PlayerData loaded = DataManager.Load<PlayerData>("testData");
        Assert.Equal("Japanese", loaded.settingLanguage);
        Assert.Equal("Ana <&> Bo", loaded.facebookName);
        DataManager.Delete("testData");
        // Once the key is deleted, Load returns null.
        Assert.Null(DataManager.Load<PlayerData>("testData"));

        // The text mixes accented, Korean and markup characters to check the round trip keeps
        // every character.
        string text = "héllo 한국어 <14>";
        string secret = DataManager.Encrypt(text);
        Assert.NotEqual(text, secret);
        Assert.Equal(text, DataManager.Decrypt(secret));
        // The key is this install's own: it lasts a restart, and a fresh install cannot read the text.
        restartHost();
        Assert.Equal(text, DataManager.Decrypt(secret));
        DataManager.DeleteAll();
        string read = null;
        try { read = DataManager.Decrypt(secret); } catch (System.Security.Cryptography.CryptographicException) { }
        Assert.NotEqual(text, read);
    }

    [Fact]
    public void scrollSnapSpinnerPointerAndHighlighterAnimateAsTheirScriptsSay()
    {
        run("click ButtonThemeShop", "wait 0.5");
        HorizontalScrollSnap snap = find("ThemeScroll").GetComponent<HorizontalScrollSnap>();
        run("click ThemeScroll GoScreenLeft", "wait 2");
        Assert.Equal(2, snap.getCurrentScreenIndex());
        Assert.InRange(snap.ScreensContainer.localPosition.x, -961f, -959f);   // the snap stops within one unit
        Image[] bullets = snap.BulletContainer.GetComponentsInChildren<Image>();
        // Bullet alphas are rounded to one decimal before the comparison.
        Assert.Equal(new[] { 0.6f, 1f, 0.6f }, bullets.Select(b => (float)System.Math.Round(b.color.a, 1)).ToArray());
        run("click ThemeScroll GoScreenRight", "wait 2", "click ThemeScroll GoScreenRight", "wait 2");
        Assert.Equal(1, snap.getCurrentScreenIndex());

        Transform stage = find("MenuContent").transform;
        IconSpinner spinner = Ui.Rect("Spinner", stage).gameObject.AddComponent<IconSpinner>();
        spinner.spinIcon = spinner.gameObject;
        spinner.to = new Vector3(0f, 0f, 90f);
        spinner.duration = 1f;
        run("wait 0.5");
        Assert.InRange(spinner.transform.localRotation.eulerAngles.z, 42f, 46f);   // 90° a second
        run("wait 1");
        float stopped = spinner.transform.localRotation.eulerAngles.z;
        run("wait 1");
        // The spin lasts one second, so once it is over the angle stays put.
        Assert.Equal(stopped, spinner.transform.localRotation.eulerAngles.z);

        // A world target at a quarter of the view above the camera's centre.
        Transform target = Ui.Obj("Target", null, 0f, 2.5f).transform;
        ScreenPointer pointer = Ui.Rect("Pointer", stage).gameObject.AddComponent<ScreenPointer>();
        pointer.pointType = ScreenPointer.PointerType.POINT_AT;
        pointer.pointToTarget = target;
        pointer.worldCam = Camera.main;
        pointer.canvasRect = (RectTransform)stage;
        pointer.obj = new[] { Ui.Rect("Hand", pointer.transform).gameObject };
        run("wait 0.75");
        // After 0.75 s the pointer's anchored position equals the target's place on the canvas.
        Assert.Equal(new Vector2(0f, 480f), ((RectTransform)pointer.transform).anchoredPosition);
        // The hand child's y offset is compared in whole units.
        Assert.Equal(-16f, pointer.obj[0].transform.localPosition.y, 0);

        // The highlighter pulses in real time while the tutorial slows tweens.
        DOTween.timeScale = 0.5f;
        Image glow = Ui.Panel("Glow", stage, 0f, 0f, 100f, 100f, Color.white);
        glow.gameObject.AddComponent<TutorialHighlighter>();
        run("wait 0.25");
        Assert.Equal(135f, glow.rectTransform.sizeDelta.x, 0);
        run("wait 0.25");
        Assert.Equal(100f, glow.rectTransform.sizeDelta.x, 0);
    }

    [Fact]
    public void cameraFollowStaysInsideTheLevelAndClickButtonsRemoveOrSwapScenes()
    {
        // Each entry holds x, y, width and height; a wall of width 1 centred at x = 10 has its
        // inner face at 9.5, and the same holds on all four sides.
        float[][] walls = { new[] { -10f, 0f, 1f, 20f }, new[] { 10f, 0f, 1f, 20f }, new[] { 0f, -10f, 20f, 1f }, new[] { 0f, 10f, 20f, 1f } };
        foreach (float[] w in walls)
        {
            GameObject wall = Ui.Obj("Wall", null, w[0], w[1]);
            // The camera takes its bounds from colliders tagged LevelExtent.
            wall.tag = "LevelExtent";
            wall.AddComponent<BoxCollider2D>().size = new Vector2(w[2], w[3]);
        }
        Transform target = Ui.Obj("Hero").transform;
        GameObject camObj = Ui.Obj("FollowCam", null, 0f, 0f);
        camObj.transform.position = new Vector3(0f, 0f, -10f);
        Camera cam = camObj.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5f;
        CameraFollow follow = camObj.AddComponent<CameraFollow>();
        follow.target = target;
        follow.uiRootCanvasRect = Ui.Rect("Canvas", null, 0f, 0f, 1080f, 1920f);
        follow.leftHudGroup = Ui.Rect("LeftHud", null, 0f, 0f, 0f, 0f);
        follow.rightHudGroup = Ui.Rect("RightHud", null, 0f, 0f, 0f, 0f);
        // The first wait lets the camera set up before the target moves.
        run("wait 0.1");
        target.position = new Vector3(3f, 2f, 0f);
        run("wait 0.1");
        // Inside the bounds the camera follows the target exactly and keeps its own z of -10.
        Assert.Equal(new Vector3(3f, 2f, -10f), camObj.transform.position);
        target.position = new Vector3(100f, -100f, 0f);
        run("wait 0.1");
        Vector2 extent = follow.getCamExtents();
        // With the target far outside, the camera's right edge (position plus half extent) stops
        // at the inner face 9.5 and its bottom edge at -9.5.
        Assert.Equal(9.5f, camObj.transform.position.x + extent.x, 3);
        Assert.Equal(-9.5f, camObj.transform.position.y - extent.y, 3);
        // the same level moved wholly right of and above the origin
        foreach (GameObject wall in EngineHost.AllObjects().Where(go => go.name == "Wall"))
        {
            wall.transform.position += new Vector3(30f, 30f, 0f);
        }
        // The walls have moved, so the bounds are read again; the inner left face becomes -9.5 +
        // 30 = 20.5 and the top face 9.5 + 30 = 39.5.
        follow.recalcBounds();
        target.position = new Vector3(0f, 100f, 0f);
        run("wait 0.1");
        Assert.Equal(20.5f, camObj.transform.position.x - extent.x, 3);
        Assert.Equal(39.5f, camObj.transform.position.y + extent.y, 3);

        GameObject self = Ui.Obj("SelfDestroy");
        // With no obj set, the button destroys its own object; the Hider below instead deactivates
        // the panel it is given.
        self.AddComponent<ButtonDestroyOnClick>();
        GameObject panel = Ui.Obj("Panel");
        ButtonDestroyOnClick hider = Ui.Obj("Hider").AddComponent<ButtonDestroyOnClick>();
        hider.obj = panel;
        hider.isDisableInstead = true;
        run("wait 0.1", "click SelfDestroy", "click Hider");
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(self == null);
        Assert.False(panel.activeSelf);
        Assert.True(hider != null);

        skipTutorial();
        Assert.True(printed(run("click ButtonPlay", "wait 0.5"), "scene: Game"));
        Assert.True(printed(run("click ButtonOptions", "wait 0.5", "click ButtonMenu", "wait 0.5"), "scene: Menu"));
    }

    [Fact]
    public void demoScenesShowTheirDialogsTimedMessageAndLabels()
    {
        restartAsDevelopmentBuild();
        string[] lines = run("click ButtonDebug", "wait 0.5", "click ButtonDebugSceneTest", "wait 1.5", "texts");
        Assert.True(printed(lines, "scene: Test"));
        Assert.Contains(lines, l => l.EndsWith("/Title: Did You Know?"));
        Assert.Contains(lines, l => l.StartsWith("Dialog Root/SystemModal(Clone)/Message: Maximizing cuddly margins"));
        lines = run("click DialogButton1", "wait 2", "texts");
        // The logged line begins with two spaces after "log:".
        Assert.Contains("log:  Button Index is 1 and text is 'No'", lines);
        Assert.Contains(lines, l => l.EndsWith("/Title: Tip of the Day"));
        // After the Tip of the Day dialog opens, no SystemModal dialog remains.
        Assert.DoesNotContain(lines, l => l.Contains("SystemModal"));

        lines = run("click DialogButton0", "wait 1", "click ButtonMenu", "wait 0.5", "click ButtonDebug", "wait 0.5", "click ButtonDebugSceneBenchmark", "wait 0.5", "texts");
        Assert.True(printed(lines, "scene: Benchmark03"));
        TMPro.TextMeshPro[] labels = EngineHost.AllObjects().Select(go => go.GetComponent<TMPro.TextMeshPro>()).Where(t => t != null).ToArray();
        // The benchmark scene places twelve TextMeshPro labels reading "@" at the origin.
        Assert.Equal(12, labels.Count(t => t.text == "@" && t.transform.position == Vector3.zero));
    }
}
