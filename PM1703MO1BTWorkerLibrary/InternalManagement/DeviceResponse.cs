using System;
using System.Collections.Generic;
using System.Linq;
using PM1703MO1BTWorkerLibrary.Exceptions;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
  /// <summary>
  /// ответ устройства
  /// </summary>
  public class DeviceResponse
  {
    /// <summary>
    /// Текст ответа
    /// </summary>
    public string Text { get; private set; }

    /// <summary>
    /// Сообщение об ошибке
    /// </summary>
    public readonly string ErrorMessage;

    /// <summary>
    /// Параметры устройства
    /// </summary>
    private readonly Dictionary<string, string> _parameters;

    /// <summary>
    /// типовой конструктор
    /// </summary>
    /// <param name="text">пришедший ответ</param>
    public DeviceResponse(string text)
    {
      ErrorMessage = String.Empty;
      Text = text;
      // Any failure other than DeviceExchangeException leaves _parameters null, and the
      // To...Parameters methods then report IncorrectFormat.
      try
      {
        //параметры ответа устройства
        _parameters = MakeParameters(Text);

        // A response without an ERR parameter is a success.
        if (!_parameters.ContainsKey("ERR"))
        {
          return;
        }

        ErrorMessage = _parameters["ERR"];
        // An ERR value containing VERS, in any case, is a version error. Any other ERR value is a
        // response error.
        if (ErrorMessage.ToUpper().Contains("VERS"))
        {
          throw new DeviceExchangeException(ErrorId.VersionError);
        }
        throw new DeviceExchangeException(ErrorId.DeviceResponseError);
      }
      catch (DeviceExchangeException)
      {
        // Device errors escape the constructor; all other exceptions are swallowed.
        throw;
      }
      catch (Exception)
      {
        _parameters = null;
      }
    }

    /// <summary>
    /// получить поочередно все параметры и их значения
    /// </summary>
    /// <param name="text">текст для проверки</param>
    /// <returns>список параметров</returns>
    private static Dictionary<string, string> MakeParameters(string text)
    {
      var result = new Dictionary<string, string>();
      // \w* allows an empty name, so "=5" yields the key "".
      var regex = new System.Text.RegularExpressions.Regex(@"\b(?<paramname>\w*)=(?<paramval>\S*)",
                                                             System.Text.RegularExpressions.RegexOptions.
                                                               IgnoreCase);
      var mc = regex.Matches(text);
      for (int i = 0; i < mc.Count; i++)
      {
        string key = mc[i].Result("${paramname}").Trim().ToUpper();
        if (result.ContainsKey(key))
        {
          // A repeated name gets its match index appended. A second BLK found as match 3 becomes
          // BLK3, which would overwrite a real BLK3.
          key = key + i.ToString("D");
        }
        // Values are trimmed and upper-cased, like names.
        result[key] = mc[i].Result("${paramval}").Trim().ToUpper();
      }
      return result;
    }

    /// <summary>
    /// Привести значения к структурному виду
    /// </summary>
    /// <returns>структура параметров</returns>
    public Dictionary<string, string> ToParameters()
    {
      if (null == _parameters)
      {
        throw new DeviceExchangeException(ErrorId.IncorrectFormat);
      }

      return _parameters;
    }

    /// <summary>
    /// Привести значения к структурному виду
    /// </summary>
    /// <returns>структура параметров</returns>
    public Dictionary<string, string> ToBlkParameters()
    {
      if (null == _parameters)
      {
        throw new DeviceExchangeException(ErrorId.IncorrectFormat);
      }
      string body = GetMultidataBody(Text);

      return MakeParameters(body);
    }

    /// <summary>
    /// Привести значения к структурному виду
    /// </summary>
    /// <returns>структура параметров</returns>
    public IEnumerable<byte> ToHistoryList()
    {
      try
      {
        Dictionary<string, string> parameters = ToBlkParameters();
        // && binds tighter than ||. The text is accepted with one or two parameters when it has a
        // BLK key or contains END.
        if (
          parameters.Count < 1 ||
          parameters.Count > 2 || !parameters.ContainsKey("BLK") &&
          (!Text.Contains("END")))
        {
          throw new Exception();
        }
        // The text is upper-cased and each KEY=VALUE pair is removed, leaving the data words.
        string values = RemoveParameters(Text);
        var result = new List<byte>();
        string[] arr = values.Split(' ');
        foreach (string item in arr)
        {
          try
          {
            // Parsing stops at 0xffffffff or END; the words after it are ignored.
            if (string.Compare(item, "0xffffffff", StringComparison.OrdinalIgnoreCase) ==
                0 ||
                string.Compare(item, "END", StringComparison.OrdinalIgnoreCase) == 0)
            {
              break;
            }
            // "0X" matches because RemoveParameters upper-cased the text. Each word gives 4 bytes
            // in host byte order. On little-endian hosts, 0x0000ABCD becomes CD AB 00 00.
            result.AddRange(
              BitConverter.GetBytes(uint.Parse(item.Replace("0X", ""),
                                               System.Globalization.NumberStyles.HexNumber)));
          }
          catch (Exception)
          {
            // пустое слово (двойной пробел) пропускаем, испорченное - ошибка формата
            if (item.Length > 0)
              throw;
          }
        }

        return result;
      }
      catch (Exception)
      {
        // Any failure, including a bad word, is reported as IncorrectFormat.
        throw new DeviceExchangeException(ErrorId.IncorrectFormat);
      }
    }

    /// <summary>
    /// разбить ответ на отдельные значения
    /// </summary>
    /// <returns>список значений</returns>
    public IEnumerable<string> ToMultidataList()
    {
      // Splits on single spaces, so double spaces give empty entries.
      return Text.Split(' ');
    }

    /// <summary>
    /// Удалить служебные значения
    /// </summary>
    /// <param name="text">текст для обработки</param>
    /// <returns>исходный текст</returns>
    private string RemoveParameters(string text)
    {
      // Upper-cased first so the pairs match the upper-cased keys and values from MakeParameters.
      return _parameters.Aggregate(text.ToUpper(),
                                   (current, p) => current.Replace(p.Key + "=" + p.Value, " ")).Trim();
    }

    /// <summary>
    /// выделить тело ответа устройства
    /// </summary>
    /// <param name="text">исходный текст</param>
    /// <returns>тело ответа</returns>
    private static string GetMultidataBody(string text)
    {
      return text.Trim();
    }
  }
}
