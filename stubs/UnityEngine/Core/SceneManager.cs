// Stand-in for Unity's SceneManagement (UnityEngine.SceneManagement): scenes are built by the host's registered builders.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= EngineHost.sceneNames.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            EngineHost.RequestScene(EngineHost.sceneNames[sceneBuildIndex]);
        }

        internal static void SetActive(string name, int index)
        {
            Scene s = new Scene();
            s.name = name;
            s.buildIndex = index;
            active = s;
        }

        internal static void RaiseLoaded()
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(active, LoadSceneMode.Single);
            }
        }

        internal static void ResetState()
        {
            active = new Scene();
        }
    }
}
