/*
 * Builds and parses the device's text frames in code page 1251. Every frame holds the device type,
 * a number after '$', the payload, and "CRC=" followed by a decimal CRC-16 over all text from the
 * device type up to and including "CRC=". Incoming frames also carry a serial after '#'. The
 * building constructor takes its number from a static counter shared by all instances and ends the
 * frame with CR LF. The parsing constructor matches the frame with a regex, checks the CRC and
 * optionally the serial, and exposes the payload and serial.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using PM1703MO1BTWorkerLibrary.Exceptions;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    public class DeviceCmd
    {
        private const string DEVICE_TYPE = "PM1703";
        private const string SERIAL_CHAR = "#";
        private const string COUNT_CHAR = "$";
        private const string CRC_TXT = "CRC=";

        private const string STR_END = "\r\n";

        /// <summary>
        /// Used for every text-to-byte conversion here, including the bytes fed to the CRC.
        /// </summary>
        public const int CodePage = 1251;

        public byte[] BinaryData
        {
            get;
            private set;
        }

        public bool IsParsed
        {
            get;
            private set;
        }

        public string Serial
        {
            get;
            private set;
        }

        public static string DeviceType
        {
            get
            {
                return DEVICE_TYPE;
            }
        }

        /// <summary>
        /// Sequence number of the last built frame, shared by every instance and reset by
        /// ClearIncrement.
        /// </summary>
        private static ushort _number;

        public string StringData
        {
            get;
            private set;
        }

        /// <summary>
        /// Parsing constructor; a null devSerial skips the serial check.
        /// </summary>
        public DeviceCmd(string devSerial, byte[] data)
        {
            var textStr = Encoding.GetEncoding(CodePage).GetString(data);
            // Expects, case-insensitively, a word starting with the device type, '#' and digits,
            // '$' and digits, a payload taken lazily up to "CRC=", and then decimal CRC digits.
            var reg = new Regex(string.Format("\\b(?<dtype>{0}\\w*)\\s*{1}(?<number>\\d*)\\s*\\{2}(?<count>\\d*)\\s*(?<data>[^\\0]+?)\\s*{3}(?<crc>\\d*)",DEVICE_TYPE,SERIAL_CHAR,COUNT_CHAR,CRC_TXT), RegexOptions.IgnoreCase);
            var match = reg.Match(textStr);
            // Covers the text from the device type up to the CRC digits, so "CRC=" is included,
            // just as the building constructor does. If the match fails, both group indices are 0,
            // so the CRC is taken over an empty string and the check below rejects the frame.
            ushort crc = GetCrc(textStr.Substring(match.Groups["dtype"].Index, match.Groups["crc"].Index - match.Groups["dtype"].Index));
            ushort receivedCrc;
            // A failed match, or CRC digits that do not fit a ushort such as "70000", gives
            // IncorrectFormat; a CRC mismatch then gives the Crc error.
            if (!match.Success || !ushort.TryParse(match.Groups["crc"].Value, out receivedCrc))
                throw new DeviceExchangeException(ErrorId.IncorrectFormat);

            //Проверка CRC
            if (crc != receivedCrc)
                throw new DeviceExchangeException(ErrorId.Crc);

            StringData = match.Result("${data}").Trim();
            // Serial is the digit string after '#'. The check that follows runs only when
            // devSerial is given and this serial is nonzero, so "#0" is accepted for any expected
            // serial. Otherwise the two strings are compared ordinally, so "007" and "7" differ.
            Serial = match.Result("${number}");

            //Проверка серийника

            if ((devSerial != null && ulong.Parse(Serial) != 0) && string.Compare(Serial, devSerial, StringComparison.OrdinalIgnoreCase) != 0)
                throw new DeviceExchangeException(ErrorId.SerialNumber);

            IsParsed = true;
        }

        /// <summary>
        /// Building constructor; the number argument is only stored in Serial and never written
        /// into the frame.
        /// </summary>
        public DeviceCmd(string number, string cmd)
        {
            Serial = number;
            // The counter runs 1, 2 and so on up to 65535, then wraps to 0.
            _number = (ushort)((_number + 1) > 0xFFFF ? 0 : (_number + 1));
            // With the counter at 5, the text reads "PM1703 $5 ", then the command, then " CRC=",
            // and the CRC digits and CR LF are appended after it.
            var str = string.Format("{0} ${1} {2} {3}", DeviceType, _number.ToString("D"), cmd, CRC_TXT);
            var crc = GetCrc(str);
            str = str + crc.ToString("D");
            str = str + STR_END;
            this.BinaryData = Encoding.GetEncoding(CodePage).GetBytes(str);
            IsParsed = true;
        }

        /// <summary>
        /// CRC-16 with the reflected polynomial 0x8408, initial value 0xFFFF and a final inversion,
        /// which are the CRC-16/X-25 parameters. The result lies between 0 and 65535 and is written
        /// in decimal.
        /// </summary>
        private static UInt16 GetCrc(string data)
        {
            var crc = (ushort) 0xFFFF;
            var bufd = Encoding.GetEncoding(CodePage).GetBytes(data);
            foreach (var d in bufd)
            {
                crc ^= d;
                for (var j = 0; j < 8; j++)
                {
                    if ((crc & 1) == 0)
                    {
                        crc >>= 1;
                    }
                    else
                    {
                        crc >>= 1;
                        crc ^= 0x8408;
                    }
                }
            }

            return (ushort)~crc;

        }
        /// <summary>
        /// After this reset, the next frame built is numbered 1.
        /// </summary>
        internal static void ClearIncrement()
        {
            _number = 0;
        }
    }
}
