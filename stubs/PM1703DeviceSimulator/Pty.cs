// Стенд прибора: псевдотерминал (Linux, libc), на котором стенд отвечает как прибор на своём COM-порту.
using System;
using System.Runtime.InteropServices;

namespace PM1703DeviceSimulator
{
    internal sealed class Pty : IDisposable
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int Fd;
            public short Events;
            public short Revents;
        }

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int poll([In, Out] PollFd[] fds, uint count, int timeout);
        [DllImport("libc")] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] private static extern int tcsetattr(int fd, int action, byte[] termios);

        private readonly int _master;
        private readonly int _slave;

        public Pty()
        {
            _master = posix_openpt(O_RDWR | O_NOCTTY);
            if (_master < 0 || grantpt(_master) != 0 || unlockpt(_master) != 0)
                throw new InvalidOperationException("No pseudo-terminal: errno " + Marshal.GetLastWin32Error());
            SlaveName = Marshal.PtrToStringAnsi(ptsname(_master));

            // своя копия подчинённой стороны: пока клиент закрыл порт, чтение не получает EIO
            _slave = open(SlaveName, O_RDWR | O_NOCTTY);
            var termios = new byte[256];
            tcgetattr(_slave, termios);
            cfmakeraw(termios);
            tcsetattr(_slave, 0, termios);
        }

        /// <summary>
        /// имя порта, который открывает программа (/dev/pts/N)
        /// </summary>
        public string SlaveName { get; private set; }

        /// <summary>
        /// читает то, что пришло от программы; 0, если за timeout мс ничего не пришло
        /// </summary>
        public int Read(byte[] buffer, int timeout)
        {
            var fds = new[] { new PollFd { Fd = _master, Events = POLLIN } };
            if (poll(fds, 1, timeout) <= 0 || (fds[0].Revents & POLLIN) == 0)
                return 0;
            return Math.Max(0, (int)read(_master, buffer, (IntPtr)buffer.Length));
        }

        public void Write(byte[] data)
        {
            write(_master, data, (IntPtr)data.Length);
        }

        public void Dispose()
        {
            close(_slave);
            close(_master);
        }
    }
}
