using System.Windows;
using System.Windows.Controls;

namespace PM1703Software.View.Dialogs
{
    /// <summary>
    /// Interaction logic for QuestionDialogView.xaml
    /// </summary>
    public partial class QuestionDialogView : UserControl
    {
        public QuestionDialogView()
        {
            InitializeComponent();
        }
    }
}
