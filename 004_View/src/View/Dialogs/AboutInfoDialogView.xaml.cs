using PM1703Software.ViewModel.Base;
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
        }
    }
}
