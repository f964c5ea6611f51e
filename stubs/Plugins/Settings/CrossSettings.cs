// Stand-in for Plugin.Settings (Xamarin, not served here): a working key/value store kept in a JSON
// file in the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        long GetValueOrDefault(string key, long defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        string GetValueOrDefault(string key, string defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, long value);
        bool AddOrUpdateValue(string key, double value);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, DateTime value);
        void Remove(string key);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> s_Current = new Lazy<ISettings>(() => new SettingsImplementation());

        public static ISettings Current => s_Current.Value;
    }

    public class SettingsImplementation : ISettings
    {
        private readonly object m_Lock = new object();
        private readonly string m_File;
        private Dictionary<string, string> m_Values;

        public SettingsImplementation()
        {
            // Values live in a JSON file under the local application data folder, not in the
            // platform preferences the plugin uses (SharedPreferences on Android, NSUserDefaults
            // on iOS).
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Quatetro");
            Directory.CreateDirectory(folder);
            m_File = Path.Combine(folder, "settings.json");
            m_Values = File.Exists(m_File)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(m_File)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        private T Get<T>(string key, T defaultValue)
        {
            lock (m_Lock)
                return m_Values.TryGetValue(key, out var text) ? JsonConvert.DeserializeObject<T>(text) : defaultValue;
        }

        /// <summary>
        /// Each value is stored as its own JSON text, and every change rewrites the whole file
        /// inside the lock, so a write error surfaces as an exception from AddOrUpdateValue.
        /// </summary>
        private bool Set<T>(string key, T value)
        {
            lock (m_Lock)
            {
                m_Values[key] = JsonConvert.SerializeObject(value);
                File.WriteAllText(m_File, JsonConvert.SerializeObject(m_Values));
            }
            return true;
        }

        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue);
        public long GetValueOrDefault(string key, long defaultValue) => Get(key, defaultValue);
        public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue);
        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);
        public DateTime GetValueOrDefault(string key, DateTime defaultValue) => Get(key, defaultValue);
        public bool AddOrUpdateValue(string key, bool value) => Set(key, value);
        public bool AddOrUpdateValue(string key, int value) => Set(key, value);
        public bool AddOrUpdateValue(string key, long value) => Set(key, value);
        public bool AddOrUpdateValue(string key, double value) => Set(key, value);
        public bool AddOrUpdateValue(string key, string value) => Set(key, value);
        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value);

        public void Remove(string key)
        {
            lock (m_Lock)
            {
                if (m_Values.Remove(key))
                    File.WriteAllText(m_File, JsonConvert.SerializeObject(m_Values));
            }
        }
    }
}
