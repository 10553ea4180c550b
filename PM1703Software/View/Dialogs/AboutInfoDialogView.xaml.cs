/*
 * Fills the about dialog with the running assembly's version beside a localized label, and closes
 * the hosting window when its close button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace PM1703Software.View.Dialogs
{
    /// <summary>
    /// Interaction logic for AboutInfoDialogView.xaml
    /// </summary>
    public partial class AboutInfoDialogView : UserControl
    {
        public AboutInfoDialogView()
        {
            InitializeComponent();
            VersionTextBlock.Text = string.Format("{0}: {1}", Properties.Resources.Software_version,
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
            CloseButton.Content = Properties.Resources.Close;
            CloseButton.Click += (sender, e) => Window.GetWindow(this).Close();
        }
    }
}
