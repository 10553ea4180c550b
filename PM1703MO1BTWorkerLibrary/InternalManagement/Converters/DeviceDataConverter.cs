/*
 * Turns raw device replies into typed values. Most public methods build a DeviceCmd from the
 * bytes, split its StringData on "=" and parse the part after it, usually requiring exactly one
 * "=". When the reply has the wrong shape they fall back to 0, null or the epoch, while malformed
 * numbers often make Parse throw. History and technological-history replies are instead cut into
 * fixed-length binary records. Lists of window values go through private helpers that either
 * number them or group them into temperature bands. No state is kept between calls.
 */
using PM1703MO1BTWorkerLibrary.History;
using PM1703MO1BTWorkerLibrary.Spectr;
using PM1703MO1BTWorkerLibrary.TechnologicalHistory;
using Galraro.DimUnits;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PM1703MO1BTWorkerLibrary.InternalManagement.Converters
{
    internal class DeviceDataConverter : IDeviceDataConverter
    {
        private const int LenSpectr = 1024;

        /// <summary>
        /// Reads time as whole seconds after the Unix epoch. The epoch has DateTimeKind.Local, so
        /// the count is laid onto local wall-clock time with no UTC conversion; for example, 90
        /// gives one and a half minutes past the epoch. The multiplication is done in long, so
        /// every UInt32 value fits.
        /// </summary>
        private DateTime DeviceTimeToDateTime(UInt32 time)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            var s = new TimeSpan(time*TimeSpan.TicksPerSecond);
            return epoch + s;
        }

        private Double TexasConvertToDouble(Byte[] arrConv)
        {
            return TexasConverter.BYTE_TO_DOUBLE(arrConv, 0);
        }

        private String ConvertToString(Byte[] data)
        {
            return Encoding.ASCII.GetString(data);
        }

        private DeviceFlag1 ConvertToDeviceFlag1(Byte[] data)
        {
            return (DeviceFlag1)BitConverter.ToUInt16(data, 0);
        }

        private DeviceFlag2 ConvertToDeviceFlag2(Byte[] data)
        {
            return (DeviceFlag2)BitConverter.ToUInt16(data, 0);
        }

        private DateTime ToHistoryTime(Byte x1, Byte x2, Byte x3, Byte x4)
        {
            UInt32 seconds = (((UInt32)(x4) * 256 + (UInt32)x3) * 256 + (UInt32)x2) * 256 + (UInt32)x1;
            return new DateTime(1999, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
        }

        /// <summary>
        /// Numbers windows from 1 in input order, so { 5, 7 } becomes window 1 with 5 and window 2
        /// with 7.
        /// </summary>
        private DeviceWindowCollection GetWindowCollection(ushort[] data)
        {
            var coll = data.Select((t, i) => new DeviceWindow(i + 1, t));
            return new DeviceWindowCollection(coll);
        }

        /// <summary>
        /// Cuts data into groups of 8 and gives each group a 4-degree band starting at -48, each
        /// band beginning where the previous one ended. For example, 24 values give the bands -48
        /// to -44, -44 to -40 and -40 to -36. Inside a group, each value gets its index 0 to 7, and
        /// a final group shorter than 8 still forms a band.
        /// </summary>
        private TemperatureWindowCollection GetTemperatureWindowCollection(ushort[] data)
        {
            int start = -48;
            int step = 4;
            int s = start;
            int e = start + step;
            var list = new List<TemperatureWindow>();
            for (int i = 0; i < data.Length; i += 8)
            {
                var item = new TemperatureWindow(s, e, data.Skip(i).Take(8)
                    .Select((p, k) => new WindowValue(p, k)).ToList());
                list.Add(item);
                s = e;
                e += step;
            }
            return new TemperatureWindowCollection(list);
        }

        #region IDeviceDataConverter Members

        public string ConvertToHardwareVersion(byte[] data)
        {
            var model = new DeviceCmd(null, data);

            return model.StringData;
        }

        public string ConvertToSerialNumber(byte[] data)
        {
            var model = new DeviceCmd(null, data);

            return model.Serial;
        }

        /// <summary>
        /// Needs exactly one "=" followed by a decimal seconds count, which is added to the
        /// local-kind Unix epoch. Any other shape, or a number that does not parse, returns the
        /// epoch itself.
        /// </summary>
        public DateTime ConvertToDeviceTime(byte[] data)
        {
            var time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            if (splt.Length == 2)
            {
                UInt32 seconds;
                if (UInt32.TryParse(splt[1], out seconds))
                {
                    time = time.AddSeconds(seconds);
                }
            }
            return time;
        }

        /// <summary>
        /// Returns 0 when there is not exactly one "=" or the value is not a decimal UInt16, so a
        /// failure looks the same as a real zero.
        /// </summary>
        public UInt16 ConvertToUInt16(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            if (splt.Length == 2)
            {
                UInt16 result;
                if (UInt16.TryParse(splt[1], out result))
                {
                    return result;
                }
            }
            return 0;
        }

        /// <summary>
        /// Parses the value as hex after removing an uppercase "0X", so "=0X1F" gives 31. On
        /// failure TryParse leaves 0, which is cast like any other value.
        /// </summary>
        public SettingsPermissions ConvertToSettingsPermissions(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            UInt16 result = 0;
            if (splt.Length == 2)
            {
                UInt16.TryParse(splt[1].Replace("0X", string.Empty), NumberStyles.HexNumber,
                    CultureInfo.InvariantCulture, out result);
            }
            return (SettingsPermissions)result;
        }

        /// <summary>
        /// Cuts data into records of HistoryEvent.EVENT_LENGTH bytes, and integer division drops a
        /// trailing partial record. Device order is kept, except that an 'S' record may expand into
        /// several rows. The event code char is then cast straight to HistoryType.
        /// </summary>
        public List<IHistoryRow> ConvertToHistoryRowCollection(byte[] data)
        {
            var lst = new List<HistoryEvent>();

            for (int i = 0; i < data.Length / HistoryEvent.EVENT_LENGTH; i++)
            {
                byte[] td = new byte[HistoryEvent.EVENT_LENGTH];
                Array.Copy(data, i * HistoryEvent.EVENT_LENGTH, td, 0, HistoryEvent.EVENT_LENGTH);
                var model = new HistoryEvent(td);

                if (model.CodeFromDevice == 'S')
                {
                    int lastCount = lst.Count;
                    // Bytes 6 through 21 of the record are handed to HistoryChanged for the
                    // comparisons below.
                    byte[] changedData = td.Skip(6).Take(16).ToArray();
                    var changed = new HistoryChanged(changedData);
                    // One clone is added per differing setting, in the fixed order 'v', 'Z', 'X',
                    // 'Y', 'W'. A record whose Sound status and gamma sigma both differ therefore
                    // yields a 'Z' row followed by a 'Y' row.
                    if (!changed.EqualsStatusA(AlarmSettings.Vibro))
                    {
                        lst.Add(model.CloneByCode('v'));
                    }
                    if (!changed.EqualsStatusA(AlarmSettings.Sound))
                    {
                        lst.Add(model.CloneByCode('Z'));
                    }
                    if (!changed.EqualsStatusA(AlarmSettings.Light))
                    {
                        lst.Add(model.CloneByCode('X'));
                    }

                    if (changed.OldGammaSigma != changed.NewGammaSigma)
                    {
                        lst.Add(model.CloneByCode('Y'));
                    }
                    if (changed.OldNeutronSigma != changed.NewNeutronSigma)
                    {
                        lst.Add(model.CloneByCode('W'));
                    }
                    // When no comparison added a clone, the 'S' record itself is kept, with its
                    // dose rate and both count values set to null.
                    if (lastCount == lst.Count)
                    {
                        model.DoseRate = null;
                        model.CPS_N = null;
                        model.CPS = null;
                        lst.Add(model);
                    }
                }
                else
                {
                    lst.Add(model);
                }
            }
            // A null CPS stays null; any other value goes through Convert.ToUInt16. The remaining
            // fields are copied unchanged.
            return lst.Select(p => new HistoryRow
            {
                Cps = (p.CPS == null ? (ushort?)null : Convert.ToUInt16(p.CPS.Value)),
                CpsN = p.CPS_N,
                Time = p.Time,
                Der = p.DoseRate,
                Type = (HistoryType)p.CodeFromDevice,
                De = p.Dose
            }).Cast<IHistoryRow>().ToList();
        }

        public ISpectr ConvertToSpectrum(ushort[] data)
        {
            return new SpectrSpe(data.ToList(), 0);
        }

        /// <summary>
        /// Same hex parsing as ConvertToSettingsPermissions, with the result cast to AlarmSettings.
        /// </summary>
        public AlarmSettings ConvertToAlarmSettings(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            UInt16 result = 0;
            if (splt.Length == 2)
            {
                UInt16.TryParse(splt[1].Replace("0X", string.Empty), NumberStyles.HexNumber,
                    CultureInfo.InvariantCulture, out result);
            }
            return (AlarmSettings)result;
        }

        /// <summary>
        /// Takes the decimal value after "=", or 0 when the reply has another shape or the number
        /// does not parse.
        /// </summary>
        public UInt16 ConvertToHistoryInterval(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            UInt16 result = 0;
            if (splt.Length == 2)
            {
                UInt16.TryParse(splt[1], out result);
            }
            return Convert.ToUInt16(result);
        }

        /// <summary>
        /// Keys are token positions counted from 0, so "=10 20" gives { 0: 10, 1: 20 }. Returns
        /// null unless there is exactly one "=". A token that is not a UInt16, such as an empty one
        /// produced by a double space, makes Convert.ToUInt16 throw.
        /// </summary>
        public Dictionary<int, UInt16> ConvertToTemperatureTable(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            Dictionary<int, UInt16> ret = null;
            if (splt.Length == 2)
            {
                var arr = splt[1].Trim().Split(' ');
                ret = arr.Select((p, i) => new KeyValuePair<int, UInt16>(i, Convert.ToUInt16(p)))
                    .ToDictionary(p => p.Key, p => p.Value);
            }
            return ret;
        }

        /// <summary>
        /// True only when the text between the first and second "=" is exactly "SYNTAX ERR". Unlike
        /// the parsers, this accepts replies with more than one "=".
        /// </summary>
        public bool HasError(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            return (splt.Length > 1) && (splt[1] == "SYNTAX ERR");
        }

        /// <summary>
        /// Uses the invariant culture, so "=1.5" gives 1.5 whatever the local decimal separator.
        /// Returns 0 without exactly one "=", and non-numeric text makes double.Parse throw.
        /// </summary>
        public double ConvertToDouble(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            double ret = 0;
            if (splt.Length == 2)
            {
                ret = double.Parse(splt[1], CultureInfo.InvariantCulture);
            }
            return ret;
        }

        /// <summary>
        /// Expects "&lt;min~max&gt;"; for example, "&lt;0.05~10&gt;" gives 0.05 to 10. A value
        /// without that shape leaves both groups empty, and double.Parse then throws. Returns null
        /// without exactly one "=".
        /// </summary>
        public IValueRange<double> ConvertToDerThresholdRange(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            IValueRange<double> ret = null;
            if (splt.Length == 2)
            {
                string r = "<(?<min>.+)\\~(?<max>.+)>";
                var m = Regex.Match(splt[1], r);
                var min = double.Parse(m.Groups["min"].Value, CultureInfo.InvariantCulture);
                var max = double.Parse(m.Groups["max"].Value, CultureInfo.InvariantCulture);
                ret = new ValueRange<double>(min, max);
            }
            return ret;
        }

        /// <summary>
        /// Reads the first two space-separated integers as min and max and ignores any further
        /// tokens. Returns null without exactly one "=".
        /// </summary>
        public WindowRange ConvertToWindowRange(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            if (splt.Length == 2)
            {
                var arr = splt[1].Trim().Split(' ');
                int min = Int32.Parse(arr[0]);
                int max = Int32.Parse(arr[1]);
                return new WindowRange(min, max);
            }
            return null;
        }

        /// <summary>
        /// Matches the whole reply text against one pattern. It captures the count before "CPS",
        /// the accuracy after "~", the DER value before "mkSv/h", a signed temperature and a signed
        /// time in seconds. Returns null on no match.
        /// </summary>
        public IDetectorInfo ConvertToDetectorInfo(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            string pattern = @"BDG=(?<cps>\d+)CPS\~(?<accuracy>\d+)\sDER=(?<der>.+)mkSv\/h\stemp(?<temperature>[\-\+]?\d+)\sTime(?<time>[\-\+]?\d+)";
            var m = Regex.Match(model.StringData, pattern);
            if (m.Success)
            {
                var cps = Int32.Parse(m.Groups["cps"].Value);
                var accuracy = Int32.Parse(m.Groups["accuracy"].Value);
                var der = double.Parse(m.Groups["der"].Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                var temperature = Int16.Parse(m.Groups["temperature"].Value);
                var time = Int32.Parse(m.Groups["time"].Value);
                // A negative time is taken as a 16-bit count that wrapped, so -1 becomes 65535
                // seconds and -10 becomes 65526.
                if (time < 0)
                {
                    time = UInt16.MaxValue + 1 + time;
                }
                return new DetectorInfo(cps, accuracy, der, temperature, TimeSpan.FromSeconds(time));
            }
            return null;
        }

        /// <summary>
        /// Values of 0 or below become 0, so "=12 -3 40" gives windows 1 to 3 holding 12, 0 and 40.
        /// </summary>
        public DeviceWindowCollection ConvertToDeviceWindows(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            ushort[] result = null;
            if (splt.Length == 2)
            {
                var arr = splt[1].Trim().Split(' ');
                result = arr.Select(p =>
                {
                    var tc = Convert.ToInt32(p);
                    return tc > 0 ? Convert.ToUInt16(p) : (ushort) 0;
                }).ToArray();
            }
            return GetWindowCollection(result);
        }

        /// <summary>
        /// Unlike ConvertToDeviceWindows, negatives are not clamped, so any value outside 0 to
        /// 65535 makes Convert.ToUInt16 throw.
        /// </summary>
        public DeviceWindowCollection ConvertToEnergyCalibration(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            ushort[] result = null;
            if (splt.Length == 2)
            {
                var arr = splt[1].Trim().Split(' ');
                result = arr.Select(p => Convert.ToUInt16(p)).ToArray();
            }
            return GetWindowCollection(result);
        }

        /// <summary>
        /// Same clamping as ConvertToDeviceWindows, but the values are grouped into temperature
        /// bands of 8 values each.
        /// </summary>
        public TemperatureWindowCollection ConvertToDeviceWindowsForTemperatureTables(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            ushort[] result = null;
            if (splt.Length == 2)
            {
                var arr = splt[1].Trim().Split(' ');
                result = arr.Select(p =>
                {
                    var tc = Convert.ToInt32(p);
                    return tc > 0 ? Convert.ToUInt16(p) : (ushort) 0;
                }).ToArray();
            }
            return GetTemperatureWindowCollection(result);
        }

        /// <summary>
        /// The device sends tenths as an integer, so "=15" gives 1.5. An unparseable value returns
        /// 0 at once.
        /// </summary>
        public double ConvertToSigma(byte[] data)
        {
            var model = new DeviceCmd(null, data);
            var splt = model.StringData.Split(new[]
            {
                "="
            }, StringSplitOptions.None);
            UInt16 result = 0;
            if (splt.Length == 2)
            {
                if (!UInt16.TryParse(splt[1], out result))
                {
                    return result;
                }
            }
            return result * 1.0 / 10;
        }

        /// <summary>
        /// Each pair of UInt16 words forms one date. BitConverter.GetBytes lays each word out in
        /// machine byte order, and the 4 bytes are read back as one UInt32, so on a little-endian
        /// machine the first word is the low half.
        /// </summary>
        public VerificationDateCollection ConvertToVerificationDates(ushort[] data)
        {
            var lst = new List<DateTime>();
            for (int i = 0; i < data.Count(); i += 2)
            {
                List<byte> byteCollection = new List<byte>();
                data.Skip(i).Take(2).Select(BitConverter.GetBytes).ToList().ForEach(p => byteCollection.AddRange(p) );
                // A pair of 0xFFFF words is treated as no stored date and replaced by the current
                // local time.
                if (byteCollection.All(p => p == 0xFF))
                {
                    lst.Add(DateTime.Now);
                }
                else
                {
                    lst.Add(DeviceParameters.DeviceTimeToDateTime(BitConverter.ToUInt32(byteCollection.ToArray(),0)));
                }
            }
            return new VerificationDateCollection(lst);
        }

        /// <summary>
        /// Walks data in 32-byte records. Bytes 0 to 3 are a UInt32 time for DeviceTimeToDateTime,
        /// byte 4 is the type, bytes 5 to 12 are the ASCII fw text and bytes 13 to 29 are the ASCII
        /// note. Bytes 30 and 31 are not read.
        /// </summary>
        public List<ITechnologicalHistory> ConvertToTechnologicalHistoryRowCollection(byte[] data)
        {
            var lst = new List<TechnologicalHistory.TechnologicalHistory>();

            for (int j = 0; j < data.Length; j += 32)
            {
                var t = data.Skip(j).Take(j+32);
                var time = DeviceTimeToDateTime(BitConverter.ToUInt32(t.Take(4).ToArray(), 0));
                var type = (TechnologicalHistoryType) t.ElementAt(4);
                // Underscores in both texts become spaces.
                string fw = Encoding.ASCII.GetString(t.Skip(5).Take(8).ToArray()).Replace("_", " ");
                string note = Encoding.ASCII.GetString(t.Skip(13).Take(17).ToArray()).Replace("_", " ");
                lst.Add(new TechnologicalHistory.TechnologicalHistory(note, fw, type, time));

            }
            return lst.Cast<ITechnologicalHistory>().ToList();
        }

        #endregion IDeviceDataConverter Members
    }
}
