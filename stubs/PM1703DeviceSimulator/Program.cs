// Стенд прибора PM1703MO-1BT: консольный запуск (см. DeviceSimulator.cs и README).
using System;
using System.IO;
using System.Threading;

namespace PM1703DeviceSimulator
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var flash = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "flash.txt");
            using (var device = new DeviceSimulator(flash))
            {
                device.Start();
                Console.WriteLine("PM1703MO-1BT #{0} on {1}", device.Serial, device.PortName);
                Console.WriteLine("commands: temp <degrees>, source on|off, quit");
                Console.CancelKeyPress += (s, e) =>
                {
                    e.Cancel = true;
                    device.Stop();
                    Environment.Exit(0);
                };

                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var words = line.Trim().Split(' ');
                    if (words[0] == "quit")
                        return 0;
                    if (words[0] == "temp" && words.Length == 2)
                        device.Temperature = int.Parse(words[1]);
                    else if (words[0] == "source" && words.Length == 2)
                        device.SourcePresent = words[1] == "on";
                    else
                        Console.WriteLine("?");
                    Console.WriteLine("temperature {0} °C, source {1}", device.Temperature, device.SourcePresent ? "on" : "off");
                }
                // без ввода (запуск в фоне) работает, пока его не остановят
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
