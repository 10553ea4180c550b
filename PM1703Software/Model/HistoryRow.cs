/*
 * Wraps one device history record, read through IHistoryRow, as a CSV report row. The constructor
 * copies the record's raw readings, and the row then exposes them as display strings. The dose
 * rate and dose stay numeric and are turned into unit-bearing text lazily by DerStr and DeStr: in
 * microsieverts, or multiplied by 100 in microroentgens, depending on IndicationInSv. The event
 * text comes from the static ConvertTypeToDescription, which the two reduced row classes also
 * call. Der, De, Type and IndicationInSv carry no CsvColumn heading, unlike the formatted and time
 * columns.
 */
using System;
using System.ComponentModel;
using PM1703MO1BTWorkerLibrary.History;
using PM1703Software.Csv;
using Galraro.DimUnits;

namespace PM1703Software.Model
{
    /// <summary>
    ///     Row of CSV report <see cref="PM1703.Worker.History" />
    /// </summary>
    [CsvSerializable]
    public class HistoryRow : IHistoryRow
    {
        #region Properties

        /// <summary>
        ///     Gets or sets Type of notification <see cref="HistoryType" />
        /// </summary>
        public HistoryType Type { get; set; }

        /// <summary>Gets or sets Date/Time of notification</summary>
        [CsvColumn("Date / Time")]
        public DateTime Time { get; private set; }

        /// <summary>Gets or sets an event description</summary>
        [CsvColumn("Event")]
        public string Description { get; private set; }

        /// <summary>Gets or sets an impulse neutron channel counting rate value</summary>
        [CsvColumn("Count (cps), neutron")]
        public float? CpsN { get; private set; }

        /// <summary>Gets or sets a neutron dose equivalent rate value</summary>
        public double? Der { get; private set; }

        /// <summary>Gets or sets DER with measurement units</summary>
        [CsvColumn("DER")]
        public string DerStr
        {
            // The text is computed once and cached in _derStr, so it reflects Der and
            // IndicationInSv as they were at first read. A null Der caches an empty string.
            // Assigning DerStr replaces the cache, and assigning null makes the next read format
            // again.
            get
            {
                if (_derStr == null)
                    if (Der != null)
                    {
                        // Der is taken as µSv/h; for roentgen display it is multiplied by 100,
                        // e.g. Der 0.12 becomes UnitValue(12, uRh).
                        var unitValue = IndicationInSv
                            ? new UnitValue(Der.Value, UnitCode.uSvh)
                            : new UnitValue(Der.Value*100, UnitCode.uRh);
                        // The precision argument follows the unit code UnitValue reports: 3 for
                        // µR/h, 5 for µSv/h, and the library's own default formatting for any
                        // other code.
                        switch (unitValue.Code)
                        {
                            case UnitCode.uRh:
                                _derStr = unitValue.ToString(3);
                                break;
                            case UnitCode.uSvh:
                                _derStr = unitValue.ToString(5);
                                break;
                            default:
                                _derStr = unitValue.ToString();
                                break;
                        }
                    }
                    else
                    {
                        _derStr = string.Empty;
                    }
                return _derStr;
            }
            set { _derStr = value; }
        }

        /// <summary>Gets or sets a dose equivalent value</summary>
        public double? De { get; private set; }

        /// <summary>Gets or sets DE with measurement units</summary>
        [CsvColumn("DE")]
        public string DeStr
        {
            // Uses the same lazy, cached formatting as DerStr, but for the accumulated dose: De in
            // µSv, or De × 100 in µR. For example, De 2.5 with IndicationInSv false gives
            // UnitValue(250, uR), formatted with precision 3.
            get
            {
                if (_deStr == null)
                    if (De != null)
                    {
                        var unitValue = IndicationInSv
                            ? new UnitValue(De.Value, UnitCode.uSv)
                            : new UnitValue(De.Value*100, UnitCode.uR);
                        switch (unitValue.Code)
                        {
                            case UnitCode.uR:
                                _deStr = unitValue.ToString(3);
                                break;
                            case UnitCode.uSv:
                                _deStr = unitValue.ToString(5);
                                break;
                            default:
                                _deStr = unitValue.ToString();
                                break;
                        }
                    }
                    else
                    {
                        // An absent dose is cached as an empty string, giving an empty DE cell
                        // rather than a zero.
                        _deStr = string.Empty;
                    }
                return _deStr;
            }
            set { _deStr = value; }
        }

        #endregion

        #region CpsGamma

