/*
 * DeviceParameters maps each ParameterId to the keyword the device protocol uses and builds
 * request text from it. The static constructor fills this shared table once. The builders then add
 * a suffix to the keyword: "?" for a read request, nothing for a bare command, and "=" or a space
 * followed by the value for a write. ParameterValueToString turns the value object into wire text
 * by casting it to the type that the id expects. Every builder checks the id against the table
 * first and throws DeviceExchangeException with IncorrectFormat for an unknown id. Two helpers
 * convert between DateTime and a count of seconds since local midnight of 1970-01-01.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PM1703MO1BTWorkerLibrary.Exceptions;

namespace PM1703MO1BTWorkerLibrary.InternalManagement
{
  /// <summary>
  /// реализует правила общения с устройством
  /// </summary>
  public class DeviceParameters
  {
    /// <summary>
    /// список поддерживаемых параметров
    /// </summary>
    private static readonly Dictionary<ParameterId, string> _parametersList;

    /// <summary>
    /// конструктор
    /// </summary>
    static DeviceParameters()
    {
      //в качестве значения указывается строка для формирования запроса 
      _parametersList = new Dictionary<ParameterId, string>();
      _parametersList[ParameterId.DeleteHistory] = "delete_history";
      //начало чтения истории событий
      _parametersList[ParameterId.StartReadHistory] = "read_history0";
      //продолжение чтения истории событий
      _parametersList[ParameterId.ContinueReadHistory] = "read_history";
      //Идентификация - {PMxxxx TYPE="файл конфигурации"}-{флаги}
      _parametersList[ParameterId.Id] = "ID";
      _parametersList[ParameterId.ReadWord] = "R_INF";
      _parametersList[ParameterId.WriteWord] = "W_INF";
      _parametersList[ParameterId.Tabt] = "tabt";
      _parametersList[ParameterId.ClearTabt] = "tabt_del";
      _parametersList[ParameterId.GammaSpectrum] = "M_Sp";
      _parametersList[ParameterId.NeutronSpectrum] = "M_SpN";

      // The chained assignment gives a read id and its Set partner the same keyword. The builder
      // that is called decides the operation: MakeParameterRequest gives "LongTime?" and
      // MakeParameterSet gives "LongTime=" followed by the value.
      _parametersList[ParameterId.Time] = _parametersList[ParameterId.SetTime] = "LongTime";
      _parametersList[ParameterId.Temperature] = "Temp";
      _parametersList[ParameterId.SetSerialNumber] = "sn";
      _parametersList[ParameterId.TemperatureCorrection] = _parametersList[ParameterId.SetTemperatureCorrection] = "ktmp";
      _parametersList[ParameterId.SettingsPermissions] = _parametersList[ParameterId.SetSettingsPermissions] = "Flag1";
      _parametersList[ParameterId.DeviceWindows] = _parametersList[ParameterId.SetDeviceWindows] = "DNDO";
      _parametersList[ParameterId.DeviceWindowsForTemperatureTables] = _parametersList[ParameterId.SetDeviceWindowsForTemperatureTables] = "dndo";
      _parametersList[ParameterId.EnergyCalibration] = _parametersList[ParameterId.SetEnergyCalibration] = "K_DER";
      _parametersList[ParameterId.CoefficientNGamma] = _parametersList[ParameterId.SetCoefficientNGamma] = "Sigm";
      _parametersList[ParameterId.CoefficientNNeutron] = _parametersList[ParameterId.SetCoefficientNNeutron] = "Sigm_N";
      _parametersList[ParameterId.AlarmSettings] = _parametersList[ParameterId.SetAlarmSettings] = "Flag2";
      _parametersList[ParameterId.HistoryInterval] = _parametersList[ParameterId.SetHistoryInterval] = "T_Hist";
      _parametersList[ParameterId.Der1Threshold] = _parametersList[ParameterId.SetDer1Threshold] = "der1";
      _parametersList[ParameterId.Der2Threshold] = _parametersList[ParameterId.SetDer2Threshold] = "der2";

      // These ids have no Set partner and no case in ParameterValueToString, so the value builders
      // reach the default branch and throw for them.
      _parametersList[ParameterId.Der1ThresholdRange] = "der1<>"; //ВНИМАНИЕ: это параметр только для чтения
      _parametersList[ParameterId.Der2ThresholdRange] = "der2<>"; //ВНИМАНИЕ: это параметр только для чтения
      _parametersList[ParameterId.BatteryVoltage] = "BatCur"; //ВНИМАНИЕ: это параметр только для чтения
      _parametersList[ParameterId.BatteryVoltageThreshold] = _parametersList[ParameterId.SetBatteryVoltageThreshold] = "Bat";
      // TemperatureTable and DeleteTemperatureTable reuse the keywords of Tabt and ClearTabt, so
      // each pair of ids produces identical requests.
      _parametersList[ParameterId.TemperatureTable] = "tabt";
      _parametersList[ParameterId.DeleteTemperatureTable] = "tabt_del";
      _parametersList[ParameterId.GammaChannelThreshold] = _parametersList[ParameterId.SetGammaChannelThreshold] = "LLD";
      _parametersList[ParameterId.NeutronChannelThreshold] = _parametersList[ParameterId.SetNeutronChannelThreshold] = "LLD_N";
      _parametersList[ParameterId.NeutronChannelBoundaries] = _parametersList[ParameterId.SetNeutronChannelBoundaries] = "Win_N";
      _parametersList[ParameterId.SearchThresholdGammaFor09Mode] = _parametersList[ParameterId.SetSearchThresholdGammaFor09Mode] = "G_0_9";
      _parametersList[ParameterId.SearchThresholdNeutronFor09Mode] = _parametersList[ParameterId.SetSearchThresholdNeutronFor09Mode] = "N_0_9";
      _parametersList[ParameterId.ClearSpectrum] = "Clr_SP";
      _parametersList[ParameterId.ResetDose] = "de_Reset";
      _parametersList[ParameterId.DoseThreshold] = _parametersList[ParameterId.SetDoseThreshold] = "de";
      _parametersList[ParameterId.DetectorInfo] = "info";
      _parametersList[ParameterId.DetectorThreshold] = "LLD_Cur";

      // Of these technological ids, only SaveTechnologicalHistory has a value case in
      // ParameterValueToString, where it is passed through as a string.
      _parametersList[ParameterId.StartTechnologicalReadHistory] = "read_history_T_0";
      _parametersList[ParameterId.ContinueTechnologicalReadHistory] = "read_history_T";
      _parametersList[ParameterId.SaveTechnologicalHistory] = "Sav_His_T";
      _parametersList[ParameterId.SetDNDO] = "Set_DNDO_Inf";
    }

    /// <summary>
    /// список поддерживаемых параметров
    /// </summary>
    public static Dictionary<ParameterId, string> ParametersList
    {
      // Returns the static dictionary itself, so any entry a caller adds or changes affects every
      // builder and every instance.
      get { return _parametersList; }
    }

    /// <summary>
    /// вернуть запрос на получения значения параметра
    /// </summary>
    /// <param name="id">идентификатор параметра</param>
    /// <returns>запрос параметра</returns>
    public static string MakeParameterRequest(ParameterId id)
    {
      if (!ParametersList.ContainsKey(id))
      {
        throw new DeviceExchangeException(ErrorId.IncorrectFormat);
      }

      // Example: Temperature gives "Temp?".
      return ParametersList[id] + "?";
    }

    public static string MakeCommand(ParameterId id)
    {
      if (!ParametersList.ContainsKey(id))
      {
        throw new DeviceExchangeException(ErrorId.IncorrectFormat);
      }

      // Commands go out as the bare keyword. Example: ClearSpectrum gives "Clr_SP".
      return ParametersList[id];
    }

    /// <summary>
    /// Значение параметра в передоваемой форме
    /// </summary>
    /// <param name="id">идентификатор параметра</param>
    /// <param name="value">значение параметра</param>
    /// <returns>подготовленное значение параметра</returns>
    public static string ParameterValueToString(ParameterId id, object value)
    {
      if (!ParametersList.ContainsKey(id))
      {
        throw new DeviceExchangeException(ErrorId.IncorrectFormat);
      }

      // Each case casts value to the type its id expects. A value of another type throws
      // InvalidCastException, not DeviceExchangeException.
      switch (id)
      {
        case ParameterId.ReadWord:
        case ParameterId.WriteWord:
        case ParameterId.SetDoseThreshold:
        case ParameterId.SetSettingsPermissions:
        case ParameterId.SetAlarmSettings:
        case ParameterId.SetSerialNumber:
        case ParameterId.SetDer1Threshold:
        case ParameterId.SetDer2Threshold:
        case ParameterId.SetBatteryVoltageThreshold:
        case ParameterId.SaveTechnologicalHistory:
          // A null value passes the cast and returns null, which string concatenation in
          // MakeParameterSet treats as empty. Example: SetSerialNumber with "123" gives "sn=123".
          return (string)(value);

        case ParameterId.GammaSpectrum:
        case ParameterId.NeutronSpectrum:
        case ParameterId.SetTemperatureCorrection:
        case ParameterId.SetCoefficientNGamma:
        case ParameterId.SetCoefficientNNeutron:
        case ParameterId.SetHistoryInterval:
        case ParameterId.SetGammaChannelThreshold:
        case ParameterId.SetNeutronChannelThreshold:
        case ParameterId.SetSearchThresholdGammaFor09Mode:
        case ParameterId.SetSearchThresholdNeutronFor09Mode:
          // Unboxing needs a boxed ushort exactly; a boxed int 60 throws InvalidCastException.
          // GammaSpectrum and NeutronSpectrum are listed here, so those ids also take a ushort
          // argument.
          return ((ushort)value).ToString();
        case ParameterId.SetTime:
          // The value is expected to be the uint produced by DateTimeToDeviceTime.
          return ((uint)value).ToString();

        case ParameterId.SetDeviceWindows:
        case ParameterId.SetEnergyCalibration:
          var arr1 = (List<DeviceWindow>)value;
          // Only each window's Value is sent, joined with spaces. Example: values 10, 20 and 30
          // give "10 20 30"; an empty list gives an empty string.
          return string.Join(" ", arr1.Select(p => p.Value));
        case ParameterId.SetDeviceWindowsForTemperatureTables:
          var arr2 = (List<TemperatureWindow>)value;
          // Each TemperatureWindow supplies its own text through ToString, and the parts are
          // joined with single spaces.
          return string.Join(" ", arr2.Select(p => p.ToString()));

        case ParameterId.SetNeutronChannelBoundaries:
          var window = value as WindowRange;
          // Example: Min 5 and Max 60 give "5 60".
          return String.Format("{0} {1}", window.Min, window.Max);

        default:
          // Ids that are in the table but have no case above cannot be written with a value.
          // Read-only ids such as BatteryVoltage and commands such as ResetDose land here.
          throw new DeviceExchangeException(ErrorId.IncorrectFormat);
      }
    }

    /// <summary>
    /// подготовить инструкцию для выполнения изменения значения параметра
    /// </summary>
    /// <param name="id">идентификатор параметра</param>
    /// <param name="value">значение параметра</param>
    /// <returns>процедура изменения параметра</returns>
    public static string MakeParameterSet(ParameterId id, object value)
    {
      if (!ParametersList.ContainsKey(id))
      {
        throw new DeviceExchangeException(ErrorId.IncorrectFormat);
      }

      // Example: SetHistoryInterval with (ushort)60 gives "T_Hist=60".
      return ParametersList[id] + "=" + ParameterValueToString(id, value);
    }

    /// <summary>
    /// подготовить инструкцию для выполнения изменения значения параметра
    /// </summary>
    /// <param name="id">идентификатор параметра</param>
    /// <param name="value">значение параметра</param>
    /// <returns>процедура изменения параметра</returns>
    public static string MakeParameterSetWithTab(ParameterId id, object value)
    {
      if (!ParametersList.ContainsKey(id))
      {
        throw new DeviceExchangeException(ErrorId.IncorrectFormat);
      }

      // This is the same as MakeParameterSet but with a space in place of "=". Example:
      // SetNeutronChannelBoundaries with Min 5 and Max 60 gives "Win_N 5 60".
      return ParametersList[id] + " " + ParameterValueToString(id, value);
    }

    /// <summary>
    /// унифицированное время устройства
    /// </summary>
    /// <param name="current">текущее время</param>
    /// <returns>унифицированное время</returns>
    public static UInt32 DateTimeToDeviceTime(DateTime current)
    {
      // The epoch is local midnight, so the count is local seconds, and the cast drops fractional
      // seconds. Example: local 1970-01-02 00:00:30.7 gives 86430.
      var zero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);

      return (UInt32)(current - zero).TotalSeconds;
    }

    /// <summary>
    /// унифицированное время устройства
    /// </summary>
    /// <param name="time">время унифицированное</param>
    /// <returns>текущее время</returns>
    public static DateTime DeviceTimeToDateTime(UInt32 time)
    {
      var zero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
      // The uint times the long TicksPerSecond is computed as a long, so large device times do not
      // wrap. Example: 86430 gives local 1970-01-02 00:00:30, which makes this the inverse of
      // DateTimeToDeviceTime for whole seconds.
      return zero + new TimeSpan(time * TimeSpan.TicksPerSecond);
    }

    /// <summary>
    /// Существует ли параметр
    /// </summary>
    /// <param name="id">идентификатор командны/параметра</param>
    /// <returns>true если уже имеется</returns>
    public bool IsActive(ParameterId id)
    {
      // This reads the shared static table, so the answer is the same on every instance and
      // matches the checks made by the static builders.
      return ParametersList.ContainsKey(id);
    }
  }
}
