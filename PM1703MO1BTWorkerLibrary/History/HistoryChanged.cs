/*
 * Decodes a 16-byte record of a settings change into old and new values of gamma sigma, neutron
 * sigma, permission flags and alarm flags. Each value is a 16-bit field that BitConverter reads in
 * the machine's byte order. EqualsStatusA then checks whether a single alarm flag changed.
 */
using System;

namespace PM1703MO1BTWorkerLibrary.History
{
    class HistoryChanged : IHistoryChanged
    {
        /// <summary>
        /// The old values sit at offsets 0, 2, 4 and 6, and the new values at 8, 10, 12 and 14. An
        /// array shorter than 16 bytes makes BitConverter throw.
        /// </summary>
        public HistoryChanged(byte[] data)
        {
            OldGammaSigma = BitConverter.ToUInt16(data, 0);
            OldNeutronSigma = BitConverter.ToUInt16(data, 2);
            OldStatus = (SettingsPermissions)BitConverter.ToUInt16(data, 4);
            OldStatusA = (AlarmSettings)BitConverter.ToUInt16(data, 6);
            NewGammaSigma = BitConverter.ToUInt16(data, 8);
            NewNeutronSigma = BitConverter.ToUInt16(data, 10);
            NewStatus = (SettingsPermissions)BitConverter.ToUInt16(data, 12);
            NewStatusA = (AlarmSettings)BitConverter.ToUInt16(data, 14);
        }

        public ushort OldGammaSigma
        {
            get;
            private set;
        }
        public ushort OldNeutronSigma
        {
            get;
            private set;
        }
        public SettingsPermissions OldStatus
        {
            get;
            private set;
        }
        public AlarmSettings OldStatusA
        {
            get;
            private set;
        }

        public ushort NewGammaSigma
        {
            get;
            private set;
        }
        public ushort NewNeutronSigma
        {
            get;
            private set;
        }
        public SettingsPermissions NewStatus
        {
            get;
            private set;
        }
        public AlarmSettings NewStatusA
        {
            get;
            private set;
        }
        /// <summary>
        /// Returns true when the flag is set in both the old and new alarm settings, or in neither,
        /// meaning that flag did not change. HasFlag throws ArgumentException if enm is not an
        /// AlarmSettings value.
        /// </summary>
        public bool EqualsStatusA(Enum enm)
        {
            return OldStatusA.HasFlag(enm) == NewStatusA.HasFlag(enm);
        }
    }
}
