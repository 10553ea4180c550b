/*
 * Immutable record of one history entry: a message, a user name, a type and a time. All four are
 * set once through a constructor and are read through ITechnologicalHistory.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.TechnologicalHistory
{
    public class TechnologicalHistory : ITechnologicalHistory
    {
        #region Ctor
        public TechnologicalHistory(string message, string userName, TechnologicalHistoryType type, DateTime time)
        {
            Message = message;
            UserName = userName;
           
            Type = type;
            Time = time;                        
        }

        /// <summary>
        /// Without a time argument, Time keeps its default, DateTime.MinValue.
        /// </summary>
        public TechnologicalHistory(string message, string userName, TechnologicalHistoryType type)
        {
            Message = message;
            UserName = userName;
            
            Type = type;
        }

        #endregion    

        #region Overrides of Object

        ///
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        ///
        public override string ToString()
        {
            // Only the time and type appear; the message and user name are left out. The time is
            // formatted with the current culture.
            return string.Format("Date: {0}, Type: {1}",
                                 Time, Type);            
        }

        #endregion

        #region Implementation of ITechnologicalHistory

        public DateTime Time { get; private set; } 

        public TechnologicalHistoryType Type { get; private set; }

        public string UserName { get; private set; }

        public string Message { get; private set; } 

        #endregion
    }

}
