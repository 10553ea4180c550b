/*
 * View model of the main window that owns the tab view models and routes the toolbar read and
 * write commands to whichever tab is selected. It subscribes to the shared error handler, the
 * shared device worker and a connection observer. Received device data replaces DevData for the
 * tabs to edit, a handled error clears IsBusy and shows the result in Status, and connection
 * changes update the status text and may start a device read. IsBusy, LoadingEnabled and
 * SelectedTab each make the two commands re-query CanExecute, so the buttons follow the state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using PM1703MO1BTWorkerLibrary;
using PM1703MO1BTWorkerLibrary.ConnectionObserver;
using PM1703MO1BTWorkerLibrary.History;
using PM1703Software.Properties;
using PM1703Software.View.Dialogs;
using PM1703Software.ViewModel.Architecture;
using PM1703Software.ViewModels.Architecture;

namespace PM1703Software.ViewModel
{
    /// <summary>
    /// Модель главного окна: вкладки, чтение и запись выбранной вкладки, состояние подключения и ошибки
    /// </summary>
    public class HostViewModel : GalaSoft.MvvmLight.ViewModelBase, IHostModel
    {
        /// <summary>
        /// Created in the constructor and disposed in Close.
        /// </summary>
        private readonly IConnectionDeviceSubject _connection;
        private IDeviceData _devData;
        private bool _isBusy;
        /// <summary>
        /// Starts as true, so reading and writing are allowed until it is set to false.
        /// </summary>
        private bool _loadingEnabled = true;
        private ITabItemViewModel _selectedTab;
        private RelayCommand _readCommand;
        private RelayCommand _writeCommand;
        private RelayCommand _aboutCommand;

        public HostViewModel()
        {
            ActionsHandler = ErrorHandler.Instance;
            // Every handled error resets IsBusy, so a failed operation re-enables the read and
            // write commands.
            ActionsHandler.ErrorHandled += OnErrorHandled;

            // данные прибора принимает главное окно раньше вкладок: вкладки пишут изменения в DevData
            DeviceWorker = PM1703MO1BTWorkerLibrary.DeviceWorker.Instance;
            DeviceWorker.ReceivedDeviceData += OnReceivedDeviceData;

            // Kept in a local variable so the startup read below can be executed on it.
            var history = new HistoryViewModel(this);
            Tabs = new ObservableCollection<ITabItemViewModel>
            {
                new TabItemViewModel(TabItemType.DeviceConfig, Resources.Device_Config, new DeviceConfig(this)),
                new TabItemViewModel(TabItemType.History, Resources.History, history),
                new TabItemViewModel(TabItemType.Ansi, Resources.ANSI_Instrument, new AnsiViewModel(this)),
                new TabItemViewModel(TabItemType.UserSettings, Resources.DeviceType_Settings, new SettingsViewModel(this))
            };
            // Assigned through the field, so no change notification or command re-query is raised
            // during construction.
            _selectedTab = Tabs.First();

            _connection = new ConnectionDeviceSubject();
            _connection.HasConnected += OnHasConnected;
            _connection.HasDisconnected += OnHasDisconnected;
            // Only the first currently connected device is shown; when none is connected, the
            // status stays empty.
            var connected = _connection.GetCurrentConnectedDevices().FirstOrDefault();
            Status.Connection = connected != null ? connected.Name : string.Empty;

            // "Считывать историю при запуске программы": история, а с ней и настройки прибора
            if (Settings.Default.ReadOnStartup)
                history.ReadCommand.Execute(null);
        }

        #region Для вкладок

        public IErrorHandler ActionsHandler { get; private set; }

        public IDeviceWorker DeviceWorker { get; private set; }

        /// <summary>
        /// Данные прибора, которые правят и записывают вкладки
        /// </summary>
        public IDeviceData DevData
        {
            get { return _devData; }
            set
            {
                _devData = value;
                // The notification is raised on the calling thread, unlike IsBusy and
                // LoadingEnabled, which marshal theirs to the UI thread.
                RaisePropertyChanged(() => DevData);
            }
        }

        public List<IHistoryRow> HistoryRowCollection { get; set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // The field changes at once on the calling thread. The notification and command
                // re-query go through CheckBeginInvokeOnUI, which runs them directly if already on
                // the UI thread and otherwise queues them there.
                _isBusy = value;
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    RaisePropertyChanged(() => IsBusy);
                    ReadCommand.RaiseCanExecuteChanged();
                    WriteCommand.RaiseCanExecuteChanged();
                });
            }
        }

        /// <summary>
        /// Можно читать и писать прибор (нет идущего захвата ANSI)
        /// </summary>
        public bool LoadingEnabled
        {
            get { return _loadingEnabled; }
            set
            {
                _loadingEnabled = value;
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    RaisePropertyChanged(() => LoadingEnabled);
                    ReadCommand.RaiseCanExecuteChanged();
                    WriteCommand.RaiseCanExecuteChanged();
                });
            }
        }

        /// <summary>
        /// Задаёт вопрос в окне с двумя кнопками; true - ответ "да"
        /// </summary>
        public Task<bool> ExecuteQuestionDialogView(string header, string message, string no, string yes)
        {
            // The dialog is owned by the main window, centered on it and cannot be resized.
            var window = new Window
            {
                Owner = Application.Current.MainWindow,
                Title = header,
                Content = new QuestionDialogView(header, message, no, yes),
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // ShowDialog blocks until the dialog closes, so the returned task is already
            // completed. A null dialog result counts as "no".
            return Task.FromResult(window.ShowDialog() == true);
        }

        #endregion Для вкладок

        #region Главное окно

        public ObservableCollection<ITabItemViewModel> Tabs { get; private set; }

        public ITabItemViewModel SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                _selectedTab = value;
                RaisePropertyChanged(() => SelectedTab);
                // Switching tabs changes which tab the commands delegate to, so both toolbar
                // commands re-query CanExecute.
                ReadCommand.RaiseCanExecuteChanged();
                WriteCommand.RaiseCanExecuteChanged();
            }
        }

        public Status Status
        {
            // Returns the shared Status singleton; this property raises no change notification of
            // its own.
            get { return Status.Instance; }
        }

        /// <summary>
        /// Чтение выбранной вкладки
        /// </summary>
        public RelayCommand ReadCommand
        {
            get
            {
                // Created once and then cached. It is enabled only when nothing is busy, loading
                // is enabled, a tab is selected, and that tab has a read command that can execute.
                // The action assumes all of these conditions hold.
                return _readCommand ?? (_readCommand = new RelayCommand(
                    () => SelectedTab.Value.ReadCommand.Execute(null),
                    () => !IsBusy && LoadingEnabled && SelectedTab != null && SelectedTab.Value.ReadCommand != null
                          && SelectedTab.Value.ReadCommand.CanExecute(null)));
            }
        }

        /// <summary>
        /// Запись выбранной вкладки
        /// </summary>
        public RelayCommand WriteCommand
        {
            get
            {
                // Mirrors ReadCommand, but uses the selected tab's write command.
                return _writeCommand ?? (_writeCommand = new RelayCommand(
                    () => SelectedTab.Value.WriteCommand.Execute(null),
                    () => !IsBusy && LoadingEnabled && SelectedTab != null && SelectedTab.Value.WriteCommand != null
                          && SelectedTab.Value.WriteCommand.CanExecute(null)));
            }
        }

        public RelayCommand AboutCommand
        {
            get
            {
                // Opens a modal about window owned by and centered on the main window.
                return _aboutCommand ?? (_aboutCommand = new RelayCommand(() => new Window
                {
                    Owner = Application.Current.MainWindow,
                    Title = Resources.XamlHostView_AboutTitle,
                    Content = new AboutInfoDialogView(),
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                }.ShowDialog()));
            }
        }

        /// <summary>
        /// Закрывает программу: освобождает вкладки, порт прибора и наблюдение за подключением
        /// </summary>
        public void Close()
        {
            // Each tab's view model is disposed before the handlers are detached and the observer
            // and worker are released.
            foreach (var tab in Tabs)
                tab.Value.Dispose();
            ActionsHandler.ErrorHandled -= OnErrorHandled;
            DeviceWorker.ReceivedDeviceData -= OnReceivedDeviceData;
            _connection.Dispose();
            DeviceWorker.Dispose();
            // Persists the user settings before the application shuts down.
            Settings.Default.Save();
            Application.Current.Shutdown();
        }

        #endregion Главное окно

        #region Обработчики

        private void OnReceivedDeviceData(object sender, DeviceDataEventArgs e)
        {
            // Assigned through the property so that bound tabs receive a change notification.
            DevData = e.Data;
        }

        private void OnErrorHandled(object sender, ErrorResultEventArgs e)
        {
            IsBusy = false;
            // Status is updated on the UI thread; IsBusy marshals its own notification separately.
            DispatcherHelper.CheckBeginInvokeOnUI(() => Status.State = e.Result);
        }

        private void OnHasConnected(object sender, ComDeviceInfoEventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Status.Connection = e.DeviceInfo.Name;
                // An automatic read on connect starts only for the device configuration tab, and
                // only when nothing is running and loading is enabled. Otherwise only the
                // connection name is shown.
                if (Settings.Default.ReadAfterConnecting && !IsBusy && LoadingEnabled)
                    Tabs.First(p => p.Type == TabItemType.DeviceConfig).Value.ReadCommand.Execute(null);
            });
        }

        private void OnHasDisconnected(object sender, ComDeviceInfoEventArgs e)
        {
            // Clears the shown connection name without checking which device was disconnected.
            DispatcherHelper.CheckBeginInvokeOnUI(() => Status.Connection = string.Empty);
        }

        #endregion Обработчики
    }
}
