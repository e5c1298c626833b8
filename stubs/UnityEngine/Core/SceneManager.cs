// Stand-in for Unity's SceneManagement (UnityEngine.SceneManagement): scenes are built by the host's registered builders.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestScene(sceneName);
        }

        internal static void SetActive(string name)
        {
            Scene s = new Scene();
            s.name = name;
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
