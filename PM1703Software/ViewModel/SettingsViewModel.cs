/*
 * Keeps three program settings as bindable values: the interface language as a culture name, and
 * whether to read the device at startup and after connecting. The constructor and ReadCommand copy
 * them from Settings.Default. WriteCommand copies them back and saves. Edits stay in the view
 * model until written, and a Read discards them.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using PM1703Software.Properties;
using PM1703Software.ViewModels.Architecture;

namespace PM1703Software.ViewModel
{
    /// <summary>
    /// Вкладка настроек программы: язык, чтение прибора при запуске и после подключения
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        private RelayCommand _readCommand;
        private RelayCommand _writeCommand;
        private string _language;
        private bool _readOnStartup;
        private bool _readAfterConnecting;

        public SettingsViewModel(HostViewModel parent) : base(parent)
        {
            // Loading here gives the view the stored values from its first binding, without a Read
            // command.
            Read();
        }

        /// <summary>
        /// языки: культура и её название
        /// </summary>
        public Dictionary<string, string> Languages
        {
            // Builds a new dictionary on every get. Its keys are the culture names that Language
            // holds, and its values are display names from the resources.
            get { return new Dictionary<string, string> { { "ru-RU", Resources.Russian }, { "en-US", Resources.English } }; }
        }

        /// <summary>
        /// язык применяется при следующем запуске
        /// </summary>
        public string Language
        {
            get { return _language; }
            set
            {
                _language = value;
                // Raised even when the value is unchanged.
                RaisePropertyChanged(() => Language);
            }
        }

        public bool ReadOnStartup
        {
            get { return _readOnStartup; }
            set
            {
                _readOnStartup = value;
                RaisePropertyChanged(() => ReadOnStartup);
            }
        }

        public bool ReadAfterConnecting
        {
            get { return _readAfterConnecting; }
            set
            {
                _readAfterConnecting = value;
                RaisePropertyChanged(() => ReadAfterConnecting);
            }
        }

        public override RelayCommand ReadCommand
        {
            // Created on first access and cached, so the view always gets the same command object.
            get { return _readCommand ?? (_readCommand = new RelayCommand(Read)); }
        }

        public override RelayCommand WriteCommand
        {
            get { return _writeCommand ?? (_writeCommand = new RelayCommand(Write)); }
        }

        private void Read()
        {
            Language = Settings.Default.Language;
            ReadOnStartup = Settings.Default.ReadOnStartup;
            ReadAfterConnecting = Settings.Default.ReadAfterConnecting;
        }

        private void Write()
        {
            Settings.Default.Language = Language;
            Settings.Default.ReadOnStartup = ReadOnStartup;
            Settings.Default.ReadAfterConnecting = ReadAfterConnecting;
            // Save persists the assigned values; the assignments alone only change them in memory.
            Settings.Default.Save();
        }
    }
}
