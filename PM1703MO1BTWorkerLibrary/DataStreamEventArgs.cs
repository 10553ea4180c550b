using System;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Аргументы событий потока данных прибора: один принятый кадр
    /// </summary>
    public class DataStreamEventArgs : EventArgs
    {
        public byte[] Data { get; private set; }

        /// <summary>
        /// Stores the array as given, so the sender and all handlers share it.
        /// </summary>
        public DataStreamEventArgs(byte[] data)
        {
            Data = data;
        }
    }
}
