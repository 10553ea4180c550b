// Стенд вместо WMI (System.Management) для машин без Windows: Mono-вариант этой сборки бросает
// NotImplementedException на любой запрос. Здесь только то, что вызывает ConnectionDeviceSubject:
// экземпляры Win32_SerialPort и события их создания/удаления. Последовательные порты берутся из папки,
// которую называет переменная окружения PM1703_SERIAL_PORTS: один файл на порт, строки
// "DeviceID=<имя порта>" и "PNPDeviceID=<идентификатор PnP>" (их пишет стенд прибора).
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, object> _values;

        internal PropertyDataCollection(Dictionary<string, object> values)
        {
            _values = values;
        }

        public PropertyData this[string propertyName]
        {
            get
            {
                if (!_values.ContainsKey(propertyName))
                    throw new ManagementException("Not found");
                return new PropertyData(_values[propertyName]);
            }
        }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementPath
    {
        internal ManagementPath(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }
    }

    public class ManagementBaseObject : Component
    {
        internal ManagementBaseObject(string className, Dictionary<string, object> values)
        {
            ClassPath = new ManagementPath(className);
            Properties = new PropertyDataCollection(values);
        }

        public ManagementPath ClassPath { get; private set; }

        public PropertyDataCollection Properties { get; private set; }

        public object GetPropertyValue(string propertyName)
        {
            return Properties[propertyName].Value;
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> _objects;

        internal ManagementObjectCollection(List<ManagementBaseObject> objects)
        {
            _objects = objects;
        }

        public List<ManagementBaseObject>.Enumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// последовательные порты, которые зарегистрировал стенд прибора
    /// </summary>
    internal static class SerialPortRegistry
    {
        public const string ClassName = "Win32_SerialPort";

        public static Dictionary<string, ManagementBaseObject> Read()
        {
            var result = new Dictionary<string, ManagementBaseObject>();
            var folder = Environment.GetEnvironmentVariable("PM1703_SERIAL_PORTS");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return result;

            foreach (var file in Directory.GetFiles(folder).OrderBy(p => p))
            {
                try
                {
                    var values = File.ReadAllLines(file)
                        .Select(l => l.Split(new[] { '=' }, 2))
                        .Where(p => p.Length == 2)
                        .ToDictionary(p => p[0].Trim(), p => (object)p[1].Trim());
                    if (values.ContainsKey("DeviceID") && values.ContainsKey("PNPDeviceID"))
                        result[file] = new ManagementBaseObject(ClassName, values);
                }
                catch (IOException)
                {
                    // файл удаляется или ещё пишется: прочтём при следующем опросе
                }
            }
            return result;
        }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string query)
        {
            QueryString = query;
        }

        internal string QueryString { get; private set; }
    }

    /// <summary>
    /// запрос программы один: SELECT * FROM Win32_SerialPort
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        /// <summary>
        /// The query string is ignored. Unlike System.Management, which runs the given WQL query,
        /// Get here returns every registered port file that has DeviceID and PNPDeviceID, whatever
        /// class or WHERE clause was asked for.
        /// </summary>
        public ManagementObjectSearcher(string queryString)
        {
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(SerialPortRegistry.Read().Values.ToList());
        }

        public void Dispose()
        {
        }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; private set; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    /// <summary>
    /// опрашивает реестр портов раз в WITHIN секунд и сообщает о созданных и удалённых экземплярах
    /// (запрос программы один: события экземпляров Win32_SerialPort)
    /// </summary>
    public class ManagementEventWatcher : Component
    {
        private readonly TimeSpan _within;
        private Timer _timer;
        private Dictionary<string, ManagementBaseObject> _known;
        private readonly object _locker = new object();

        public ManagementEventWatcher(WqlEventQuery query)
        {
            // Only the WITHIN interval is taken from the query; the event class and any WHERE
            // condition are ignored. Unlike WMI, creation and deletion are reported for every
            // registered port, and modification events never come. A query without a WITHIN number
            // makes double.Parse throw here.
            var match = Regex.Match(query.QueryString, @"WITHIN\s+(?<within>[\d.]+)", RegexOptions.IgnoreCase);
            _within = TimeSpan.FromSeconds(double.Parse(match.Groups["within"].Value, Globalization.CultureInfo.InvariantCulture));
        }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            lock (_locker)
            {
                _known = SerialPortRegistry.Read();
                _timer = new Timer(p => Poll(), null, _within, _within);
            }
        }

        public void Stop()
        {
            lock (_locker)
            {
                if (_timer != null)
                    _timer.Dispose();
                _timer = null;
            }
        }

        private void Poll()
        {
            var events = new List<ManagementBaseObject>();
            lock (_locker)
            {
                if (_timer == null)
                    return;
                var current = SerialPortRegistry.Read();
                events.AddRange(current.Where(p => !_known.ContainsKey(p.Key)).Select(p => Event("__InstanceCreationEvent", p.Value)));
                events.AddRange(_known.Where(p => !current.ContainsKey(p.Key)).Select(p => Event("__InstanceDeletionEvent", p.Value)));
                _known = current;
            }

            var handler = EventArrived;
            if (handler != null)
                events.ForEach(e => handler(this, new EventArrivedEventArgs(e)));
        }

        private static ManagementBaseObject Event(string className, ManagementBaseObject target)
        {
            return new ManagementBaseObject(className, new Dictionary<string, object> { { "TargetInstance", target } });
        }
    }
}
