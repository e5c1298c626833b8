// Stand-in for Unity's Application, RuntimePlatform and SystemLanguage (UnityEngine): OpenURL prints `url: <address>`.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;

        public static bool isEditor
        {
            get { return false; }
        }

        public static string persistentDataPath
        {
            get { return EngineHost.EnsurePersistentDataPath(); }
        }

        public static void OpenURL(string url)
        {
            EngineHost.Print("url: " + url);
        }

        public static void Quit()
        {
            EngineHost.Print("quit");
        }
    }
}
