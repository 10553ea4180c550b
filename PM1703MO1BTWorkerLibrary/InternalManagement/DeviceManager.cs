using System;
using System.Linq;
using PM1703MO1BTWorkerLibrary.Exceptions;
using PM1703MO1BTWorkerLibrary.InternalManagement.Logger;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
  /// <summary>
  /// Takes its exchange and logger from the shared DeviceExchange.Instance and
  /// GeneralLogger.Instance; Dispose disposes that exchange object.
  /// </summary>
  internal class DeviceManager : IDeviceManager, IDisposable
  {
    /// <summary>
    /// объект записи в лог
    /// </summary>
    private ILogger _logger;

    /// <summary>
    /// типовой конструктор
    /// </summary>
    public DeviceManager()
    {
      UsbExchange = DeviceExchange.Instance;
      _logger = GeneralLogger.Instance;
    }

    /// <summary>
    /// Инструментарий, отвечающий за коммуникацию по usb с устройством
    /// </summary>
    public IDeviceExchange UsbExchange { get; private set; }

    /// <summary>
    /// Посылает запрос на устройство
    /// и поглощает(обрабатывает) ошибки коммуникации с устройством
    /// </summary>
    /// <param name="binaryData">Параметры запроса</param>
    /// <param name="receivedData">ответ устройства</param>
    /// <returns>true если данные приняты</returns>
    public bool SendData(IBinaryData binaryData, out byte[] receivedData)
    {
      // Checked outside the try block so a missing device surfaces as an exception, while failures
      // during the exchange only return false.
      if (null == UsbExchange.CurrentDevice)
      {
        var ex = new DeviceNotFoundException("Property UsbExchange not set");
        _logger.WriteLog(ex);
        throw ex;
      }
      // Assigned before the try so the out parameter is definitely set when the catch path returns
      // false.
      receivedData = null;
      try
      {
        _logger.WriteLog(String.Format("SEND DATA: {0}", binaryData));
        UsbExchange.ExchangeData(UsbExchange.CurrentDevice.SerialNumber, binaryData.Data, out receivedData,
                                 binaryData.Timeout);

        _logger.WriteLog(String.Format("RECEIVED DATA: {0}",
                                       String.Join(" ", receivedData.Select(p => p.ToString("X2")))));
        _logger.WriteLog();
      }
      catch
      {
        _logger.WriteLog("RECEIVED DATA: FAILED");
        return false;
      }

      return true;
    }

    public void Dispose()
    {
      UsbExchange.Dispose();
    }
  }
}
