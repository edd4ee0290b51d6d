// Stand-in for Unity's engine (UnityEngine): PlayerPrefs kept in a file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> data;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // Read again whenever persistentDataPath points somewhere else.
        private static Dictionary<string, object> Data
        {
            get
            {
                if (data != null && loadedFrom == Application.persistentDataPath) return data;
                loadedFrom = Application.persistentDataPath;
                data = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                        foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                            data[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                }
                catch (Exception e) { Debug.LogError("PlayerPrefs: " + e.Message); }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        private static void Set(string key, object value)
        {
            if (Data.TryGetValue(key, out object old) && Equals(old, value)) return;
            data[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each change is written to disk at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        }
    }
}
