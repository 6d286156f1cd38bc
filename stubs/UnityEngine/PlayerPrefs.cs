// Stand-in for the Unity engine: saved preferences, kept as JSON in the file at FilePath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string s_FilePath = "PlayerPrefs.txt";
        static Dictionary<string, object> s_Values;

        /// <summary>The file the prefs are kept in (default PlayerPrefs.txt in the current directory); setting it loads that file.</summary>
        public static string FilePath
        {
            get => s_FilePath;
            set
            {
                s_FilePath = value;
                Load();
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    Load();
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;

        public static void SetString(string key, string value) => Values[key] = value;

        public static void DeleteAll() => Values.Clear();

        /// <summary>Writes the prefs to FilePath.</summary>
        public static void Save()
        {
            // Only this call writes the file, whereas Unity also writes the prefs when the
            // application quits; values set without a later Save are gone once the process ends.
            using (FileStream stream = File.Create(s_FilePath))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in Values)
                {
                    if (pair.Value is int i)
                    {
                        writer.WriteNumber(pair.Key, i);
                    }
                    else
                    {
                        writer.WriteString(pair.Key, (string)pair.Value);
                    }
                }
                writer.WriteEndObject();
            }
        }

        static void Load()
        {
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(s_FilePath))
            {
                return;
            }
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(s_FilePath)))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    if (property.Value.ValueKind == JsonValueKind.Number)
                    {
                        s_Values[property.Name] = property.Value.GetInt32();
                    }
                    else
                    {
                        s_Values[property.Name] = property.Value.GetString();
                    }
                }
            }
        }
    }
}
