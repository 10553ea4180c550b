/*
 * Code-behind for the device settings tab; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace PM1703Software.View
{
    /// <summary>
    /// Вкладка настроек прибора
    /// </summary>
    public partial class DeviceConfigView : UserControl
    {
        public DeviceConfigView()
        {
            InitializeComponent();
        }
    }
}