        /// <summary>Gets or sets impulse gamma channel counting rate value</summary>
        [CsvColumn("CPS, gamma")]
        public ushort? Cps { get; private set; }

        /// <summary>
        /// Format caches for DerStr and DeStr: null means not yet formatted, and empty means the
        /// value was absent.
        /// </summary>
        private string _derStr;
        private string _deStr;

        #endregion

        #region Configs

        /// <summary>Gets or sets whether to show dosimetric values in mSv/h</summary>
        public bool IndicationInSv { get; private set; }

        #endregion

        #region IHistoryRow

        /// <summary>
        /// Explicit IHistoryRow implementations let code holding the row through the interface read
        /// and write these values, while the class's own setters stay private.
        /// </summary>
        DateTime IHistoryRow.Time
        {
            get { return Time; }
            set { Time = value; }
        }

        ushort? IHistoryRow.Cps
        {
            get { return Cps; }
            set { Cps = value; }
        }

        float? IHistoryRow.CpsN
        {
            get { return CpsN; }
            set { CpsN = value; }
        }

        double? IHistoryRow.Der
        {
            get { return Der; }
            set { Der = value; }
        }

        double? IHistoryRow.De
        {
            get { return De; }
            set { De = value; }
        }

        #endregion

        /// <summary>
        /// Copies each reading from the source record once; the unit choice fixed here through
        /// IndicationInSv is used later by the string getters.
        /// </summary>
        public HistoryRow(IHistoryRow history, bool indicationInSv)
        {
            IndicationInSv = indicationInSv;
            Time = history.Time;
            Type = history.Type;
            // Description is derived from the type rather than copied, so rows of the same type
            // share one localized text.
            Description = ConvertTypeToDescription(history.Type);
            CpsN = history.CpsN;
            Der = history.Der;
            Cps = history.Cps;
            De = history.De;
        }

        /// <summary>Converting <see cref="HistoryType" /> to human-readable description</summary>
        public static string ConvertTypeToDescription(HistoryType type)
        {
            // Maps each listed history type to a localized resource string. Some pairs share a
            // text: ChangedNCoefficent and ChangedSigmaNeutron, BatteryLow and LowBattery, and
            // OverloadDer and Overload.
            switch (type)
            {
                case HistoryType.DeviceOff:
                    return Properties.Resources.Device_off;
                case HistoryType.DeviceOn:
                    return Properties.Resources.Device_on;
                case HistoryType.Calibration:
                    return Properties.Resources.Calibration;
                case HistoryType.Background:
                    return Properties.Resources.Background;
                case HistoryType.Alaram:
                    return Properties.Resources.Alarm_gamma;
                case HistoryType.AlaramN:
                    return Properties.Resources.Alarm_neutron;
                case HistoryType.ChangedNCoefficent:
                    return Properties.Resources.Sigma_number_change;
                case HistoryType.ChangedSigmaNeutron:
                    return Properties.Resources.Sigma_number_change;
                case HistoryType.ChangedSound:
                    return Properties.Resources.Sound_change;
                case HistoryType.ChangedLight:
                    return Properties.Resources.Light_change;
                case HistoryType.BatteryLow:
                    return Properties.Resources.Battery_low;
                case HistoryType.LowBattery:
                    return Properties.Resources.Battery_low;
                case HistoryType.ChangedSigmaGamma:
                    return Properties.Resources.Sigma_gamma_change;
                case HistoryType.ResetDe:
                    return Properties.Resources.Reset_DE;
                case HistoryType.DeThreshold1Alarm:
                    return Properties.Resources._1st_DE_threshold_was_exceeded;
                case HistoryType.DeThreshold2Alarm:
                    return Properties.Resources._2st_DE_threshold_was_exceeded;
                case HistoryType.OverloadDe:
                    return Properties.Resources.Overload_DE;
                case HistoryType.DerThreshold1Alarm:
                    return Properties.Resources._1st_DER_threshold_was_exceeded;
                case HistoryType.DerThreshold2Alarm:
                    return Properties.Resources._2st_DER_threshold_was_exceeded;
                case HistoryType.OverloadDer:
                    return Properties.Resources.Overload_DER;
                case HistoryType.Overload:
                    return Properties.Resources.Overload_DER;
                case HistoryType.ChangedVibro:
                    return Properties.Resources.Vibro_change;
                case HistoryType.ChangedSignaling:
                    return Properties.Resources.Signaling_change;
                // Types without a case get an empty description, but the row is still produced.
                default:
                    return string.Empty;
            }
        }
    }
}
