using TMPro;
using TMPro.Examples;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The Loader scene and the two demo scenes of the first commit, Test and Benchmark03.
    /// </summary>
    public static class DemoScenes
    {
        /// <summary>
        /// Loader: MainLoader (which starts everything and goes on to Menu) and LocalizationManager,
        /// both kept across scenes, with the camera (AudioListener) and EventSystem.
        /// </summary>
        public static void Loader()
        {
            RectTransform dialogRoot;
            Camera cam;
            RectTransform ui = SceneKit.Basics(out dialogRoot, out cam);
            Ui.Obj("MainLoader").AddComponent<MainLoader>();
            LocalizationManager lm = Ui.Obj("LocalizationManager").AddComponent<LocalizationManager>();
            lm.tmpFont = new TMP_FontAsset("SDF_English");
            Ui.Label("LoadingLabel", ui, "Loading...", 0f, 0f, 600f, 100f, 48);
        }

        /// <summary>Test: the script that loads player data, shows two dialogs and a timed system message.</summary>
        public static void Test()
        {
            RectTransform dialogRoot;
            Camera cam;
            RectTransform ui = SceneKit.Basics(out dialogRoot, out cam);
            Ui.Obj("Test").AddComponent<Test>();
            SharedPanels.GoTo("ButtonMenu", SceneKit.ContentRoot("Content", ui), 0f, -800f, "LabelMainMenu", AppConfig.SCENE_NAME_MENU);
        }

        /// <summary>Benchmark03: spawns its twelve TextMeshPro labels at the origin.</summary>
        public static void Benchmark03()
        {
            RectTransform dialogRoot;
            Camera cam;
            RectTransform ui = SceneKit.Basics(out dialogRoot, out cam);
            Benchmark03 bench = Ui.Obj("Benchmark03").AddComponent<Benchmark03>();
            bench.SpawnType = 0;
            bench.NumberOfNPC = 12;
            bench.TheFont = Ui.Font;
            SharedPanels.GoTo("ButtonMenu", SceneKit.ContentRoot("Content", ui), 0f, -800f, "LabelMainMenu", AppConfig.SCENE_NAME_MENU);
        }
    }
}
