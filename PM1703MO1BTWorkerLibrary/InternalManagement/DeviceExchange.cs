/*
 * Talks to the device over one serial port at a time, found by probing every connected port with
 * an ID request at 115200 baud, 8N1. All port reads and writes happen under one lock, and replies
 * are cut out of a shared receive buffer as whole frames ending in a CRC line. Request/reply calls
 * clear that buffer before writing. Stream mode runs a background thread that reads frame after
 * frame, passing the first to ReceivedHeader and the rest to ReceivedDataStream, until
 * ExchangingStream is set false, which also waits for that thread to finish.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using PM1703MO1BTWorkerLibrary.ConnectionObserver;
using PM1703MO1BTWorkerLibrary.Exceptions;
using PM1703MO1BTWorkerLibrary.InternalManagement.Logger;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
    /// <summary>
    /// Обмен с прибором по последовательному порту (Bluetooth или USB-serial)
    /// </summary>
    internal class DeviceExchange : IDeviceExchange
    {
        private const int BaudRate = 115200;

        /// <summary>
        /// конец кадра прибора: CRC=число и перевод строки
        /// </summary>
        private static readonly Regex FrameEnd = new Regex("CRC=\\d+\\r?\\n");

        private static readonly object _lockerInstance = new object();
        private static DeviceExchange _instance;

        /// <summary>
        /// Held for each write-and-read and for each single frame read in stream mode, so frames
        /// meant for different callers are not mixed in _received.
        /// </summary>
        private readonly object _portLocker = new object();
        /// <summary>
        /// Bytes read but not yet returned: whatever follows a returned frame stays here for the
        /// next read, unless Write clears it.
        /// </summary>
        private readonly List<byte> _received = new List<byte>();
        private readonly ILogger _logger = GeneralLogger.Instance;
        private Thread _streamThread;
        /// <summary>
        /// Volatile because the reading thread polls it while other threads clear it.
        /// </summary>
        private volatile bool _exchangingStream;

        private DeviceExchange()
        {
        }

        public static DeviceExchange Instance
        {
            get
            {
                lock (_lockerInstance)
                {
                    return _instance ?? (_instance = new DeviceExchange());
                }
            }
        }

        public DeviceInfo CurrentDevice { get; private set; }

        /// <summary>
        /// Идёт поток; остановка (false) ждёт, пока поток чтения отдаст последний кадр и закончится
        /// </summary>
        public bool ExchangingStream
        {
            get { return _exchangingStream; }
            set
            {
                _exchangingStream = value;
                var thread = _streamThread;
                // The reading thread clears the flag itself on failure, so it must not join
                // itself; other callers wait until its current frame read returns or times out.
                if (!value && thread != null && thread != Thread.CurrentThread)
                    thread.Join();
            }
        }

        public event EventHandler<DataStreamEventArgs> ReceivedDataStream;

        public event EventHandler<DataStreamEventArgs> ReceivedHeader;

        public event EventHandler BrokeReceivingDataStream;

        /// <summary>
        /// Ищет прибор среди подключённых портов: открывает порт, спрашивает ID и оставляет ответивший
        /// </summary>
        public bool FindDevice()
        {
            // Any earlier connection and stream are closed first; ports that fail are disposed, so
            // a successful search leaves only the answering port open.
            Close();

            List<IComDeviceInfo> ports;
            using (var subject = new ConnectionDeviceSubject())
            {
                ports = subject.GetCurrentConnectedDevices();
            }

            foreach (var comDevice in ports)
            {
                var port = new SerialPort(comDevice.Name, BaudRate, Parity.None, 8, StopBits.One);
                try
                {
                    port.Open();
                    var request = new DeviceCmd(null, DeviceParameters.MakeCommand(ParameterId.Id));
                    // One-second wait for the ID reply; the serial is taken from the reply frame.
                    // A timeout or bad frame throws into the catch, which disposes this port and
                    // moves on to the next.
                    var answer = Exchange(port, request.BinaryData, 1000);
                    CurrentDevice = new DeviceInfo(new DeviceCmd(null, answer).Serial, port);
                    _logger.WriteLog(string.Format("DEVICE FOUND: {0}", CurrentDevice));
                    return true;
                }
                catch (Exception ex)
                {
                    _logger.WriteLog(ex);
                    port.Dispose();
                }
            }

            return false;
        }

        public void Close(string serial = null)
        {
            // Stops the stream outside the port lock: the reading thread needs that lock for each
            // frame, so joining it while holding the lock would never return.
            ExchangingStream = false;

            lock (_portLocker)
            {
                // With a serial given, only a matching device is closed; null closes whatever is
                // open.
                if (CurrentDevice == null || (serial != null && serial != CurrentDevice.SerialNumber))
                    return;
                try
                {
                    CurrentDevice.Port.Dispose();
                }
                catch (Exception ex)
                {
                    _logger.WriteLog(ex);
                }
                // Cleared even if disposing failed, so the next request reports that no device is
                // present.
                CurrentDevice = null;
            }
        }

        public void ExchangeData(string serial, byte[] send, out byte[] recv, int timeout = 1000)
        {
            lock (_portLocker)
            {
                // Write and read happen under one lock hold, so no other request can take this
                // reply; the nested lock in ReadData is allowed because the lock is re-entrant.
                Write(PortOf(serial), send);
                recv = ReadData(serial, timeout);
            }
        }

        public byte[] ReadData(string serial, int timeout = 1000)
        {
            byte[] recv;
            lock (_portLocker)
            {
                recv = ReadFrame(PortOf(serial), timeout);
            }
            // проверка кадра: CRC и серийный номер
            new DeviceCmd(serial, recv);
            return recv;
        }

        /// <summary>
        /// Посылает запрос и принимает кадры потока в отдельном потоке, пока <see cref="ExchangingStream"/> истинно:
        /// первый кадр - заголовок (<see cref="ReceivedHeader"/>), следующие - данные (<see cref="ReceivedDataStream"/>).
        /// Если кадра нет дольше timeout или порт пропал, поток прерывается (<see cref="BrokeReceivingDataStream"/>)
        /// </summary>
        public void ExchangeDataStream(string serial, byte[] send, int timeout = 1000)
        {
            SerialPort port;
            lock (_portLocker)
            {
                // The request is sent under the lock; after that the thread takes the lock again
                // only for one frame at a time.
                port = PortOf(serial);
                Write(port, send);
            }

            // Set before the thread starts, so its loop runs at least once.
            ExchangingStream = true;
            _streamThread = new Thread(() =>
            {
                var header = true;
                try
                {
                    while (ExchangingStream)
                    {
                        byte[] frame;
                        lock (_portLocker)
                        {
                            frame = ReadFrame(port, timeout);
                        }
                        // Checks CRC and serial of each frame; a bad frame throws and ends the
                        // stream as broken.
                        new DeviceCmd(serial, frame);

                        // Only the first frame after the request is the header.
                        var handler = header ? ReceivedHeader : ReceivedDataStream;
                        header = false;
                        if (handler != null)
                            handler(this, new DataStreamEventArgs(frame));
                    }
                }
                catch (Exception ex)
                {
                    _logger.WriteLog(ex);
                    // Still true means nobody asked to stop: a timeout, lost port, bad frame or an
                    // exception from a handler. After a requested stop, the final error is only
                    // logged.
                    if (ExchangingStream)
                    {
                        // Cleared before raising, so listeners see the stream as stopped; the
                        // setter skips the join because this is the reading thread.
                        ExchangingStream = false;
                        var handler = BrokeReceivingDataStream;
                        if (handler != null)
                            handler(this, EventArgs.Empty);
                    }
                }
            }) { IsBackground = true, Name = "PM1703 data stream" };
            _streamThread.Start();
        }

        public void Dispose()
        {
            Close();
        }

        private SerialPort PortOf(string serial)
        {
            // No device or a closed port means DeviceNotFound. A null serial skips the serial
            // check; otherwise the serial must match the current device, ignoring case.
            if (CurrentDevice == null || !CurrentDevice.Port.IsOpen)
                throw new DeviceExchangeException(ErrorId.DeviceNotFound);
            if (serial != null && string.Compare(serial, CurrentDevice.SerialNumber, StringComparison.OrdinalIgnoreCase) != 0)
                throw new DeviceExchangeException(ErrorId.SerialNumber);
            return CurrentDevice.Port;
        }

        private byte[] Exchange(SerialPort port, byte[] send, int timeout)
        {
            Write(port, send);
            return ReadFrame(port, timeout);
        }

        /// <summary>
        /// Посылает запрос, отбросив всё, что пришло до него
        /// </summary>
        private void Write(SerialPort port, byte[] send)
        {
            // Both the local buffer and the driver's input buffer are emptied, so stale bytes or
            // stream records are not taken as this reply.
            _received.Clear();
            port.DiscardInBuffer();
            port.Write(send, 0, send.Length);
        }

        /// <summary>
        /// Читает из порта один целый кадр прибора
        /// </summary>
        /// <exception cref="TimeoutException">кадр не пришёл за timeout мс</exception>
        private byte[] ReadFrame(SerialPort port, int timeout)
        {
            var encoding = Encoding.GetEncoding(DeviceCmd.CodePage);
            var watch = Stopwatch.StartNew();
            var buffer = new byte[4096];
            while (true)
            {
                // кодовая страница 1251 однобайтовая: позиция в строке равна позиции в байтах
                var match = FrameEnd.Match(encoding.GetString(_received.ToArray()));
                if (match.Success)
                {
                    // The frame ends right after the CRC line. Example: the buffer "A=1
                    // CRC=42\r\nB" returns "A=1 CRC=42\r\n" and keeps "B".
                    var length = match.Index + match.Length;
                    var frame = _received.Take(length).ToArray();
                    _received.RemoveRange(0, length);
                    return frame;
                }

                // Time is left of the whole timeout, not per read: with 1000 ms and 600 ms spent,
                // the read waits at most 400 ms, and SerialPort.Read throws TimeoutException if
                // nothing arrives by then.
                var left = timeout - (int)watch.ElapsedMilliseconds;
                if (left <= 0)
                    throw new TimeoutException();
                port.ReadTimeout = left;
                var count = port.Read(buffer, 0, buffer.Length);
                _received.AddRange(buffer.Take(count));
            }
        }
    }
}
