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
    public class HistoryRowWithoutDeAndNeutron : IHistoryRow
    {
        #region Properties

        /// <summary>
        ///     Gets or sets Type of notification <see cref="HistoryType" />
        /// </summary>
        public HistoryType Type { get; set; }

        /// <summary>Gets or sets Date/Time of notification</summary>
        [CsvColumn("Date / Time")]
        public DateTime Time { get; set; }

        /// <summary>Gets or sets an event description</summary>
        [CsvColumn("Event")]
        public string Description { get; set; }

        /// <summary>Gets or sets an impulse neutron channel counting rate value</summary>
        public float? CpsN { get; set; }

        /// <summary>Gets or sets DER with measurement units</summary>
        [CsvColumn("DER")]
        public string DerStr
        {
            get
            {
                // The text is built on the first read and then cached. Later changes to Der or
                // IndicationInSv are not reflected until null is assigned through the setter,
                // which forces a rebuild on the next read.
                if (_derStr == null)
                    if (Der != null)
                    {
                        // In Sv mode Der is used as is, in uSvh. Otherwise it is scaled by 100
                        // into uRh. For example, Der 0.25 becomes 25 uRh.
                        var unitValue = IndicationInSv
                            ? new UnitValue(Der.Value, UnitCode.uSvh)
                            : new UnitValue(Der.Value*100, UnitCode.uRh);
                        // uRh values are formatted with argument 3 and uSvh values with 5. Any
                        // other code falls back to the parameterless ToString.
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
                        // A missing Der caches an empty string rather than null, so the CSV cell
                        // is blank and the check is not repeated on each read.
                        _derStr = string.Empty;
                    }
                return _derStr;
            }
            set { _derStr = value; }
        }

        /// <summary>Gets or sets an impulse gamma channel counting rate value</summary>
        [CsvColumn("CPS, gamma")]
        public ushort? Cps { get; set; }

        /// <summary>Gets or sets a neutron dose equivalent rate value</summary>
        public double? Der { get; set; }

        /// <summary>Gets or sets a dose equivalent value</summary>
        public double? De { get; set; }

        /// <summary>Gets or sets whether to show dosimetric values in mSv/h</summary>
        public bool IndicationInSv { get; set; }

        #endregion

        #region Private data

        private string _derStr;

        #endregion

        /// <summary>
        /// Copies a source row for export. De is never copied and stays null. CpsN is copied but
        /// has no CsvColumn attribute in this class, unlike in HistoryRowWithoutDe.
        /// </summary>
        public HistoryRowWithoutDeAndNeutron(IHistoryRow hr, bool indicationInSv)
        {
            IndicationInSv = indicationInSv;
            Time = hr.Time;
            Type = hr.Type;
            // The description is always regenerated from Type, not taken from the source row.
            Description = HistoryRow.ConvertTypeToDescription(hr.Type);
            CpsN = hr.CpsN;
            Der = hr.Der;
            Cps = hr.Cps;
        }
    }

    /// <summary>
    ///     Row of CSV report <see cref="PM1703.Worker.History" />
    /// </summary>
    [CsvSerializable]
    public class HistoryRowWithoutDe : IHistoryRow
    {
        #region Properties

        /// <summary>
        ///     Gets or sets Type of notification <see cref="HistoryType" />
        /// </summary>
        public HistoryType Type { get; set; }

        /// <summary>Gets or sets Date/Time of notification</summary>
        [CsvColumn("Date / Time")]
        public DateTime Time { get; set; }

        /// <summary>Gets or sets an event description</summary>
        [CsvColumn("Event")]
        public string Description { get; set; }

        /// <summary>Gets or sets an impulse neutron channel counting rate value</summary>
        [CsvColumn("Count (cps), neutron")]
        public float? CpsN { get; set; }

        /// <summary>Gets or sets DER with measurement units</summary>
        [CsvColumn("DER")]
        public string DerStr
        {
            get
            {
                // Same caching as in HistoryRowWithoutDeAndNeutron: computed once, and reset only
                // by assigning null through the setter.
                if (_derStr == null)
                    if (Der != null)
                    {
                        // Der is taken as uSvh, or multiplied by 100 as uRh. For example, 0.12
                        // becomes 12 uRh.
                        var unitValue = IndicationInSv
                            ? new UnitValue(Der.Value, UnitCode.uSvh)
                            : new UnitValue(Der.Value*100, UnitCode.uRh);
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
                        // An empty string, not null, so a row without Der is not re-evaluated and
                        // exports a blank cell.
                        _derStr = string.Empty;
                    }
                return _derStr;
            }
            set { _derStr = value; }
        }

        /// <summary>Gets or sets an impulse gamma channel counting rate value</summary>
        [CsvColumn("CPS, gamma")]
        public ushort? Cps { get; set; }

        /// <summary>Gets or sets a neutron dose equivalent rate value</summary>
        public double? Der { get; set; }

        /// <summary>Gets or sets a dose equivalent value</summary>
        public double? De { get; set; }

        /// <summary>Gets or sets whether to show dosimetric values in mSv/h</summary>
        public bool IndicationInSv { get; set; }

        #endregion

        #region Private data

        private string _derStr;

        #endregion

        /// <summary>
        /// De is left null. CpsN is copied and exported under the neutron count column.
        /// </summary>
        public HistoryRowWithoutDe(IHistoryRow hr, bool indicationInSv)
        {
            IndicationInSv = indicationInSv;
            Time = hr.Time;
            Type = hr.Type;
            Description = HistoryRow.ConvertTypeToDescription(hr.Type);
            CpsN = hr.CpsN;
            Der = hr.Der;
            Cps = hr.Cps;
        }
    }
}
