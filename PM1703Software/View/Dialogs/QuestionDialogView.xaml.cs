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

        /// <summary>
        /// Вопрос с ответами "нет" и "да": кнопка закрывает окно с результатом
        /// </summary>
        public QuestionDialogView(string header, string message, string no, string yes) : this()
        {
            // The texts come from the caller, so the same view serves any yes/no question.
            Header.Text = header;
            Message.Text = message;
            ActionNo.Content = no;
            ActionYes.Content = yes;
            // Setting DialogResult closes the host window, which must have been opened with
            // ShowDialog. No yields false, Yes yields true.
            ActionNo.Click += (sender, e) => Window.GetWindow(this).DialogResult = false;
            ActionYes.Click += (sender, e) => Window.GetWindow(this).DialogResult = true;
        }
    }
}
