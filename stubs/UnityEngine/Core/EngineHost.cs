// Stand-in for the Unity player itself (UnityEngine): the host drives frames, scenes, prefabs, input and printed effects through it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<string> Out = Console.WriteLine;
        public static List<string> Lines = new List<string>();
        public static string PersistentDataPath = DefaultPersistentDataPath();
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static event Action onReset;
        public static event Action tweenUpdate;

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static string pendingScene;

        /// <summary>
        /// Unity uses a fixed per-platform folder. Here the folder is the PERSISTENT_DATA_PATH
        /// variable, or a save folder under the current directory when that variable is unset or
        /// empty.
        /// </summary>
        private static string DefaultPersistentDataPath()
        {
            string env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
            return string.IsNullOrEmpty(env) ? Path.GetFullPath("save") : env;
        }

        public static void Print(string line)
        {
            Lines.Add(line);
            if (Out != null)
            {
                Out(line);
            }
        }

        internal static string EnsurePersistentDataPath()
        {
            Directory.CreateDirectory(PersistentDataPath);
            return PersistentDataPath;
        }

        public static void Reset()
        {
            Lifecycle.ResetAll();
            Coroutines.Clear();
            scenes.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            assets.Clear();
            pendingScene = null;
            SceneManager.ResetState();
            Time.ResetState();
            Input.ResetState();
            Screen.ResetState();
            UnityEngine.EventSystems.EventSystem.ResetState();
            Lines.Clear();
            if (onReset != null)
            {
                onReset();
            }
            PlayerPrefs.Reload();
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
            prefabs.Remove(path);
        }

        // An asset other than a prefab (a font, say) that the editor's project holds at a Resources path.
        public static void RegisterAsset(string path, Object asset)
        {
            assets[path] = asset;
        }

        internal static Object LoadAsset(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject go;
            if (prefabs.TryGetValue(path, out go) && go != null)
            {
                return go;
            }
            Func<GameObject> build;
            if (!prefabBuilders.TryGetValue(path, out build))
            {
                return null;
            }
            go = Template(build);
            prefabs[path] = go;
            return go;
        }

        public static GameObject Template(Func<GameObject> build)
        {
            Lifecycle.BeginBuild(true);
            try
            {
                return build();
            }
            finally
            {
                Lifecycle.EndBuild();
            }
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("no scene named " + name);
                return;
            }
            Lifecycle.UnloadScene();
            SceneManager.SetActive(name);
            Time.timeSinceLevelLoadD = 0;
            Lifecycle.BeginBuild(false);
            try
            {
                build();
            }
            finally
            {
                Lifecycle.EndBuild();
            }
            SceneManager.RaiseLoaded();
        }

        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            if (pendingScene != null)
            {
                LoadPendingScene();
            }
            Input.BeginFrame();
            UnityEngine.EventSystems.EventSystem.ProcessPress();
            foreach (Component c in Lifecycle.components.ToArray())
            {
                if (!c.destroyed && !c.started && c.enableCalled && c is MonoBehaviour)
                {
                    c.started = true;
                    object r = Messages.CallLifecycle(c, "Start");
                    if (r is System.Collections.IEnumerator && !c.destroyed)
                    {
                        ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
                    }
                }
            }
            // FixedUpdate runs exactly once per step, whatever dt is. Unity runs it zero or more
            // times a frame, once for each fixed time step that has passed.
            RunUpdate("FixedUpdate");
            RunUpdate("Update");
            Coroutines.RunPhase(false);
            if (tweenUpdate != null)
            {
                tweenUpdate();
            }
            RunUpdate("LateUpdate");
            Coroutines.RunPhase(true);
            Lifecycle.ProcessDestroyQueue();
            Lifecycle.Compact();
            Input.EndFrame();
        }

        private static void RunUpdate(string method)
        {
            foreach (Component c in Lifecycle.components.ToArray())
            {
                if (c.started && c.enableCalled && !c.destroyed && Messages.Has(c.GetType(), method))
                {
                    Messages.CallLifecycle(c, method);
                }
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames; i++)
            {
                Step(1f / 60f);
            }
        }

        public static void InjectTouch(Vector2 screenPosition, TouchPhase phase, int fingerId = 0)
        {
            Input.InjectTouch(screenPosition, phase, fingerId);
        }

        public static void InjectKey(KeyCode key)
        {
            Input.InjectKey(key);
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return new List<GameObject>(Lifecycle.LiveObjects());
        }
    }
}
