// Стенд прибора PM1703MO-1BT (настоящего прибора на этих машинах нет). Отвечает на текстовый протокол
// прибора (PM1703 $<n> <команда> CRC=<crc>) на псевдотерминале, как прибор на своём COM-порту, и
// регистрирует порт для стенда WMI (файл в папке PM1703_SERIAL_PORTS). Всё, что он отвечает, берётся
// из его состояния: начальные значения - из "флэша" (flash.txt), записанное читается обратно, история
// растёт с событиями, спектр - счёт, который он набирает, поток ANSI - записи каждые 250 мс.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace PM1703DeviceSimulator
{
    public class DeviceSimulator : IDisposable
    {
        public const string PortsVariable = "PM1703_SERIAL_PORTS";

        private const string Model = "PM1703MO1BT";
        private const int CodePage = 1251;
        private const int Channels = 1024;
        private const int NeutronChannels = 256;
        private const int SpectrumBlocks = 8;
        private const int RecordsInBlock = 4;

        /// <summary>
        /// слова только для чтения: их нельзя записать
        /// </summary>
        private static readonly string[] ReadOnly = { "ID", "der1<>", "der2<>", "BatCur", "Temp", "LLD_Cur", "tabt", "Set_DNDO_Inf" };

        /// <summary>
        /// фон в окнах W0..W5 и нейтроны, отсчётов в секунду
        /// </summary>
        private static readonly double[] BackgroundWindowRates = { 8, 12, 16, 4, 2, 1 };
        private static readonly double[] SourceWindowRates = { 0, 4, 60, 40, 0, 0 };
        private const double NeutronRate = 0.4;

        /// <summary>
        /// начало отсчёта времени прибора
        /// </summary>
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);

        private readonly object _locker = new object();
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>();
        private readonly Dictionary<int, ushort> _words = new Dictionary<int, ushort>();
        private readonly List<byte[]> _history = new List<byte[]>();
        private readonly List<byte[]> _technologicalHistory = new List<byte[]>();
        private readonly double[] _spectrum = new double[Channels];
        private readonly double[] _neutronSpectrum = new double[NeutronChannels];
        private readonly Encoding _encoding = Encoding.GetEncoding(CodePage);

        private int _historyRead;
        private int _technologicalHistoryRead;
        private DateTime _accumulated = DateTime.Now;
        private DateTime _spectrumCleared = DateTime.Now;
        private double _dose;
        private TimeSpan _clockOffset;
        private int _temperature = 20;
        private bool _sourcePresent;

        private Pty _pty;
        private Thread _thread;
        private volatile bool _running;
        private string _registryFile;
        private Timer _streamTimer;
        private DateTime _streamStart;
        private int _streamRecords;

        public DeviceSimulator(string flashFile)
        {
            foreach (var line in File.ReadAllLines(flashFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                var pair = line.Split(new[] { '=' }, 2);
                if (pair[0].StartsWith("@"))
                    _words[int.Parse(pair[0].Substring(1), NumberStyles.HexNumber)] = ushort.Parse(pair[1], NumberStyles.HexNumber);
                else
                    _parameters[pair[0]] = pair[1];
            }
            Unsupported = new HashSet<string>();
        }

        /// <summary>
        /// слова протокола, которых этот прибор не знает: на них он отвечает SYNTAX ERR
        /// </summary>
        public HashSet<string> Unsupported { get; private set; }

        public string Serial
        {
            get { lock (_locker) return _parameters["sn"]; }
        }

        public string PortName
        {
            get { return _pty.SlaveName; }
        }

        /// <summary>
        /// температура детектора, °C: её меняет тот, кто запустил стенд
        /// </summary>
        public int Temperature
        {
            get { lock (_locker) return _temperature; }
            set
            {
                lock (_locker)
                {
                    Accumulate();
                    _temperature = value;
                }
            }
        }

        /// <summary>
        /// у детектора источник Cs-137: счёт растёт
        /// </summary>
        public bool SourcePresent
        {
            get { lock (_locker) return _sourcePresent; }
            set
            {
                lock (_locker)
                {
                    Accumulate();
                    _sourcePresent = value;
                }
            }
        }

        public string Parameter(string word)
        {
            lock (_locker) return _parameters[word];
        }

        /// <summary>
        /// Включает прибор: открывает порт и регистрирует его
        /// </summary>
        public void Start()
        {
            _pty = new Pty();
            lock (_locker)
                _history.Add(HistoryRecord('1', new byte[0]));

            var folder = Environment.GetEnvironmentVariable(PortsVariable);
            if (string.IsNullOrEmpty(folder))
                throw new InvalidOperationException(PortsVariable + " must name the folder of the serial port registry");
            Directory.CreateDirectory(folder);
            _registryFile = Path.Combine(folder, Serial + ".port");
            File.WriteAllText(_registryFile, string.Format("DeviceID={0}\nPNPDeviceID=USB\\VID_2047&PID_0A1B\\{1}\n", PortName, Serial));

            _running = true;
            _thread = new Thread(Serve) { IsBackground = true, Name = "PM1703 stand-in" };
            _thread.Start();
        }

        /// <summary>
        /// Выключает прибор: порт пропадает
        /// </summary>
        public void Stop()
        {
            if (!_running)
                return;
            _running = false;
            lock (_locker)
                StopStream();
            File.Delete(_registryFile);
            _thread.Join();
            _pty.Dispose();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Serve()
        {
            var buffer = new byte[4096];
            var received = new StringBuilder();
            var request = new Regex(@"PM1703\s+\$(?<n>\d+)\s+(?<cmd>[^\r\n]*?)\s*CRC=(?<crc>\d+)\r?\n");
            while (_running)
            {
                var count = _pty.Read(buffer, 100);
                if (count == 0)
                    continue;
                received.Append(_encoding.GetString(buffer, 0, count));

                Match match;
                while ((match = request.Match(received.ToString())).Success)
                {
                    received.Remove(0, match.Index + match.Length);
                    var text = match.Value;
                    var signed = text.Substring(0, text.IndexOf("CRC=", StringComparison.Ordinal) + 4);
                    if (Crc(signed).ToString(CultureInfo.InvariantCulture) != match.Groups["crc"].Value)
                        continue;

                    lock (_locker)
                    {
                        var serial = _parameters["sn"];
                        var answer = Answer(match.Groups["cmd"].Value);
                        if (answer != null)
                            Send(serial, match.Groups["n"].Value, answer);
                    }
                }
            }
        }

        private void Send(string serial, string number, string data)
        {
            var text = string.Format("{0} #{1} ${2} {3} CRC=", Model, serial, number, data);
            _pty.Write(_encoding.GetBytes(text + Crc(text) + "\r\n"));
        }

        private ushort Crc(string data)
        {
            var crc = (ushort)0xFFFF;
            foreach (var d in _encoding.GetBytes(data))
            {
                crc ^= d;
                for (var j = 0; j < 8; j++)
                    crc = (crc & 1) == 0 ? (ushort)(crc >> 1) : (ushort)((crc >> 1) ^ 0x8408);
            }
            return (ushort)~crc;
        }

        #region Команды

        private string Answer(string command)
        {
            Accumulate();
            var word = Regex.Match(command, @"^[^\s=?]+(<>)?").Value;
            if (Unsupported.Contains(word))
                return word + "=SYNTAX ERR";

            if (command == word + "?")
                return Read(word);

            if (command.StartsWith(word + "="))
                return Write(word, command.Substring(word.Length + 1));

            switch (word)
            {
                case "ID":
                    return _parameters["ID"];
                case "info":
                    return Info();
                case "delete_history":
                    _history.Clear();
                    _historyRead = 0;
                    return word;
                case "read_history0":
                    _historyRead = 0;
                    return HistoryBlock(_history, ref _historyRead);
                case "read_history":
                    return HistoryBlock(_history, ref _historyRead);
                case "read_history_T_0":
                    _technologicalHistoryRead = 0;
                    return HistoryBlock(_technologicalHistory, ref _technologicalHistoryRead);
                case "read_history_T":
                    return HistoryBlock(_technologicalHistory, ref _technologicalHistoryRead);
                case "Sav_His_T":
                    return SaveTechnologicalHistory(command.Substring(word.Length).TrimStart(' '));
                case "de_Reset":
                    _history.Add(HistoryRecord('R', new byte[0]));
                    _dose = 0;
                    return word;
                case "Clr_SP":
                    Array.Clear(_spectrum, 0, Channels);
                    Array.Clear(_neutronSpectrum, 0, NeutronChannels);
                    _spectrumCleared = DateTime.Now;
                    return word;
                case "tabt_del":
                    _parameters["tabt"] = string.Join(" ", _parameters["tabt"].Split(' ').Select(p => "0"));
                    return word;
                case "Set_DNDO_Inf":
                    return ToggleStream();
                default:
                    return word + "=SYNTAX ERR";
            }
        }

        private string Read(string word)
        {
            switch (word)
            {
                case "LongTime":
                    return word + "=" + DeviceTime();
                case "Temp":
                    return word + "=" + _temperature;
            }
            return _parameters.ContainsKey(word) && word != "ID" ? word + "=" + _parameters[word] : word + "=SYNTAX ERR";
        }

        private string Write(string word, string value)
        {
            switch (word)
            {
                case "R_INF":
                    var address = int.Parse(value, NumberStyles.HexNumber);
                    return _words.ContainsKey(address) ? string.Format("R_INF={0} {1:X4}", value, _words[address]) : "R_INF=SYNTAX ERR";
                case "W_INF":
                    var pair = value.Split(' ');
                    var writeAddress = int.Parse(pair[0], NumberStyles.HexNumber);
                    if (!_words.ContainsKey(writeAddress) || pair.Length != 2)
                        return "W_INF=SYNTAX ERR";
                    _words[writeAddress] = ushort.Parse(pair[1], NumberStyles.HexNumber);
                    return "W_INF=" + value;
                case "M_Sp":
                    return SpectrumBlock(word, value, _spectrum);
                case "M_SpN":
                    return SpectrumBlock(word, value, _neutronSpectrum);
                case "LongTime":
                    _clockOffset = Epoch.AddSeconds(uint.Parse(value)) - DateTime.Now;
                    return word + "=" + value;
            }

            if (!_parameters.ContainsKey(word) || ReadOnly.Contains(word))
                return word + "=SYNTAX ERR";

            if (word == "Sigm" || word == "Sigm_N" || word == "Flag1" || word == "Flag2")
            {
                var before = Settings();
                _parameters[word] = word.StartsWith("Flag") ? "0X" + value : value;
                var after = Settings();
                if (!before.SequenceEqual(after))
                    _history.Add(HistoryRecord('S', before.Concat(after).SelectMany(BitConverter.GetBytes).ToArray()));
            }
            else
            {
                _parameters[word] = value;
            }
            return word + "=" + value;
        }

        /// <summary>
        /// сигмы гамма и нейтрон, флаги 1 и 2, как их пишет запись 'S' истории
        /// </summary>
        private ushort[] Settings()
        {
            return new[]
            {
                ushort.Parse(_parameters["Sigm"]), ushort.Parse(_parameters["Sigm_N"]),
                ushort.Parse(_parameters["Flag1"].Substring(2), NumberStyles.HexNumber),
                ushort.Parse(_parameters["Flag2"].Substring(2), NumberStyles.HexNumber)
            };
        }

        private string Info()
        {
            var rate = GammaRates().Sum();
            var seconds = (int)(DateTime.Now - _spectrumCleared).TotalSeconds;
            var accuracy = (int)Math.Min(99, 100 / Math.Sqrt(Math.Max(1, rate * Math.Max(1, seconds))));
            return string.Format(CultureInfo.InvariantCulture, "BDG={0}CPS~{1} DER={2:0.00}mkSv/h temp{3:+0;-0;+0} Time{4}",
                (int)rate, accuracy, DoseRate(), _temperature, seconds);
        }

        #endregion Команды

        #region История

        /// <summary>
        /// Запись истории в 32 байта: время, код, инфо, CPS, МЭД, CPS нейтронов, доза, время дозы, состояние
        /// (у записи 'S' с 6-го байта старые и новые сигмы и флаги)
        /// </summary>
        private byte[] HistoryRecord(char code, byte[] changed)
        {
            var record = new byte[32];
            BitConverter.GetBytes(DeviceTime()).CopyTo(record, 0);
            record[4] = (byte)code;
            BitConverter.GetBytes((ushort)GammaRates().Sum()).CopyTo(record, 6);
            BitConverter.GetBytes((float)DoseRate()).CopyTo(record, 8);
            BitConverter.GetBytes((float)NeutronRate).CopyTo(record, 12);
            BitConverter.GetBytes(_dose).CopyTo(record, 16);
            changed.CopyTo(record, 6);
            return record;
        }

        private uint DeviceTime()
        {
            return (uint)((DateTime.Now + _clockOffset) - Epoch).TotalSeconds;
        }

        /// <summary>
        /// Блок истории: BLK=номер и по 8 слов 0x........ на запись; последний блок кончается END
        /// </summary>
        private static string HistoryBlock(List<byte[]> records, ref int read)
        {
            var block = new StringBuilder("BLK=" + (read / RecordsInBlock));
            foreach (var record in records.Skip(read).Take(RecordsInBlock))
                for (var i = 0; i < 32; i += 4)
                    block.AppendFormat(" 0x{0:x8}", BitConverter.ToUInt32(record, i));
            read = Math.Min(records.Count, read + RecordsInBlock);
            if (read >= records.Count)
                block.Append(" END");
            return block.ToString();
        }

        /// <summary>
        /// Технологическая запись: тип, 8 знаков пользователя и 17 знаков сообщения (пробелы переданы как '_')
        /// </summary>
        private string SaveTechnologicalHistory(string payload)
        {
            var bytes = _encoding.GetBytes(payload.PadRight(26, '_'));
            var record = new byte[32];
            BitConverter.GetBytes(DeviceTime()).CopyTo(record, 0);
            Array.Copy(bytes, 0, record, 4, 26);
            _technologicalHistory.Add(record);
            return "Sav_His_T";
        }

        #endregion История

        #region Спектр

        /// <summary>
        /// Линии, которые видит детектор: контрольный источник Eu-152 (122, 344.28 и 1408 кэВ) всегда,
        /// Cs-137 (662 кэВ), когда источник поднесли. Энергия на канал - 3 кэВ при 20 °C и растёт на 0.05 % на градус
        /// </summary>
        private double[] GammaRates()
        {
            var lines = new List<double[]> { new[] { 121.78, 2000 }, new[] { 344.28, 1500 }, new[] { 1408.0, 750 } };
            if (_sourcePresent)
                lines.Add(new[] { 661.66, 2000 });

            var keVPerChannel = 3 * (1 + 0.0005 * (_temperature - 20));
            var rates = new double[Channels];
            for (var i = 0; i < Channels; i++)
            {
                var energy = i * keVPerChannel;
                if (energy < 30)
                    continue;
                var density = 40 * Math.Exp(-energy / 300) + 0.5;
                foreach (var line in lines)
                {
                    var sigma = Math.Sqrt(400 + 3.889 * (line[0] - 122)) / 2.355;
                    density += line[1] * Math.Exp(-Math.Pow(energy - line[0], 2) / (2 * sigma * sigma)) / (sigma * Math.Sqrt(2 * Math.PI));
                }
                rates[i] = density * keVPerChannel;
            }
            return rates;
        }

        private double DoseRate()
        {
            return _sourcePresent ? 5.12 : 0.12;
        }

        /// <summary>
        /// Набирает спектр и дозу за время с прошлого обращения
        /// </summary>
        private void Accumulate()
        {
            var now = DateTime.Now;
            var seconds = (now - _accumulated).TotalSeconds;
            _accumulated = now;
            var rates = GammaRates();
            for (var i = 0; i < Channels; i++)
                _spectrum[i] += rates[i] * seconds;
            for (var i = 0; i < NeutronChannels; i++)
                _neutronSpectrum[i] += NeutronRate * seconds * Math.Exp(-Math.Pow(i - 100, 2) / 200) / Math.Sqrt(200 * Math.PI);
            _dose += DoseRate() * seconds / 3600;
        }

        private static string SpectrumBlock(string word, string block, double[] spectrum)
        {
            var size = spectrum.Length / SpectrumBlocks;
            var index = int.Parse(block);
            if (index < 0 || index >= SpectrumBlocks)
                return word + "=SYNTAX ERR";
            return word + "=" + block + " " + string.Join(" ", spectrum.Skip(index * size).Take(size).Select(p => (ushort)Math.Min(ushort.MaxValue, p)));
        }

        #endregion Спектр

        #region Поток ANSI

        /// <summary>
        /// Set_DNDO_Inf включает поток (ответ - заголовок: пороги, фон, коэффициенты МЭД) и выключает его
        /// </summary>
        private string ToggleStream()
        {
            if (_streamTimer != null)
            {
                StopStream();
                return "Set_DNDO_Inf=0";
            }

            _streamStart = DateTime.Now;
            _streamRecords = 0;
            var serial = _parameters["sn"];
            _streamTimer = new Timer(p => SendRecord(serial), null, 250, 250);
            return _parameters["Set_DNDO_Inf"];
        }

        private void StopStream()
        {
            if (_streamTimer != null)
                _streamTimer.Dispose();
            _streamTimer = null;
        }

        /// <summary>
        /// Запись потока: LT - живое время (2 с), W_0..W_5 - счёт окон за последние 2 с, N - нейтроны за них же
        /// </summary>
        private void SendRecord(string serial)
        {
            lock (_locker)
            {
                if (_streamTimer == null)
                    return;
                _streamRecords++;
                // счёт от включения прибора: поток застаёт уже идущее измерение
                var end = 1000 + _streamRecords * 0.25;
                var start = end - 2;
                var rates = BackgroundWindowRates.Select((p, i) => p + (_sourcePresent ? SourceWindowRates[i] : 0));
                var windows = rates.Select((p, i) => string.Format("W_{0}={1}", i, Counts(p, start, end)));
                Send(serial, "0", string.Format("LT=2000 {0} N={1}", string.Join(" ", windows), Counts(NeutronRate, start, end)));
            }
        }

        /// <summary>
        /// отсчёты за [start, end) секунд потока при постоянной скорости
        /// </summary>
        private static long Counts(double rate, double start, double end)
        {
            return (long)Math.Floor(rate * end) - (long)Math.Floor(rate * start);
        }

        #endregion Поток ANSI
    }
}
