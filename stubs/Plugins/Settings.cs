// Stand-in for Plugin.Settings (Xam.Plugins.Settings): values kept in a JSON file, the one named
// by CYVEVEL_SETTINGS, else a file under the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        readonly object gate = new object();

        static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("CYVEVEL_SETTINGS");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyveVel", "settings.json");
                return path;
            }
        }

        Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        /// <summary>
        /// Any type Json.NET can read back is accepted, and values go to one JSON file; the plugin
        /// keeps them in the platform's preference store and throws for types it does not support.
        /// </summary>
        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                string json;
                return Load().TryGetValue(key, out json) ? JsonConvert.DeserializeObject<T>(json) : defaultValue;
            }
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (gate)
            {
                var values = Load();
                values[key] = JsonConvert.SerializeObject(value);
                var path = FilePath;
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
                File.WriteAllText(path, JsonConvert.SerializeObject(values));
                return true;
            }
        }
    }
}
