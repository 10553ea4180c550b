using System;
using System.Reflection;

namespace PM1703MO1BTWorkerLibrary.InternalManagement.Logger
{
    /// <summary>
    /// Интерфейс описывающий Logger.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Запись в лог.
        /// </summary>
        void WriteLog();

        /// <summary>
        /// Запись в лог.
        /// </summary>
        /// <param name="message"></param>
        void WriteLog(string message);

        /// <summary>
        /// Запись в лог.
        /// </summary>
        /// <param name="ex"></param>
        void WriteLog(Exception ex);
    }

    /// <summary>
    /// Internal counterpart of ILogger that logs by MethodBase; being internal, it stays outside
    /// the library's public surface.
    /// </summary>
    internal interface IMethodLogger
    {
        /// <summary>
        /// Запись в лог.
        /// </summary>
        void WriteLog(MethodBase method);
    }
}
