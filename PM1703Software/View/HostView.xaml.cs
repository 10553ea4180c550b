/*
 * Main window that creates its own HostViewModel as DataContext and calls that model's Close when
 * the window closes, which releases the device and shuts the application down.
 */
using System.Windows;
using PM1703Software.ViewModel;

namespace PM1703Software.View
{
    /// <summary>
    /// Главное окно
    /// </summary>
    public partial class HostView : Window
    {
        public HostView()
        {
            InitializeComponent();
            var model = new HostViewModel();
            DataContext = model;
            Closed += (sender, e) => model.Close();
        }
    }
}
