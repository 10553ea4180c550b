/*
 * Validation rule for time spans typed as text, checked against inclusive Min and Max. It reports
 * empty, unparsable or out-of-range input.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace PM1703Software.Validation
{
    public class TimeSpanValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var str = value.ToString();

            if (string.IsNullOrEmpty(str))
            {
                return new ValidationResult(false, Properties.Resources.RangeValidationRule_Validate_Field_is_empty);
            }

            TimeSpan val;
            // Uses the current culture: "01:30" parses as 1 hour 30 minutes, while a bare "5" is
            // read as 5 days.
            if (!TimeSpan.TryParse(str, out val))
            {
                return new ValidationResult(false,
                    Properties.Resources.RangeValidationRule_Validate_Value_is_not_a_Time_Span);
            }

            if (val < Min || val > Max)
            {
                // The message shows the bounds as hours and minutes only, e.g. 08:00.
                return
                    new ValidationResult(false,
                        string.Format(
                            Properties.Resources.RangeValidationRule_Validate_Value_is_not_in_the_range_from__0__to__1_,
                            Min.ToString("hh\\:mm"), Max.ToString("hh\\:mm")));
            }

            return ValidationResult.ValidResult;
        }

        #region Properties

        /// <summary>
        /// Both bounds default to TimeSpan.Zero, so unset bounds admit only a zero span.
        /// </summary>
        public TimeSpan Min { get; set; }

        public TimeSpan Max { get; set; }

        #endregion
    }
}
