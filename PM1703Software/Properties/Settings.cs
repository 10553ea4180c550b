/*
 * Per-user settings persisted by ApplicationSettingsBase: the history date filter bounds, the
 * interface culture name and two automatic-read flags. Each property reads and writes the base
 * indexer under its own name, and the attribute defaults apply until a value is saved. One
 * synchronized instance is exposed through Default, and HostViewModel.Close saves it.
 */
using System;
using System.Configuration;

namespace PM1703Software.Properties
{
    /// <summary>
    /// Настройки программы пользователя: фильтр истории, язык, чтение прибора при запуске и после подключения
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized returns a wrapper whose property access is synchronized across threads.
        /// </summary>
        private static readonly Settings _default = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return _default; }
        }

        /// <summary>
        /// The default 0001-01-01T00:00:00 equals DateTime.MinValue, as does the default for
        /// FilterTo.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0001-01-01T00:00:00")]
        public DateTime FilterFrom
        {
            get { return (DateTime)this["FilterFrom"]; }
            set { this["FilterFrom"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0001-01-01T00:00:00")]
        public DateTime FilterTo
        {
            get { return (DateTime)this["FilterTo"]; }
            set { this["FilterTo"] = value; }
        }

        /// <summary>
        /// язык интерфейса (культура: ru-RU, en-US)
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("ru-RU")]
        public string Language
        {
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }

        /// <summary>
        /// When true, HostViewModel starts a history read from its constructor.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ReadOnStartup
        {
            get { return (bool)this["ReadOnStartup"]; }
            set { this["ReadOnStartup"] = value; }
        }

        /// <summary>
        /// When true, a new connection triggers a read of the device configuration tab, but only if
        /// nothing is busy and loading is enabled.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ReadAfterConnecting
        {
            get { return (bool)this["ReadAfterConnecting"]; }
            set { this["ReadAfterConnecting"] = value; }
        }
    }
}
