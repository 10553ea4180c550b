using System;

namespace PM1703MO1BTWorkerLibrary.TechnologicalHistory
{
    /// <summary>
    /// Технологическая история устройства.
    /// </summary>
    public interface ITechnologicalHistory
    {
        /// <summary>
        /// Время.
        /// </summary>
        DateTime Time { get; }

        /// <summary>
        /// Тип записи.
        /// </summary>
        TechnologicalHistoryType Type { get; }

        /// <summary>
        /// Имя пользователя.
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// Сообщение.
        /// </summary>
        string Message { get; }
    }
}
