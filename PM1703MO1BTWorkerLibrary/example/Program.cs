/*
 * Console example that reads device settings through the shared worker and prints identification,
 * coefficients, thresholds and window values. When a first argument is given, it writes that value
 * as the gamma coefficient, reads the device again to show the stored value, and then closes the
 * worker.
 */
using System;
using PM1703MO1BTWorkerLibrary;

namespace ReadSettings
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var worker = DeviceWorker.Instance;
            worker.ReceiveDeviceData();                   // находит прибор и читает его настройки
            var data = worker.LastLoadedData;
            Console.WriteLine("#{0} {1}: sigma gamma {2}, neutron {3}, DER thresholds {4} and {5} uSv/h, windows {6}",
                data.SerialNumber, data.HardwareVersion, data.CoefficientNGamma, data.CoefficientNNeutron,
                data.Der1Threshold, data.Der2Threshold, string.Join(" ", data.DeviceWindows.ConvertAll(p => p.Value)));

            if (args.Length > 0)
            {
                // Parsed with the invariant culture, so a decimal point works whatever the system
                // locale is. An unparsable argument throws FormatException before anything is
                // written.
                data.CoefficientNGamma = double.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture);
                worker.SaveDeviceData(data);              // записывает настройки
                // Reading again after the save refreshes LastLoadedData, so the printed value
                // comes from a fresh read.
                worker.ReceiveDeviceData();
                Console.WriteLine("sigma gamma is now {0}", worker.LastLoadedData.CoefficientNGamma);
            }
            worker.Close();
        }
    }
}
