// Stand-in for Unity's Application and SystemLanguage (UnityEngine): the data folders; OpenURL prints `url: <address>`.
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        German,
        Japanese,
        Korean,
        ChineseSimplified,
        ChineseTraditional
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static string persistentDataPath
        {
            get { return EngineHost.EnsurePersistentDataPath(); }
        }

        // The files shipped with the build sit in the program's own folder.
        public static string streamingAssetsPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static void OpenURL(string url)
        {
            EngineHost.Print("url: " + url);
        }
    }
}
