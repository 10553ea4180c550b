/*
 * Appends timestamped text lines to one log file in the user's local application data folder,
 * using a single lazily created shared instance. Instance and Write lock the same static object,
 * so creating the instance and every append happen one thread at a time. The exception and method
 * overloads reduce their argument to a message and pass it to the timestamped overload, which then
 * calls Write. The parameterless overload writes an empty line with no timestamp.
 */
using System;
using System.IO;
using System.Reflection;

namespace PM1703MO1BTWorkerLibrary.InternalManagement.Logger
{
    /// <summary>
    /// Журнал библиотеки: простой текстовый файл PM1703MO1BTWorkerLibrary.log в папке данных пользователя (PM1703)
    /// </summary>
    internal class GeneralLogger : ILogger, IMethodLogger
    {
        /// <summary>
        /// Serves as the lock for both lazy creation in Instance and each file append in Write.
        /// </summary>
        private static readonly object _lockerInstance = new object();
        private static GeneralLogger _instance;

        private readonly string _fileName;

        private GeneralLogger()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PM1703");
            // CreateDirectory does nothing when the folder already exists, so the folder is in
            // place before the first append.
            Directory.CreateDirectory(folder);
            _fileName = Path.Combine(folder, "PM1703MO1BTWorkerLibrary.log");
        }

        public static GeneralLogger Instance
        {
            get
            {
                lock (_lockerInstance)
                {
                    return _instance ?? (_instance = new GeneralLogger());
                }
            }
        }

        private void Write(string line)
        {
            lock (_lockerInstance)
            {
                try
                {
                    // AppendAllText opens, appends and closes the file on each call and creates
                    // the file if it is absent. Only IOException is swallowed here; other
                    // exception types reach the caller.
                    File.AppendAllText(_fileName, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    // журнал не должен мешать обмену с прибором
                }
            }
        }

        public void WriteLog()
        {
            Write(string.Empty);
        }

        public void WriteLog(string message)
        {
            // Local time with millisecond precision comes before the message, separated by one
            // space.
            Write(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, message));
        }

        public void WriteLog(Exception ex)
        {
            WriteLog(ex.GetType().Name + ": " + ex.Message);
        }

        public void WriteLog(MethodBase method)
        {
            // Only the simple type name is written, so same-named types in different namespaces
            // produce identical lines.
            WriteLog(method.DeclaringType.Name + "." + method.Name);
        }
    }
}
