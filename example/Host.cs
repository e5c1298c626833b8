/*
 * Drives the game from typed command lines. Register hands the engine its scene builders, prefab
 * factories and blank font assets. Boot loads Loader and steps fixed frames until the sceneLoaded
 * handler records another scene. Execute splits each line on whitespace and passes it through
 * Guard to Run. Input commands inject touches, keys or button calls, then advance frames so the
 * effects land before the next command; query commands read the live objects to print the board,
 * texts or buttons. Boot's wait loop and OnSceneLoaded share CurrentScene, and Guard turns any
 * exception into printed lines instead of ending the session.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host: registers the scenes and prefabs, starts with Loader, and turns typed commands into
    /// frames, touches, clicks and key presses. Everything it reports goes through EngineHost.Print.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// The frame length that Boot and the input commands pass to EngineHost.Step, about 0.0167
        /// seconds.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Name of the scene loaded last.</summary>
        public static string CurrentScene { get; private set; }

        /// <summary>Registers every scene, prefab and font asset with the engine.</summary>
        public static void Register()
        {
            // Boot loads and tests for the literal "Loader", so this registration name and those
            // uses must stay the same string.
            EngineHost.RegisterScene("Loader", DemoScenes.Loader);
            EngineHost.RegisterScene(AppConfig.SCENE_NAME_MENU, MenuScene.Build);
            EngineHost.RegisterScene(AppConfig.SCENE_NAME_GAME, GameScene.Build);
            EngineHost.RegisterScene("Test", DemoScenes.Test);
            EngineHost.RegisterScene("Benchmark03", DemoScenes.Benchmark03);

            // Prefab factories are registered here, before any scene loads, because Boot calls
            // Register ahead of LoadScene.
            PuzzlePrefabs.Register();
            ThemePrefabs.Register();
            TutorialPrefab.Register();
            DialogPrefabs.Register();
            UiPrefabs.Register();
            PalantirPrefabs.Register();

            // The font assets LocalizationManager loads, one a language: blank placeholders.
            foreach (string language in new[] { "English", "SimplifiedChinese", "TraditionalChinese", "Korean", "Japanese", "German" })
            {
                // The key is Fonts/SDF_ plus the language: English gives the key Fonts/SDF_English
                // and an asset named SDF_English.
                EngineHost.RegisterAsset("Fonts/SDF_" + language, new TMP_FontAsset("SDF_" + language));
            }
        }

        /// <summary>
        /// Registers everything, loads Loader and runs frames until MainLoader has moved on to
        /// another scene (at most ten seconds), then one more so that scene's Start has run.
        /// </summary>
        public static void Boot()
        {
            // Register runs on each call to Boot, before the scene load that needs it.
            Register();
            // Removing before adding keeps a single OnSceneLoaded subscription when Boot runs more
            // than once, so each scene line is not printed twice.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            // Cleared so the loop below waits for a new sceneLoaded event rather than a name left
            // from an earlier boot.
            CurrentScene = null;
            // Guarded so an exception from a scene script during loading is printed and Boot still
            // returns.
            Guard(() =>
            {
                SceneManager.LoadScene("Loader");
                // One frame runs before the loop, so Loader has had a step before the scene name
                // is first tested.
                EngineHost.Step(FrameTime);
                // 600 frames of 1/60 s make the ten-second cap. The loop stops early once
                // CurrentScene names any scene but Loader. If the cap is reached, Boot goes on
                // anyway with CurrentScene still null or Loader.
                for (int i = 0; i < 600 && (CurrentScene == null || CurrentScene == "Loader"); i++)
                {
                    EngineHost.Step(FrameTime);
                }
                EngineHost.Step(FrameTime);
            });
        }

        static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // CurrentScene is written only here and by Boot's reset to null. Boot's wait loop
            // reads it.
            CurrentScene = scene.name;
            EngineHost.Print("scene: " + scene.name);
        }

        /// <summary>Echoes and runs one command line; false once the command is quit.</summary>
        public static bool Execute(string line)
        {
            // Trimming first means a line of only whitespace counts as empty, and is neither
            // echoed nor run.
            line = line.Trim();
            if (line.Length == 0)
            {
                return true;
            }
            EngineHost.Print("> " + line);
            // A null separator splits on any whitespace, and RemoveEmptyEntries collapses runs of
            // it, so "tap   5" gives ["tap", "5"]. The trimmed line is not empty, so a[0] exists.
            string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // quit is handled here, outside Guard and the dispatcher. It is the only command that
            // makes Execute return false.
            if (a[0] == "quit")
            {
                return false;
            }
            // A command that throws has its error printed, and Execute still returns true, so the
            // session goes on.
            Guard(() => Run(a));
            return true;
        }

        /// <summary>Runs commands from input until quit or its end.</summary>
        public static void Run(System.IO.TextReader input)
        {
            string line;
            // ReadLine returns null at the end of input, which ends the loop the same way quit
            // does.
            while ((line = input.ReadLine()) != null)
            {
                if (!Execute(line))
                {
                    break;
                }
            }
        }

        static void Run(string[] a)
        {
            // Each case checks only the arguments it reads and prints a usage line when they are
            // bad. Extra words after those are ignored.
            switch (a[0])
            {
                case "wait":
                    float seconds;
                    // The invariant culture makes "0.5" mean half a second whatever the machine's
                    // locale. Negative durations are refused.
                    if (a.Length < 2 || !float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
                    {
                        EngineHost.Print("usage: wait SECONDS");
                        return;
                    }
                    // The whole duration goes to EngineHost.Run instead of being counted out in
                    // FrameTime steps here.
                    EngineHost.Run(seconds);
                    break;
                case "tap":
                    int cell;
                    // The id is parsed with the current culture. Tap itself reports an id that has
                    // no trigger.
                    if (a.Length < 2 || !int.TryParse(a[1], out cell))
                    {
                        EngineHost.Print("usage: tap CELL");
                        return;
                    }
                    Tap(cell);
                    break;
                case "click":
                    if (a.Length < 2)
                    {
                        EngineHost.Print("usage: click NAME [METHOD [ARG]]");
                        return;
                    }
                    Click(a);
                    break;
                case "back":
                    // Escape is injected, then two frames run before the next command is read.
                    EngineHost.InjectKey(KeyCode.Escape);
                    EngineHost.Step(FrameTime);
                    EngineHost.Step(FrameTime);
                    break;
                case "show":
                    Show();
                    break;
                case "texts":
                    Texts();
                    break;
                case "buttons":
                    Buttons();
                    break;
                case "seed":
                    int seed;
                    if (a.Length < 2 || !int.TryParse(a[1], out seed))
                    {
                        EngineHost.Print("usage: seed N");
                        return;
                    }
                    // Seeds Unity's global random state, so later random draws repeat between runs
                    // given the same seed and commands.
                    UnityEngine.Random.InitState(seed);
                    break;
                default:
                    EngineHost.Print("unknown command: " + a[0]);
                    break;
            }
        }

        /// <summary>
        /// A finger down over board cell id (row-major from the top-left, as GridManager numbers
        /// its triggers) for one frame, lifted at the same place the next, then one more frame.
        /// </summary>
        static void Tap(int id)
        {
            // grid is checked before it is used, so with no board Tap prints "no board" rather
            // than failing on a null.
            GridManager grid = GridManager.Instance;
            TouchTrigger trigger = grid != null ? grid.getTriggerFromId(id) : null;
            if (trigger == null)
            {
                EngineHost.Print(grid == null ? "no board" : "no cell " + id);
                return;
            }
            Camera cam = Camera.main;
            // Projects the cell's world position through the main camera into screen pixels, where
            // injected touches are given, and drops the depth.
            Vector3 screen = cam.WorldToScreenPoint(trigger.transform.position);
            Vector2 at = new Vector2(screen.x, screen.y);
            // Began and Ended at the same point make a tap with no drag movement.
            EngineHost.InjectTouch(at, TouchPhase.Began);
            EngineHost.Step(FrameTime);
            EngineHost.InjectTouch(at, TouchPhase.Ended);
            EngineHost.Step(FrameTime);
            EngineHost.Step(FrameTime);
        }

        /// <summary>
        /// click NAME: the first active object so named; its Button's onClick (as wired in the
        /// scene), else OnClick by message. click NAME METHOD [ARG]: METHOD by message, ARG an int
        /// when it parses. One frame runs after. Refused outside the Dialog Root while a dimmer blocks.
        /// </summary>
        static void Click(string[] a)
        {
            // FindActive returns the first match in EngineHost.AllObjects order, so when names
            // repeat the earliest active object wins.
            GameObject go = FindActive(a[1]);
            if (go == null)
            {
                EngineHost.Print("no receiver");
                return;
            }
            // IsPointerOverGameObject is the blocking test. InDialogRoot walks up the parents, so
            // an object nested anywhere under the Dialog Root tag is exempt.
            if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject() && !InDialogRoot(go.transform))
            {
                EngineHost.Print("blocked");
                return;
            }
            if (a.Length == 2)
            {
                // A Button component that is disabled counts as absent, and the click falls
                // through to the OnClick message path.
                Button button = go.GetComponent<Button>();
                if (button != null && button.enabled)
                {
                    // An enabled Button that is not interactable is reported, and no frame is
                    // stepped.
                    if (!button.IsInteractable())
                    {
                        EngineHost.Print("not interactable");
                        return;
                    }
                    button.onClick.Invoke();
                }
                else if (HasMethod(go, "OnClick"))
                {
                    // HasMethod is checked first because SendMessage with DontRequireReceiver
                    // gives no sign when nothing answered.
                    go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    EngineHost.Print("no receiver");
                    return;
                }
            }
            else
            {
                string method = a[2];
                if (!HasMethod(go, method))
                {
                    EngineHost.Print("no receiver");
                    return;
                }
                if (a.Length > 3)
                {
                    // The words after METHOD are joined back with single spaces: "click X SetName
                    // big cat" passes "big cat", while "click X Go 3" passes the int 3.
                    string text = string.Join(" ", a, 3, a.Length - 3);
                    int n;
                    // Integer parsing uses the invariant culture, so "-2" becomes the int -2 while
                    // "2.5" stays a string.
                    object arg = int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? (object)n : text;
                    go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
                }
            }
            // Only a dispatched click reaches this step. Every refusal above returns without
            // running a frame.
            EngineHost.Step(FrameTime);
        }

        /// <summary>
        /// The board (4 rows, "." for empty), the queue, score and best, power-up counts, and the
        /// reward meter's milestone id and value.
        /// </summary>
        static void Show()
        {
            PuzzleGameManager gm = PuzzleGameManager.Instance;
            GridManager grid = GridManager.Instance;
            if (gm == null || grid == null || grid.triggerDict == null)
            {
                EngineHost.Print("no board");
                return;
            }
            // gridSize holds floats, truncated here to the column and row counts. Each cell is
            // looked up through the id GridManager maps (x, y) to.
            int w = (int)grid.gridSize.x;
            int h = (int)grid.gridSize.y;
            for (int y = 0; y < h; y++)
            {
                StringBuilder row = new StringBuilder();
                for (int x = 0; x < w; x++)
                {
                    TouchTrigger t = grid.getTriggerFromId(grid.getTileIdWithGridXY(x, y));
                    if (x > 0)
                    {
                        row.Append(' ');
                    }
                    // A cell prints its tile's value, or "." when the trigger or its tile is
                    // missing, so a row can read "2 . 8 .".
                    row.Append(t != null && t.tile != null ? t.tile.tileValue.ToString() : ".");
                }
                EngineHost.Print(row.ToString());
            }

            List<string> queue = new List<string>();
            // Only the first palette's queue is printed, skipping null tiles. With no queue the
            // line is just "queue: ".
            if (gm.palette != null && gm.palette.Length > 0 && gm.palette[0] != null && gm.palette[0].tileQueue != null)
            {
                foreach (Tile t in gm.palette[0].tileQueue)
                {
                    if (t != null)
                    {
                        queue.Add(t.tileValue.ToString());
                    }
                }
            }
            EngineHost.Print("queue: " + string.Join(" ", queue));

            // The saved fields are cast to int or float before printing. The milestone value uses
            // invariant formatting, so its decimal separator is a dot.
            SecurePlayerData data = PlayerDataManager.Instance.securePlayerData;
            // Score falls back to 0 when gameStats is missing.
            int score = gm.gameStats != null ? gm.gameStats.score : 0;
            EngineHost.Print("score: " + score + " best: " + (int)data.highscore);
            EngineHost.Print("powerups: bomb " + (int)data.powerupBombCount + " clone " + (int)data.powerupCloneCount
                             + " refresh " + (int)data.powerupRefreshCount + " undo " + (int)data.powerupUndoCount);
            EngineHost.Print("milestone: " + (int)data.currentMilestoneId + " value: "
                             + ((float)data.currentMilestoneVal).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Every active text as "path: text" (line breaks shown as \n).</summary>
        static void Texts()
        {
            foreach (GameObject go in EngineHost.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.GetComponents<Component>())
                {
                    // Every text component on an object prints its own line, so an object with two
                    // texts appears twice.
                    string text = TextOf(c);
                    if (text != null)
                    {
                        // Each newline is shown as the two characters \n, so a multi-line text
                        // stays on one output line.
                        EngineHost.Print(PathOf(go) + ": " + text.Replace("\n", "\\n"));
                    }
                }
            }
        }

        static string TextOf(Component c)
        {
            // A disabled text behaviour returns null and is skipped, like a component with no
            // text. A null text on an enabled one gives an empty string, so it still prints as
            // "path: ".
            Behaviour b = c as Behaviour;
            if (b != null && !b.enabled)
            {
                return null;
            }
            if (c is Text)
            {
                return ((Text)c).text ?? string.Empty;
            }
            if (c is TextMeshProUGUI)
            {
                return ((TextMeshProUGUI)c).text ?? string.Empty;
            }
            if (c is TextMeshPro)
            {
                return ((TextMeshPro)c).text ?? string.Empty;
            }
            if (c is TextMesh)
            {
                return ((TextMesh)c).text ?? string.Empty;
            }
            return null;
        }

        /// <summary>The names of the active objects that carry a Button, one a line.</summary>
        static void Buttons()
        {
            foreach (GameObject go in EngineHost.AllObjects())
            {
                // Only the object's active state is tested, so an object whose Button component is
                // disabled is still listed.
                if (go.activeInHierarchy && go.GetComponent<Button>() != null)
                {
                    EngineHost.Print(go.name);
                }
            }
        }

        static bool InDialogRoot(Transform t)
        {
            // The walk starts at t itself, so the Dialog Root object counts as inside.
            for (; t != null; t = t.parent)
            {
                if (t.gameObject.tag == "Dialog Root")
                {
                    return true;
                }
            }
            return false;
        }

        static GameObject FindActive(string name)
        {
            foreach (GameObject go in EngineHost.AllObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Whether a script on go has a method of that name SendMessage could call (0 or 1 parameter).</summary>
        static bool HasMethod(GameObject go, string method)
        {
            // DeclaredOnly with the BaseType walk looks at each script class up to MonoBehaviour,
            // not including it. Private methods of base scripts are found, while MonoBehaviour's
            // own members are not.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(flags))
                    {
                        // Only the name and the number of parameters are tested, not the parameter
                        // types.
                        if (m.Name == method && m.GetParameters().Length <= 1)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        static string PathOf(GameObject go)
        {
            string path = go.name;
            // Prepends each ancestor: a Button under Panel under UI Root gives "UI
            // Root/Panel/Button".
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        /// <summary>Runs a step of the host, printing what a script throws instead of stopping.</summary>
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // Prints the exception type and message, then only the first stack-trace line,
                // trimmed.
                EngineHost.Print("error: " + e.GetType().Name + ": " + e.Message);
                string trace = e.StackTrace;
                if (!string.IsNullOrEmpty(trace))
                {
                    EngineHost.Print("error: " + trace.Split('\n')[0].Trim());
                }
            }
        }
    }
}
