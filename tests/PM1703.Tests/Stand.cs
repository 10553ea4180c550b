using System;
using System.IO;
using PM1703DeviceSimulator;
using Xunit;

namespace PM1703.Tests
{
    /// <summary>
    /// Запускает стенд прибора с его флэшем; порт регистрируется в своей папке процесса тестов
    /// </summary>
    internal static class Stand
    {
        static Stand()
        {
            // A separate port folder for each test process keeps simultaneous test runs from
            // seeing each other's simulated ports. It is set before any simulator starts.
            var folder = Path.Combine(Path.GetTempPath(), "pm1703-ports-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable(DeviceSimulator.PortsVariable, folder);
        }

        public static DeviceSimulator Start()
        {
            // Each stand starts from flash.txt in the output folder, so every test begins with the
            // same device contents.
            var device = new DeviceSimulator(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "flash.txt"));
            device.Start();
            return device;
        }
    }

    /// <summary>
    /// Тесты с прибором идут по одному: у программы один прибор (DeviceWorker.Instance)
    /// </summary>
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection
    {
    }
}
