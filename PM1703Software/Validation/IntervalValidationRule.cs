/*
 * WPF validation rule that accepts only whole numbers within the inclusive Min and Max. It reports
 * the first failing check, in order: empty, non-numeric, then out of range.
 */
using System.Globalization;
using System.Windows.Controls;

namespace PM1703Software.Validation
{
    public class IntervalValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var str = value.ToString();

            if (string.IsNullOrEmpty(str))
            {
                return new ValidationResult(false, Properties.Resources.RangeValidationRule_Validate_Field_is_empty);
            }

            int num;

            // Parses with the binding's culture and NumberStyles.Any, so group separators and a
            // zero fraction pass. For example, "1,000" is 1000 in en-US, while "2.5" fails as not
            // numeric.
            if (!int.TryParse(str, NumberStyles.Any, cultureInfo, out num))
            {
                return new ValidationResult(false,
                    Properties.Resources.RangeValidationRule_Validate_Value_is_not_a_numeric);
            }

            if (num < Min || num > Max)
            {
                return
                    new ValidationResult(false,
                        string.Format(
                            Properties.Resources.RangeValidationRule_Validate_Value_is_not_in_the_range_from__0__to__1_,
                            Min, Max));
            }

            return ValidationResult.ValidResult;
        }

        #region Properties

        /// <summary>
        /// Both bounds default to 0, so an unconfigured rule accepts only 0.
        /// </summary>
        public int Min { get; set; }

        public int Max { get; set; }

        #endregion
    }
}
