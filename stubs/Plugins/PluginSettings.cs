// Stand-in for Plugin.Settings (Xam.Plugins.Settings, not served here): a key/value store kept in a JSON file in the app's data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        /// <summary>
        /// Only string values go through here, while the Settings plugin's ISettings also has
        /// overloads for numbers, booleans, dates and Guids, and Remove, Clear and Contains
        /// methods.
        /// </summary>
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; set; } = new FileSettings();

        // Each settings file (Settings.json, or <fileName>.json) is loaded on first use and saved on every change.
        sealed class FileSettings : ISettings
        {
            readonly Dictionary<string, Dictionary<string, string>> loaded = new();

            Dictionary<string, string> Load(string fileName, out string path)
            {
                path = Path.Combine(XamStorage.AppData.Dir, (fileName ?? "Settings") + ".json");
                if (!loaded.TryGetValue(path, out var d))
                    loaded[path] = d = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new();
                return d;
            }

            public bool AddOrUpdateValue(string key, string value, string fileName = null)
            {
                lock (loaded)
                {
                    var d = Load(fileName, out var path);
                    if (d.TryGetValue(key, out var old) ? old == value : value == null) return false;
                    if (value == null) d.Remove(key); else d[key] = value;
                    File.WriteAllText(path, JsonSerializer.Serialize(d));
                    return true;
                }
            }

            public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
            {
                lock (loaded) return Load(fileName, out _).TryGetValue(key, out var v) ? v : defaultValue;
            }
        }
    }
}
