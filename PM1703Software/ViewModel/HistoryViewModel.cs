using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Data;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using LiveCharts;
using Microsoft.Win32;
using PM1703MO1BTWorkerLibrary;
using PM1703MO1BTWorkerLibrary.History;
using PM1703Software.Csv;
using PM1703Software.Model;
using PM1703Software.ViewModels.Architecture;

namespace PM1703Software.ViewModel
{
    public class HistoryViewModel : ViewModelBase
    {
        #region FIELDS

        #region NONSERIALIZABLE

        /// <summary>
        /// Process-wide worker taken from DeviceWorker.Instance; this view model only issues
        /// commands to it and receives parsed rows back through its ReadHistoryCompleted event.
        /// </summary>
        private readonly IDeviceWorker _deviceWorker;

        /// <summary>
        /// Choices offered in the event-type filter: each entry pairs a localized caption with a
        /// numeric code from 1 to 21, boxed as object; FilterHistoryRow casts the code back to int
        /// and IsEventType maps it to one or more HistoryType values, so captions, codes and switch
        /// cases must be kept in step.
        /// </summary>
        private readonly ObservableCollection<Tuple<string, object>> _historyEventsDictionary =
            new ObservableCollection<Tuple<string, object>>
            {
                new Tuple<string, object>(Properties.Resources.Device_off, 1),
                new Tuple<string, object>(Properties.Resources.Device_on, 2),
                new Tuple<string, object>(Properties.Resources.Calibration, 3),
                new Tuple<string, object>(Properties.Resources.Background, 4),
                new Tuple<string, object>(Properties.Resources.Alarm_gamma, 5),
                new Tuple<string, object>(Properties.Resources.Alarm_neutron, 6),
                new Tuple<string, object>(Properties.Resources._1st_DER_threshold_was_exceeded, 7),
                new Tuple<string, object>(Properties.Resources._2st_DER_threshold_was_exceeded, 8),
                new Tuple<string, object>(Properties.Resources.Overload_DER, 9),
                new Tuple<string, object>(Properties.Resources.Overload_DE, 10),
                new Tuple<string, object>(Properties.Resources._1st_DE_threshold_was_exceeded, 11),
                new Tuple<string, object>(Properties.Resources._2st_DE_threshold_was_exceeded, 12),
                new Tuple<string, object>(Properties.Resources.Reset_DE, 13),
                new Tuple<string, object>(Properties.Resources.Sigma_number_change, 14),
                new Tuple<string, object>(Properties.Resources.Signaling_change, 15),
                new Tuple<string, object>(Properties.Resources.Vibro_change, 16),
                new Tuple<string, object>(Properties.Resources.Battery_low, 17),
                new Tuple<string, object>(Properties.Resources.Light_change, 18),
                new Tuple<string, object>(Properties.Resources.Sound_change, 19),
                new Tuple<string, object>(Properties.Resources.Sigma_gamma_change, 20),
                new Tuple<string, object>(Properties.Resources.Sigma_neutron_change, 21)
            };

        #region RelayCommands

        /// <summary>
        /// Commands are created lazily by their property getters and cached here so that bindings
        /// and RaiseCanExecuteChanged calls all work on the same instance.
        /// </summary>
        private RelayCommand _readCommand;
        private RelayCommand _writeCommand;
        private RelayCommand _deleteHistoryCommand;
        private RelayCommand _applyFilterCommand;

        #endregion

        #endregion

        #region SERIALIZABLE

        #region Filters

        private DateTime? _date = DateTime.Now;
        /// <summary>
        /// Inclusive date bounds used by FilterHistoryRow; the setters normalize _datefrom to the
        /// start of its day and _dateto to 23:59:59 of its day.
        /// </summary>
        private DateTime _datefrom, _dateto;
        private bool _applyfilters;

        #endregion

        #region Graphs

        /// <summary>
        /// Axis and data-label formatters handed to the charts; they are assigned once in the
        /// constructor.
        /// </summary>
        private Func<double, string> _formatter;
        private Func<ChartPoint, string> _labelFormatterDer;
        private Func<ChartPoint, string> _labelFormatterCpsGamma;
        private Func<ChartPoint, string> _labelFormatterCpsN;

