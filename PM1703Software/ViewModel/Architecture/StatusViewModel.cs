/*
 * Status is a single shared view model for a pop-up informer and a connection label. Setting Error
 * looks up its message text and assigns it to State. Setting State opens the informer, and
 * HideCommand closes it again. Every property raises change notifications so bound views update.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using PM1703MO1BTWorkerLibrary.Exceptions;
using System.Windows;
using System.Windows.Input;
using PM1703Software.Properties;


namespace PM1703Software.ViewModel.Architecture
{
    // Класс вывода ошибок
    public class Status : ViewModelBase
    {
        private string _state;
        private string _connection;
        private bool _isOpen;
        private ICommand _hideCommand;
#pragma warning disable CS0414 // Полю "Status.pasOk" присвоено значение, но оно ни разу не использовано.
        // Флаг разрешения взаимодействия с прибором
        public bool pasOk;
#pragma warning restore CS0414 // Полю "Status.pasOk" присвоено значение, но оно ни разу не использовано.
        private ErrorId _error;
        /// <summary>
        /// Maps each ErrorId to its localized resource text; an ErrorId with no entry here makes
        /// the Error setter throw KeyNotFoundException.
        /// </summary>
        Dictionary<ErrorId, string> errorDictionary = new Dictionary<ErrorId, string>()
        {
            [ErrorId.DeviceNotFound] = Resources.DeviceNotFound,
            [ErrorId.ExcahgeCannel] = Resources.ExcahgeCannel,
            [ErrorId.TimeOut] = Resources.TimeOut,
            [ErrorId.DeviceResponseError] = Resources.DeviceResponseError,
            [ErrorId.IncorrectFormat] = Resources.IncorrectFormat,
            [ErrorId.SerialNumber] = Resources.SerialNumber,
            [ErrorId.Crc] = Resources.Crc,
            [ErrorId.VersionError] = Resources.VersionError
        };
        /// <summary>
        /// The static constructor together with the private constructor leaves Instance as the only
        /// object of this class.
        /// </summary>
        static Status()
        {
            Instance = new Status();
        }
        private Status() { }
        public static Status Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// Text status
        /// </summary>
        public string State
        {
            get { return _state; }

            // Notifies on every assignment, even an unchanged one, and sets IsOpen each time, so
            // repeating a message reopens an informer the user already hid.
            internal set
            {
                _state = value;
                IsOpen = true;
                RaisePropertyChanged(() => State);
            }
        }

        /// <summary>
        /// Bluetooth connection status
        /// </summary>
        public string Connection
        {
            get { return _connection; }

            internal set
            {
                // Unlike State, Connection notifies only on an actual change and does not open the
                // informer.
                if (_connection != value)
                {
                    _connection = value;
                    RaisePropertyChanged(() => Connection);
                }
            }
        }

        /// <summary>
        /// Error Message
        /// </summary>
        public ErrorId Error
        {
            get { return _error; }
            internal set
            {
                _error = value;
                IsOpen = true;
                // _error is assigned before this lookup, so a missing key leaves the new value
                // stored without raising Error's notification.
                State = errorDictionary[_error];
                RaisePropertyChanged(() => Error);
            }
        }

        /// <summary>
        /// Flag window - informer
        /// </summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // The equality check stops repeated opens or closes from raising redundant
                // notifications.
                if (_isOpen != value)
                {
                    _isOpen = value;
                    RaisePropertyChanged(() => IsOpen);
                }
            }
        }

        /// <summary>
        /// Close window - informer
        /// </summary>
        public ICommand HideCommand
        {
            get
            {
                // The command is created on first access and cached, so every binding shares one
                // RelayCommand.
                return _hideCommand ?? (_hideCommand = new RelayCommand(
                    () =>
                    {
                        IsOpen = false;
                    }));
            }
        }
    }
}
