using System;
using System.Collections.Generic;

namespace PM1703MO1BTWorkerLibrary.TechnologicalHistory
{
    /// <summary>
    /// Работник с технологической историей устройства.
    /// </summary>
    public interface IDeviceTechnologicalHistoryWorker
    {
        /// <summary>
        /// Событие завершения операции чтения технологической истории.
        /// </summary>
        event EventHandler<TechnologicalHistoryEventArgs> ReadTechnologicalHistoryCompleted;

        /// <summary>
        /// Записи технологической истории.
        /// </summary>
        List<ITechnologicalHistory> LatestTechnologicalHistoryRowCollection { get; }

        /// <summary>
        /// Сохранить в устройство.
        /// </summary>
        /// <param name="history">Сохраняемые данные.</param>
        void SaveTechnologicalHistory(ITechnologicalHistory history);

        /// <summary>
        /// Считать из устройства.
        /// </summary>
        List<ITechnologicalHistory> ReadTechnologicalHistory();
    }
}