        #endregion

        /// <summary>
        /// Rows currently shown, already converted to the detector-specific row type, stripped of
        /// rows with an empty Description and sorted by Time.
        /// </summary>
        private List<IHistoryRow> _historyRowCollection;

        /// <summary>
        /// Event types the user picked; an empty selection means no filtering by type.
        /// </summary>
        private ObservableCollection<Tuple<string, object>> _selectedHistoryEventsDictionary;

        /// <summary>
        /// View over HistoryRowCollection that applies FilterHistoryRow; it is replaced each time a
        /// new row list arrives.
        /// </summary>
        private CollectionView _historyView;

        private double _from, _to;

        #endregion

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Setup order matters: the selection handler and formatters are in place before any rows
        /// exist, the date bounds are restored while HistoryView is still null so no refresh
        /// happens, and only then is the worker event hooked and any history cached on the parent
        /// replayed.
        /// </summary>
        public HistoryViewModel(HostViewModel parent) : base(parent)
        {
            _selectedHistoryEventsDictionary = new ObservableCollection<Tuple<string, object>>();
            // Adding or removing a selected event type re-runs the view filter through
            // OnCollectionChanged.
            _selectedHistoryEventsDictionary.CollectionChanged += OnCollectionChanged;

            // The chart's X value is read as hours counted from DateTime's zero tick: for example
            // 1.5 becomes 1.5 × 36,000,000,000 = 54,000,000,000 ticks, i.e. one hour thirty
            // minutes after that zero point, printed in the short "g" date-time pattern.
            Formatter = value => new DateTime((long) (value * TimeSpan.FromHours(1).Ticks)).ToString("g");
            // The three label formatters differ only in precision: two decimals for DER, whole
            // numbers for gamma counts and four decimals for the neutron channel.
            LabelFormatterDer = p => $"{p.Y:F2}";

            LabelFormatterCpsGamma = p => $"{p.Y:F0}";

            LabelFormatterCpsN = p => $"{p.Y:F4}";

            //Filters
            SetDateFilter();

            _deviceWorker = DeviceWorker.Instance;

            _deviceWorker.ReadHistoryCompleted += OnReadHistoryCompleted;

            // Rows read earlier are kept on the parent, so a freshly created view model rebuilds
            // its list and view from them without reading the device again; the null sender marks
            // a replay rather than a worker event.
            if (parent.HistoryRowCollection != null)
                OnReadHistoryCompleted(null,
                    new HistoryRowsEventArgs(parent.HistoryRowCollection));
        }

        #endregion

        #region PROPERTIES

        public List<IHistoryRow> HistoryRowCollection
        {
            get => _historyRowCollection;
            set
            {
                _historyRowCollection = value;
                // The setter can be reached from a background task, so the notifications and
                // command re-evaluation are run through CheckBeginInvokeOnUI, which runs them at
                // once on the UI thread or queues them there otherwise.
                DispatcherHelper.CheckBeginInvokeOnUI(
                    () =>
                    {
                        RaisePropertyChanged(() => HistoryRowCollection);
                        WriteCommand.RaiseCanExecuteChanged();
                        DeleteHistoryCommand.RaiseCanExecuteChanged();
                    });
            }
        }

        public CollectionView HistoryView
        {
            get => _historyView;
            set
            {
                _historyView = value;
                RaisePropertyChanged(() => HistoryView);
            }
        }

        public DateTime DateFrom
        {
            get => _datefrom;
            set
            {
                // The comparison uses the raw incoming value, so picking the same day with a
                // different time of day still passes and is truncated to midnight below.
                if (_datefrom != value)
                {
                    _datefrom = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0);
                    // Keeps From no later than To: with To at day X 23:59:59 and a new From of day
                    // X+2, From becomes day X 23:59:59 and the range collapses to the end of day
                    // X.
                    if (_datefrom > _dateto)
                        _datefrom = new DateTime(_dateto.Year, _dateto.Month, _dateto.Day, 23, 59, 59);
                    // The normalized bound is written into the application settings object so
                    // SetDateFilter can restore it next time.
                    Properties.Settings.Default.FilterFrom = _datefrom;
                    RaisePropertyChanged(() => DateFrom);

                    // A date change only refreshes the view when filtering is switched on;
                    // otherwise FilterHistoryRow lets every row through anyway.
                    if (_applyfilters && HistoryView != null)
                        HistoryView.Refresh();
                }
            }
        }

