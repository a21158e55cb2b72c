// Stand-in for Unity's PlayerPrefs: keys with int or string values, kept in a JSON file so that
// they survive a restart, as on a device. FilePath is set by the host or a test; by default the
// file lies in the user's local application-data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "rhythm-game", "playerprefs.json");

        static Dictionary<string, string> strings = new Dictionary<string, string>();
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        class Stored
        {
            public Dictionary<string, string> Strings { get; set; }
            public Dictionary<string, int> Ints { get; set; }
        }

        internal static void Load()
        {
            Stored stored = File.Exists(FilePath) ? JsonSerializer.Deserialize<Stored>(File.ReadAllText(FilePath)) : null;
            strings = stored?.Strings ?? new Dictionary<string, string>();
            ints = stored?.Ints ?? new Dictionary<string, int>();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new Stored { Strings = strings, Ints = ints }));
        }

        public static bool HasKey(string key) { return strings.ContainsKey(key) || ints.ContainsKey(key); }

        public static string GetString(string key) { return strings.TryGetValue(key, out string value) ? value : string.Empty; }

        public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }

        public static void SetString(string key, string value)
        {
            ints.Remove(key);
            strings[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            strings.Remove(key);
            ints[key] = value;
            Save();
        }

        internal static void DeleteWhere(Func<string, bool> match)
        {
            foreach (string key in strings.Keys.Where(match).ToList()) strings.Remove(key);
            foreach (string key in ints.Keys.Where(match).ToList()) ints.Remove(key);
            Save();
        }
    }
}
