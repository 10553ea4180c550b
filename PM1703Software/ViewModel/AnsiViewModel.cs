/*
 * Captures instrument data from the device and saves it as an N42 file. Start and Stop run on
 * background tasks inside the parent's error handler, setting the busy and loading flags of this
 * view model and its parent around the device worker's receive calls. When the worker raises
 * ReceivedInstrumentData, the handler asks for a file name, writes the data, and returns control
 * to the parent. A reported error clears the same flags.
 */
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using PM1703MO1BTWorkerLibrary;
using PM1703Software.Csv;
using PM1703Software.ViewModels.Architecture;
using PM1703Software.ViewModel.Architecture;

namespace PM1703Software.ViewModel
{
    public class AnsiViewModel : ViewModelBase
    {
        #region Devices

        /// <summary>
        /// Shared through DeviceWorker.Instance, so Dispose has to detach the handler attached in
        /// the constructor.
        /// </summary>
        private readonly IDeviceWorker _deviceWorker;

        #endregion

        #region RelayCommands

        private RelayCommand _startCommand;
        private RelayCommand _stopCommand;

        #endregion

        #region Private data
        
        private bool _isBusy;

        #endregion

        #region Constructor

        public AnsiViewModel(HostViewModel parent) : base(parent)
        {
            _deviceWorker = DeviceWorker.Instance;
            _deviceWorker.ReceivedInstrumentData += OnReceivedInstrumentData;
            Parent.ActionsHandler.ErrorHandled += OnErrorHandled;
        }

        #endregion

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        #region ViewModels

        /// <summary>
        /// This screen offers no read or write action, so both base commands are null.
        /// </summary>
        public override RelayCommand ReadCommand
        {
            get { return null; }
        }

        public override RelayCommand WriteCommand
        {
            get { return null; }
        }

        public RelayCommand StartCommand
        {
            get { return _startCommand ?? (_startCommand = new RelayCommand(Start)); }
        }

        public RelayCommand StopCommand
        {
            get { return _stopCommand ?? (_stopCommand = new RelayCommand(Stop)); }
        }

        private void Start()
        {
            // Device calls run on a task rather than the calling thread. With ErrorHandler.Handle,
            // an exception there becomes an ErrorHandled event instead of faulting the task.
            Task.Factory.StartNew(
                () =>
                {
                    Parent.ActionsHandler.Handle(() =>
                    {
                        Parent.LoadingEnabled = false;
                        Parent.IsBusy = true;
                        IsBusy = true;
                        // Device data is requested before receiving starts; the start call takes
                        // the serial number and hardware version from Parent.DevData.
                        _deviceWorker.ReceiveDeviceData();
                        _deviceWorker.StartReceivingInstrumentData(Parent.DevData.SerialNumber, Parent.DevData.HardwareVersion);
                    });
                });
        }

        private void Stop()
        {
            Task.Factory.StartNew(
                () =>
                {
                    Parent.ActionsHandler.Handle(() =>
                    {
                        _deviceWorker.StopReceivingInstrumentData();
                        IsBusy = false;
                        Parent.IsBusy = false;
                        Parent.LoadingEnabled = true;
                    });
                });
        }

        #endregion

        /// <summary>
        /// Called by the device worker when instrument data arrives. Cancelling the dialog saves
        /// nothing but still re-enables loading and clears the parent's busy flag.
        /// </summary>
        private void OnReceivedInstrumentData(object sender, InstrumentDataEventArgs instrumentData)
        {
            Parent.IsBusy = true;

            var saveFileDialog = new SaveFileDialog
            {
                Filter = @"N42 file (*.n42) | *.N42",
                AddExtension = true,
                InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                FileName = "N42.n42"
            };

            if (saveFileDialog.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    instrumentData.InstrumentData.SaveToFile(saveFileDialog.FileName);
                }
                catch (IOException)
                {
                    // IOException is rethrown as SavingException, the type ErrorHandler.Handle
                    // reports with the save-error message.
                    throw new SavingException("Error saving the N42 file");
                }
            }
            Parent.LoadingEnabled = true;
            Parent.IsBusy = false;
        }

        private void OnErrorHandled(object sender, ErrorResultEventArgs errorResultEventArgs)
        {
            IsBusy = false;
            Parent.IsBusy = false;
            Parent.LoadingEnabled = true;
        }

        /// <summary>
        /// Detaching both handlers stops the shared worker and error handler from holding or
        /// calling this instance after disposal.
        /// </summary>
        public override void Dispose()
        {
            _deviceWorker.ReceivedInstrumentData -= OnReceivedInstrumentData;
            Parent.ActionsHandler.ErrorHandled -= OnErrorHandled;
        }
    }
}