        public DateTime DateTo
        {
            get => _dateto;
            set
            {
                if (_dateto != value)
                {
                    _dateto = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                    // Mirror of the DateFrom clamp: a To that falls before From is moved to the
                    // start of From's day.
                    if (_dateto < _datefrom)
                        _dateto = new DateTime(_datefrom.Year, _datefrom.Month, _datefrom.Day, 0, 0, 0);
                    Properties.Settings.Default.FilterTo = _dateto;
                    RaisePropertyChanged(() => DateTo);

                    if (_applyfilters && HistoryView != null)
                        HistoryView.Refresh();
                }
            }
        }

        public bool ApplyFilters
        {
            get => _applyfilters;
            set
            {
                // No equality check here, so every assignment refreshes the view; turning filters
                // off makes FilterHistoryRow accept all rows again.
                _applyfilters = value;
                RaisePropertyChanged(() => ApplyFilters);

                if (HistoryView != null)
                    HistoryView.Refresh();
            }
        }

        /// <summary>
        /// Словарь событий истории устройства.
        /// </summary>
        public ObservableCollection<Tuple<string, object>> HistoryEventsDictionary => _historyEventsDictionary;

        /// <summary>
        /// Выбранные элементы из словаря событий истории устройства.
        /// </summary>
        public ObservableCollection<Tuple<string, object>> SelectedHistoryEventsDictionary
        {
            get => _selectedHistoryEventsDictionary;
            set
            {
                _selectedHistoryEventsDictionary = value;
                RaisePropertyChanged(() => SelectedHistoryEventsDictionary);
            }
        }

        public Func<double, string> Formatter
        {
            get => _formatter;
            set
            {
                _formatter = value;
                RaisePropertyChanged(() => Formatter);
            }
        }

        public Func<ChartPoint, string> LabelFormatterDer
        {
            get => _labelFormatterDer;
            set
            {
                _labelFormatterDer = value;
                RaisePropertyChanged(() => LabelFormatterDer);
            }
        }

        public Func<ChartPoint, string> LabelFormatterCpsGamma
        {
            get => _labelFormatterCpsGamma;
            set
            {
                _labelFormatterCpsGamma = value;
                RaisePropertyChanged(() => LabelFormatterCpsGamma);
            }
        }

        public Func<ChartPoint, string> LabelFormatterCpsN
        {
            get => _labelFormatterCpsN;
            set
            {
                _labelFormatterCpsN = value;
                RaisePropertyChanged(() => LabelFormatterCpsN);
            }
        }

        #endregion

        #region COMMANDS

        /// <summary>
        /// Команда чтения истории устройства.
        /// </summary>
        public override RelayCommand ReadCommand
        {
            get
            {
                // ReadCommand has no CanExecute predicate, so reading is always allowed.
                return _readCommand ??
                       (_readCommand = new RelayCommand(ReadHistory));
            }
        }

        /// <summary>
        /// Команда записи истории устройства в файл.
        /// </summary>
        public override RelayCommand WriteCommand
        {
            get
            {
                // Saving and deleting are enabled only while rows exist; the HistoryRowCollection
                // setter re-raises CanExecuteChanged for both commands whenever the list is
                // replaced.
                return _writeCommand ??
                       (_writeCommand = new RelayCommand(
                           SaveHistory,
                           () => HistoryRowCollection != null && HistoryRowCollection.Count > 0));
            }
        }

        /// <summary>
        /// Команда очистки истории устройства.
        /// </summary>
        public RelayCommand DeleteHistoryCommand
        {
            get
            {
                return _deleteHistoryCommand ??
                       (_deleteHistoryCommand = new RelayCommand(
                           DeleteHistory,
                           () => HistoryRowCollection != null && HistoryRowCollection.Count > 0));
            }
        }
            
        #endregion

        #region METHODS

