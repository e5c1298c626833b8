// Stand-in for Unity's Resources and TextAsset (UnityEngine): prefabs and assets the host registered, text files from EngineHost.ResourcesPath.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(string name, byte[] data) : base(name)
        {
            this.data = data;
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = EngineHost.LoadAsset(path);
            if (systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject prefab = EngineHost.LoadPrefab(path);
            if (prefab != null)
            {
                if (systemTypeInstance.IsInstanceOfType(prefab))
                {
                    return prefab;
                }
                if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return prefab.GetComponent(systemTypeInstance);
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return LoadText(path);
            }
            return null;
        }

        private static TextAsset LoadText(string path)
        {
            string full = Path.Combine(EngineHost.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            string stem = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                // Any extension but .meta is taken, the first in directory order, whereas Unity
                // makes text assets only from its supported text extensions.
                if (Path.GetFileNameWithoutExtension(file) == stem && !file.EndsWith(".meta"))
                {
                    return new TextAsset(stem, File.ReadAllBytes(file));
                }
            }
            return null;
        }
    }
}
