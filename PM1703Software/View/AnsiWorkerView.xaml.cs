using System.Windows.Controls;

namespace PM1703Software.View
{
    /// <summary>
    /// Interaction logic for AnsiWorkerView.xaml
    /// </summary>
    public partial class AnsiWorkerView : UserControl
    {
        public AnsiWorkerView()
        {
            // Loads the XAML-defined elements; without it the control renders empty.
            InitializeComponent();
        }
    }
}
