/*
 * Bindable pair of double bounds plus a name. Because the values are dependency properties, a
 * RangeValidationRule can read limits that come from data binding.
 */
using System.Windows;

namespace PM1703Software.Validation
{
    public class DoubleChecker : DependencyObject
    {
        #region Dependency properties

        /// <summary>
        /// The defaults are the most negative and most positive finite doubles, so a bound left
        /// unset does not restrict the value.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof (double), typeof (DoubleChecker),
                new UIPropertyMetadata(double.MinValue));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof (double), typeof (DoubleChecker),
                new UIPropertyMetadata(double.MaxValue));

        /// <summary>
        /// Name defaults to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof (string), typeof (DoubleChecker),
                new UIPropertyMetadata(string.Empty));

        #endregion

        public double Minimum
        {
            get { return (double) GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double) GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public string Name
        {
            get { return (string) GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
    }
}
