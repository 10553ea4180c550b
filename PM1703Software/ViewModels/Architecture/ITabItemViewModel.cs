namespace PM1703Software.ViewModels.Architecture
{
    /// <summary>
    /// Вкладка TabControl
    /// </summary>
    public interface ITabItemViewModel
    {
        /// <summary>
        /// Доступна
        /// </summary>
        bool IsEnabled { get; set; }
        /// <summary>
        /// Заголовок
        /// </summary>
        string Title { get; }
        /// <summary>
        /// Тип
        /// </summary>
        TabItemType Type { get; }
        /// <summary>
        /// Содержимое
        /// </summary>
        ViewModelBase Value { get; set; }
    }

    /// <summary>
    /// Типы вкладок
    /// </summary>
    public enum TabItemType { DeviceConfig, History, Ansi, UserSettings }
}
