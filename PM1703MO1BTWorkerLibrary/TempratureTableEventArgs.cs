/*
 * Carries a temperature table, keyed by int with ushort values, to handlers of an event. The
 * dictionary reference is stored as passed, and only the class itself can replace it.
 */
using System;
using System.Collections.Generic;

namespace PM1703MO1BTWorkerLibrary
{
    /// <summary>
    /// Аргументы события <see cref="IDeviceWorker.ReadTempratureTableCompleted"/>: таблица температур прибора
    /// </summary>
    public class TempratureTableEventArgs : EventArgs
    {
        public Dictionary<int, ushort> TempratureTable { get; private set; }

        public TempratureTableEventArgs(Dictionary<int, ushort> tempratureTable)
        {
            TempratureTable = tempratureTable;
        }
    }
}
