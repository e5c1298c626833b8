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
            SceneKit.Basics(out dialogRoot);
            Ui.Obj("MainLoader").AddComponent<MainLoader>();
            Ui.Obj("LocalizationManager").AddComponent<LocalizationManager>();
        }

        /// <summary>Test: the script that loads player data, shows two dialogs and a timed system message.</summary>
        public static void Test()
        {
            Demo("Test").AddComponent<Test>();
        }

        /// <summary>Benchmark03: spawns its twelve TextMeshPro labels (its defaults) at the origin.</summary>
        public static void Benchmark03()
        {
            Demo("Benchmark03").AddComponent<Benchmark03>().TheFont = Ui.Font;
        }

        /// <summary>The basics and a ButtonMenu back to Menu, then the object for the demo script.</summary>
        static GameObject Demo(string name)
        {
            RectTransform dialogRoot;
            RectTransform ui = SceneKit.Basics(out dialogRoot);
            SharedPanels.GoTo("ButtonMenu", SceneKit.ContentRoot("Content", ui), 0f, -800f, "LabelMainMenu", AppConfig.SCENE_NAME_MENU);
            return Ui.Obj(name);
        }
    }
}
