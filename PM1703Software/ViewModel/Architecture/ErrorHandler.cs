/*
 * Runs actions and converts any exception they throw into a localized message and a message-box
 * icon. The result is published through the ErrorHandled event instead of being rethrown. One
 * process-wide instance is created lazily under a lock and shared by every caller of Instance.
 */
using System;
using System.Windows;
using PM1703MO1BTWorkerLibrary.Exceptions;
using PM1703Software.Csv;
using PM1703Software.Properties;

namespace PM1703Software.ViewModel.Architecture
{
    public class ErrorHandler : IErrorHandler
    {
        private static ErrorHandler _instance;
        private static readonly object _instanceLocker = new object();

        public event EventHandler<ErrorResultEventArgs> ErrorHandled;

        public static ErrorHandler Instance
        {
            get
            {
                // The lock keeps creation to a single instance; every access takes it, not just
                // the first.
                lock (_instanceLocker)
                {
                    return _instance ?? (_instance = new ErrorHandler());
                }
            }
        }

        private ErrorHandler()
        {
        }

        /// <summary>
        /// Subscribers run synchronously on the thread that called Handle, which may be a
        /// background task.
        /// </summary>
        private void OnErrorHandled(ErrorResultEventArgs e)
        {
            if (ErrorHandled != null)
            {
                ErrorHandled(this, e);
            }
        }

        /// <summary>Выполняет действие с обработкой возможных исключений</summary>
        /// <param name="act">Действие</param>
        public void Handle(Action act)
        {
            var errorString = string.Empty;
            var image = MessageBoxImage.Error;
            // Exceptions never leave Handle: each catch only picks the message and icon, and the
            // final catch covers any other exception type.
            try
            {
                act();
            }
            catch (DeviceNotFoundException)
            {
                errorString = Resources.Device_not_found;
            }
            catch (SendingDeviceException)
            {
                errorString = Resources.Transmission_error;
            }
            catch (WriteValueByAddressException)
            {
                errorString = Resources.Writing_error;
            }
            catch (CentroidNotFoundException)
            {
                // Centroid and calibration-math failures are shown as warnings; every other case
                // keeps the Error icon.
                image = MessageBoxImage.Warning;
                errorString = Resources.Centroid_not_found;
            }
            catch (ErrorReadingSpectrumException)
            {
                errorString = Resources.Spectrum_reading_error;
            }
            catch (SyntaxErrorException)
            {
                errorString = Resources.Device_error;
            }
            catch (CalibrationMathException exception)
            {
                image = MessageBoxImage.Warning;
                // The calibration exception supplies its own message instead of a resource string.
                errorString = exception.Message;
            }
            catch (SavingException)
            {
                errorString = Resources.HistoryCsvSaveError;
            }
            catch (Exception)
            {
                errorString = Resources.Unknow_error;
            }

            // No event is raised when the action completes without an exception.
            if (!string.IsNullOrEmpty(errorString))
            {
                OnErrorHandled(new ErrorResultEventArgs(errorString, image));
            }
        }
    }

    public class ErrorResultEventArgs : EventArgs
    {
        public string Result { get; private set; }

        public MessageBoxImage Image { get; private set; }

        public ErrorResultEventArgs(string result, MessageBoxImage image)
        {
            Result = result;
            Image = image;
        }
    }
}
