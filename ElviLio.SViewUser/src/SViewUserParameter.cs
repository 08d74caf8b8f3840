using System;
using System.Configuration;
using System.IO;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// 用户参数.<br />
    /// The account settings (remembered user, sign-in flags, quota, VIP flag, the service
    /// addresses) kept in the appSettings of one configuration file per user. A key not set reads
    /// as null; setting a key to null removes it. Every update is written to the file at once.
    /// </summary>
    public class SViewUserParameter
    {
        private static string _configPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SView", "SViewUser.config");
        private static Configuration _configuration = null;

        /// <summary>
        /// The file Load reads and UpdateSettingString writes.
        /// </summary>
        public static string ConfigPath
        {
            get { return _configPath; }
            set { _configPath = value; _configuration = null; }
        }

        /// <summary>
        /// Opens the settings file; a missing file is created at the first update.
        /// </summary>
        public static void Load()
        {
            ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap();
            configFileMap.ExeConfigFilename = _configPath;
            _configuration = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
        }

        public static string GetSettingString(string key)
        {
            if (_configuration == null)
            {
                Load();
            }
            KeyValueConfigurationElement element = _configuration.AppSettings.Settings[key];
            return element == null ? null : element.Value;
        }

        /// <summary>
        /// Returns the setting, or defaultValue when it is not set: the service addresses written in
        /// the code are read through this, the written value as the default.
        /// </summary>
        public static string GetSettingString(string key, string defaultValue)
        {
            string value = GetSettingString(key);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public static void UpdateSettingString(string key, string value)
        {
            if (_configuration == null)
            {
                Load();
            }
            KeyValueConfigurationCollection settings = _configuration.AppSettings.Settings;
            settings.Remove(key);
            if (value != null)
            {
                settings.Add(key, value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_configPath));
            _configuration.Save(ConfigurationSaveMode.Modified);
        }
    }
}
