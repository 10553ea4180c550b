/*
 * A single dictionary from DevCommands to byte arrays, created on first access. The getter's lock
 * makes concurrent first calls share one instance, but it covers only that creation, not later
 * reads or writes of entries.
 */
using System.Collections.Generic;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    class CommandDictionary : Dictionary<DevCommands, byte[]>
    {
        private static object _lockerInstance = new object();
        private static CommandDictionary _instance;
        public static CommandDictionary Instance
        {
            get
            {
                lock (CommandDictionary._lockerInstance)
                {
                    return _instance ?? (_instance = new CommandDictionary());
                }
            }
        }

        /// <summary>
        /// Copies an empty dictionary, so the instance always starts with no entries.
        /// </summary>
        private CommandDictionary() : base(new Dictionary<DevCommands, byte[]>())
        { }
    }
}
