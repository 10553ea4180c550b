/*
 * Parses a device history record of at least 32 bytes into the base-class fields: time, event
 * code, info byte, count rate, dose rate, neutron count, dose, dose time and state. The device
 * time is a number of seconds added to the 1970 epoch, which is marked as local time. The raw code
 * character is kept next to its mapped HistoryEventCode. The private parameterless constructor
 * backs CloneByCode, which builds a new event from the time and a supplied code character only.
 */
using System;
using System.Xml.Serialization;
using PM1703MO1BTWorkerLibrary.Exceptions;

namespace PM1703MO1BTWorkerLibrary.History
{
    public class HistoryEvent : HistoryItemEventBase
    {
        private HistoryEvent()
        { }

        /// <summary>
        /// Minimum length the byte constructor accepts; the last field read, a UInt16 at offset 29,
        /// occupies bytes 29 and 30.
        /// </summary>
        public const int EVENT_LENGTH = 32;

        public UInt32 Number
        {
            get;
            private set;
        }

        public UInt32 FullDoseTime
        {
            get;
            private set;
        }

        public double FullDose
        {
            get;
            private set;
        }


        /// <summary>
        /// Raw code character from the record. It keeps codes that map to Unknown, or that share a
        /// mapped value such as 'O' and 'L', distinguishable.
        /// </summary>
        public char CodeFromDevice
        {
            get;
            internal set;
        }

        public void ChangeTime(DateTime newTime)
        {
            this.Time = newTime;
        }

        /// <summary>
        /// Only the code character and Time are set. Code is not remapped from the new character
        /// and keeps its default enum value, and the measurements stay at their defaults, which is
        /// null for the nullable ones.
        /// </summary>
        public HistoryEvent CloneByCode(char code)
        {
            return new HistoryEvent()
                        {
                            CodeFromDevice = code,
                            Time = Time,
                        };
        }

        /// <summary>
        /// Input shorter than EVENT_LENGTH raises DeviceExchangeException with IncorrectFormat;
        /// longer input is accepted and the extra bytes are ignored.
        /// </summary>
        public HistoryEvent(byte[] data)
        {
            if (data.Length < EVENT_LENGTH)
                throw new DeviceExchangeException(ErrorId.IncorrectFormat);

            // Layout: UInt32 seconds at 0, code character at 4, info at 5, UInt16 count at 6,
            // float dose rate at 8, float neutron count at 12, double dose at 16, UInt32 dose time
            // at 24 and UInt16 state at 29. Byte 28 is not read.
            Time = DeviceTimeToDateTime(BitConverter.ToUInt32(data, 0));
            Code = ToHistoryEventCode((char)data[4]);
            CodeFromDevice = (char)data[4];
            Info = data[5];
            // The 16-bit count widens into the base class's uint? property, and the floats at
            // offsets 8 and 12 fill a double? and a float? respectively.
            CPS = BitConverter.ToUInt16(data, 6);
            DoseRate = BitConverter.ToSingle(data, 8);
            CPS_N = BitConverter.ToSingle(data, 12);
            Dose = BitConverter.ToDouble(data, 16);
            DoseTime = BitConverter.ToUInt32(data, 0x18);
            State = BitConverter.ToUInt16(data, 29);
        }

        private static DateTime DeviceTimeToDateTime(UInt32 time)
        {
            // The seconds count from midnight at the start of 1970, marked as local time; e.g.
            // 86400 yields exactly one day later.
            var deviceStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            // A uint multiplied by a long is computed as a long, so even the largest uint gives
            // only about 4.3e16 ticks, which cannot overflow.
            var seconds = new TimeSpan(time * TimeSpan.TicksPerSecond);

            return deviceStartTime + seconds;
        }

        /// <summary>
        /// The match is case-sensitive: 'B' and 'b' both give Battery, 'O' and 'L' both give
        /// DoseRateOvl, and any unlisted character gives Unknown.
        /// </summary>
        private static HistoryEventCode ToHistoryEventCode(char code)
        {
            switch (code)
            {
                case '0':
                    return HistoryEventCode.Off;
                case '1':
                    return HistoryEventCode.On;
                case 'C':
                    return HistoryEventCode.Calibration;
                case 'F':
                    return HistoryEventCode.Backround;
                case 'A':
                    return HistoryEventCode.AlarmSearch;
                case 'N':
                    return HistoryEventCode.AlarmNeutron;
                case 'O':
                    return HistoryEventCode.DoseRateOvl;
                case 'o':
                    return HistoryEventCode.DoseOvl;
                case 'D':
                    return HistoryEventCode.DoseThreshold1;
                case 'd':
                    return HistoryEventCode.DoseThreshold2;
                case 'R':
                    return HistoryEventCode.DoseReset;
                case 'S':
                    return HistoryEventCode.Sigma;
                case 'V':
                    return HistoryEventCode.Vibro;
                case 'E':
                    return HistoryEventCode.ScreenMode;
                case 'M':
                    return HistoryEventCode.MaxDer;
                case 'B':
                case 'b':
                    return HistoryEventCode.Battery;
                case 'e':
                    return HistoryEventCode.Error;
                case 'g':
                    return HistoryEventCode.DoseRateThreshold2;
                case 's':
                    return HistoryEventCode.Sound;
                case 'r':
                    return HistoryEventCode.Radio;
                case 'h':
                    return HistoryEventCode.Mode;
                case 'L':
                    return HistoryEventCode.DoseRateOvl;
                case 'G':
                    return HistoryEventCode.DoseRateThreshold1;
                default:
                    return HistoryEventCode.Unknown;
            }
        }
    }
}
