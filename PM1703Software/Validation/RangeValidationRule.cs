/*
 * Validation rule for decimal input, checked against the inclusive bounds held by a DoubleChecker.
 * It reports empty, non-numeric or out-of-range input, in that order.
 */
using System.Globalization;
using System.Windows.Controls;

namespace PM1703Software.Validation
{
    public class RangeValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var str = value.ToString();

            if (string.IsNullOrEmpty(str))
            {
                return new ValidationResult(false, Properties.Resources.RangeValidationRule_Validate_Field_is_empty);
            }

            // Parsing uses en-US regardless of the culture WPF passes, so '.' is the decimal
            // separator; e.g. "2.5" with bounds 0 to 10 is valid.
            var usCulture = new CultureInfo("en-US");
            double val;
            if (!double.TryParse(str, NumberStyles.Any, usCulture, out val))
            {
                return new ValidationResult(false,
                    Properties.Resources.RangeValidationRule_Validate_Value_is_not_a_numeric);
            }

            if (RangeChecker.Minimum <= val && RangeChecker.Maximum >= val)
                return ValidationResult.ValidResult;

            return new ValidationResult(false,
                string.Format(usCulture, Properties.Resources.RangeValidationRule_Validate_Value_is_not_in_the_range_from__0__to__1_, RangeChecker.Minimum, RangeChecker.Maximum));
        }

        #region Properties

        /// <summary>
        /// Must be assigned before validation runs, since its bounds are read on every call.
        /// </summary>
        public DoubleChecker RangeChecker { get; set; }

        #endregion
    }
}
