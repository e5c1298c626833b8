// Stand-in for Unity's PlayerPrefs (UnityEngine): a key/value text file, PlayerPrefs.txt, in EngineHost.PersistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static Dictionary<string, string> Values
        {
            get
            {
                // Values are read from disk again whenever EngineHost.PersistentDataPath has
                // changed since the last read, whereas Unity loads its preferences once.
                if (values == null || loadedFrom != EngineHost.PersistentDataPath)
                {
                    Reload();
                }
                return values;
            }
        }

        // Each line: kind (s: strings are all the scripts store), a tab, the escaped key, a tab, the escaped value.
        internal static void Reload()
        {
            values = new Dictionary<string, string>();
            loadedFrom = EngineHost.PersistentDataPath;
            string file = Path.Combine(loadedFrom, FileName);
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                values[Unescape(parts[1])] = Unescape(parts[2]);
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in Values)
            {
                sb.Append("s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            }
            File.WriteAllText(Path.Combine(EngineHost.EnsurePersistentDataPath(), FileName), sb.ToString(), new UTF8Encoding(false));
        }

        // Unity writes preferences out on its own as well (at quit); here every change is written at once.
        private static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }
    }
}
