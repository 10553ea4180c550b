namespace PM1703MO1BTWorkerLibrary.Logger
{
    /// <summary>
    /// Writes log strings to a file; FilePath is get-only, so callers cannot redirect it.
    /// </summary>
    public interface IFileLogger
    {
        /// <summary>
        /// Путь к файлу.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Получить путь к директоории приложения.
        /// </summary>
        string GetAppPath();

        /// <summary>
        /// Записать строку в файл.
        /// </summary>
        /// <param name="str">Строка.</param>
        void LogToFile(string str);
    }
}