        /// <summary>
        /// Handler for changes to the selected event types; it re-applies the filter, and does
        /// nothing while no view has been built yet.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (HistoryView != null)
                HistoryView.Refresh();
        }

        /// <summary>
        /// Вызывается при изменении текущей записи представления истории устройства.
        /// </summary>
        private void HistoryViewOnCurrentChanged(object sender, EventArgs e)
        {
            // Re-announces HistoryView on the UI thread whenever the current row changes, so
            // bindings to the view's current item update.
            DispatcherHelper.CheckBeginInvokeOnUI(() => RaisePropertyChanged(() => HistoryView));
        }

        private void ResetView()
        {
        }

        /// <summary>
        /// Читает историю устройства.
        /// </summary>
        private void ReadHistory()
        {
            // Runs on a thread-pool task so the device exchange does not block the UI; the rows do
            // not come back from this method but later through the ReadHistoryCompleted event
            // handled by OnReadHistoryCompleted.
            Task.Factory.StartNew(() =>
            {
                Parent.ActionsHandler.Handle(() =>
                {
                    Parent.IsBusy = true;
                    // Device data is received before the history is read, because FillProperties
                    // relies on Parent.DevData (GM, HasNeutronDetector, IndicationInSv) to choose
                    // the row type.
                    _deviceWorker.ReceiveDeviceData();
                    _deviceWorker.ReadHistory();
                    Parent.IsBusy = false;
                });
            });
        }

        /// <summary>
        /// Удаляет историю устройства.
        /// </summary>
        private async void DeleteHistory()
        {
            // The dialog returns a bool; only a true answer goes on to clear the device history.
            var answer =
                await Parent.ExecuteQuestionDialogView(string.Empty, Properties.Resources.Delete_History_,
                    Properties.Resources.No,
                    Properties.Resources.Yes);
            if (answer)
            {
                Parent.IsBusy = true;

                // The device call runs on a background task and is awaited, so the local list is
                // cleared only after ClearHistory has returned.
                await Task.Factory.StartNew(() =>
                {
                    Parent.ActionsHandler.Handle(() =>
                    {
                        _deviceWorker.ClearHistory();
                    });
                });

                // After FillProperties the local list and the parent's cached list are normally
                // the same instance; the parent reference is then set to null so a new view model
                // does not replay stale rows.
                HistoryRowCollection.Clear();
                Parent.HistoryRowCollection.Clear();
                Parent.HistoryRowCollection = null;

                RaisePropertyChanged(() => HistoryRowCollection);
                // List<T> raises no change notifications, so the view must be refreshed explicitly
                // to drop the cleared rows.
                HistoryView.Refresh();

                Parent.IsBusy = false;
            }
        }

        /// <summary>
        /// Сохраняет историю устройства в файл.
        /// </summary>
        private void SaveHistory()
        {
            // The whole save, including the file dialog, runs inside a thread-pool task wrapped by
            // ActionsHandler.Handle.
            Task.Factory.StartNew(() =>
                {
                    Parent.ActionsHandler.Handle(() =>
                    {
                        Parent.IsBusy = true;

                        var cw = new CsvWorker();
                        // The dialog starts in the folder of the running assembly with the name
                        // History.csv and only offers CSV files.
                        var saveFileDialog = new SaveFileDialog
                        {
                            Filter = "Comma-Separated Values (*.csv) | *.csv",
                            AddExtension = true,
                            InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                            FileName = "History.csv"
                        };

                        if (saveFileDialog.ShowDialog() == true)
                        {
                            try
                            {
                                // The row type decides the CSV layout; types are tested in this
                                // order and the whole list is cast to the first type found, which
                                // matches FillProperties building each list from a single row
                                // type.
                                if (HistoryRowCollection.Any(p => p is HistoryRowWithoutDe))
                                {
                                    cw.SaveToCsv(HistoryRowCollection.Cast<HistoryRowWithoutDe>(),
                                        saveFileDialog.FileName);
                                }
                                else if (HistoryRowCollection.Any(p => p is HistoryRowWithoutDeAndNeutron))
                                {
                                    cw.SaveToCsv(HistoryRowCollection.Cast<HistoryRowWithoutDeAndNeutron>(),
                                        saveFileDialog.FileName);
                                }
                                else if (HistoryRowCollection.Any(p => p is HistoryRow))
                                {
                                    cw.SaveToCsv(HistoryRowCollection.Cast<HistoryRow>(),
                                        saveFileDialog.FileName);
                                }
                            }
                            catch (IOException)
                            {
                                // I/O failures while writing are rethrown as SavingException with
                                // a fixed message, so callers see one exception type for a failed
                                // save.
                                throw new SavingException("Error saving the csv file");
                            }
                        }

                        Parent.IsBusy = false;
                    });
                }
            );
        }

        /// <summary>
        /// Converts raw device rows into the display row type that fits the connected device: GM
        /// devices get HistoryRow, devices with a neutron detector get HistoryRowWithoutDe, all
        /// others HistoryRowWithoutDeAndNeutron. When Parent.DevData is null no conversion happens
        /// and the current list is left unchanged.
        /// </summary>
        private void FillProperties(List<IHistoryRow> historyRowCollection)
        {
            if (historyRowCollection != null)
            {
                // Whether doses are shown in sieverts is passed into each row constructor; it
                // defaults to false when device data is missing.
                var indicationInSv = Parent.DevData != null && Parent.DevData.IndicationInSv;
                if (Parent.DevData != null)
                {
                    if (Parent.DevData.GM)
                    {
                        // Each branch converts, drops rows whose Description is empty, and sorts
                        // by Time, so the list and later the view are always in time order.
                        HistoryRowCollection = historyRowCollection
                            .Select(p => new HistoryRow(p, indicationInSv))
                            .Where(p => p.Description != string.Empty)
                            .Cast<IHistoryRow>().OrderBy(p => p.Time).ToList();
                    }
                    else if (Parent.DevData.HasNeutronDetector)
                    {
                        HistoryRowCollection = historyRowCollection
                            .Select(p => new HistoryRowWithoutDe(p, indicationInSv))
                            .Where(p => p.Description != string.Empty)
                            .Cast<IHistoryRow>().OrderBy(p => p.Time).ToList();
                    }
                    else
                    {
                        HistoryRowCollection = historyRowCollection
                            .Select(p => new HistoryRowWithoutDeAndNeutron(p, indicationInSv))
                            .Where(p => p.Description != string.Empty)
                            .Cast<IHistoryRow>().OrderBy(p => p.Time).ToList();
                    }

                    // Cached on the parent so the constructor of a later instance can replay these
                    // rows.
                    Parent.HistoryRowCollection = HistoryRowCollection;
                }

                // Raised again here because the setter's own notification may still be queued on
                // the dispatcher.
                RaisePropertyChanged(() => HistoryRowCollection);

                DispatcherHelper.CheckBeginInvokeOnUI(() => WriteCommand.RaiseCanExecuteChanged());
            }
        }

        /// <summary>
        /// Вызывается при завершении операции чтения истории устройства.
        /// </summary>
        public void OnReadHistoryCompleted(object sender, HistoryRowsEventArgs e)
        {
            // A completion without a collection leaves the current rows and view untouched.
            if (e.Collection == null) return;

            FillProperties(e.Collection);

            // The handler is detached from the old view before it is replaced, so view objects
            // that are no longer used don't keep calling into this instance.
            if (HistoryView != null)
                HistoryView.CurrentChanged -= HistoryViewOnCurrentChanged;

            // A new List is built on every fill, so the default view fetched here is a new view
            // for that list; setting Filter afterwards makes it evaluate FilterHistoryRow for
            // every row.
            HistoryView = (CollectionView) CollectionViewSource.GetDefaultView(HistoryRowCollection);
            HistoryView.CurrentChanged += HistoryViewOnCurrentChanged;
            HistoryView.Filter = FilterHistoryRow;

            RaisePropertyChanged(() => HistoryView);
        }

        /// <summary>
        /// Устанавливает фильтр по дате записей истории.
        /// </summary>
        private void SetDateFilter()
        {
            // A stored bound equal to default(DateTime) means nothing was saved yet; then the
            // property setter is used so the normalized default is also written back to the
            // settings. DateTo is set first so DateFrom's clamp compares against a valid upper
            // bound.
            if (Properties.Settings.Default.FilterTo == new DateTime())
                DateTo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
            else
                _dateto = new DateTime(Properties.Settings.Default.FilterTo.Year,
                    Properties.Settings.Default.FilterTo.Month, Properties.Settings.Default.FilterTo.Day, 23, 59, 59);

            // With no saved lower bound the range starts at midnight of the previous day, e.g. if
            // today is day X the default range is day X−1 00:00:00 through day X 23:59:59.
            if (Properties.Settings.Default.FilterFrom == new DateTime())
                DateFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).AddDays(-1);
            else
                _datefrom = new DateTime(Properties.Settings.Default.FilterFrom.Year,
                    Properties.Settings.Default.FilterFrom.Month, Properties.Settings.Default.FilterFrom.Day, 0, 0, 0);
        }

        /// <summary>
        /// Определяет, является ли событие истории типом, переданным в параметре numberOfType
        /// </summary>
        private bool IsEventType(HistoryType historyType, int numberOfType)
        {
            // Maps the numeric code of a filter entry to the matching HistoryType value(s); the
            // codes are the ones stored in _historyEventsDictionary.
            var result = false;
            switch (numberOfType)
            {
                case 1:
                    result = historyType == HistoryType.DeviceOff;
                    break;
                case 2:
                    result = historyType == HistoryType.DeviceOn;
                    break;
                case 3:
                    result = historyType == HistoryType.Calibration;
                    break;
                case 4:
                    result = historyType == HistoryType.Background;
                    break;
                case 5:
                    result = historyType == HistoryType.Alaram;
                    break;
                case 6:
                    result = historyType == HistoryType.AlaramN;
                    break;
                case 7:
                    result = historyType == HistoryType.DerThreshold1Alarm;
                    break;
                case 8:
                    result = historyType == HistoryType.DerThreshold2Alarm;
                    break;
                case 9:
                    // Code 9 matches two HistoryType values, so both overload variants fall under
                    // the single DER overload entry.
                    result = historyType == HistoryType.OverloadDer || historyType == HistoryType.Overload;
                    break;
                case 10:
                    result = historyType == HistoryType.OverloadDe;
                    break;
                case 11:
                    result = historyType == HistoryType.DeThreshold1Alarm;
                    break;
                case 12:
                    result = historyType == HistoryType.DeThreshold2Alarm;
                    break;
                case 13:
                    result = historyType == HistoryType.ResetDe;
                    break;
                case 14:
                    result = historyType == HistoryType.ChangedNCoefficent;
                    break;
                case 15:
                    result = historyType == HistoryType.ChangedSignaling;
                    break;
                case 16:
                    result = historyType == HistoryType.ChangedVibro;
                    break;
                case 17:
                    // Code 17 likewise groups both battery-low variants under one filter entry.
                    result = historyType == HistoryType.BatteryLow || historyType == HistoryType.LowBattery;
                    break;
                case 18:
                    result = historyType == HistoryType.ChangedLight;
                    break;
                case 19:
                    result = historyType == HistoryType.ChangedSound;
                    break;
                case 20:
                    result = historyType == HistoryType.ChangedSigmaGamma;
                    break;
                case 21:
                    result = historyType == HistoryType.ChangedSigmaNeutron;
                    break;

                // Any code outside 1–21 matches no event.
                default:
                    result = false;
                    break;
            }

            return result;
        }

        private bool FilterHistoryRow(object sender)
        {
            // With filtering switched off, or for items that are not IHistoryRow, every item is
            // kept.
            if (!_applyfilters) return true;
            var item = sender as IHistoryRow;
            if (item == null) return true;
            // A row passes when the type selection is empty or any selected code matches its Type,
            // and its Time lies within DateFrom–DateTo inclusive; e.g. with no types selected and
            // a range of day X 00:00:00 to 23:59:59, any event logged on day X passes.
            return (SelectedHistoryEventsDictionary.Count == 0 ||
                    SelectedHistoryEventsDictionary.Any(p => IsEventType(item.Type, (int) p.Item2))) &&
                   item.Time >= DateFrom && item.Time <= DateTo;
        }

        public override void Dispose()
        {
            // The worker is a singleton, so without this detach its event would keep this instance
            // reachable and keep delivering rows to it after disposal.
            _deviceWorker.ReadHistoryCompleted -= OnReadHistoryCompleted;
        }
        #endregion
    }
}
