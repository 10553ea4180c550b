/*
 * Applies the saved interface language before any window exists, then initializes the dispatcher
 * helper and shows the main window.
 */
using System.Globalization;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.Threading;
using PM1703Software.View;

namespace PM1703Software
{
    /// <summary>
    /// Запуск программы: язык из настроек, главное окно
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var language = PM1703Software.Properties.Settings.Default.Language;
            if (!string.IsNullOrEmpty(language))
            {
                // Setting the thread culture and the resource culture before HostView is built
                // makes the view model's resource strings load in that language. An empty setting
                // keeps the system culture.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
                PM1703Software.Properties.Resources.Culture = Thread.CurrentThread.CurrentUICulture;
            }

            // Must run on the UI thread before HostView is created, because its view model
            // marshals updates through DispatcherHelper.
            DispatcherHelper.Initialize();
            MainWindow = new HostView();
            MainWindow.Show();
        }
    }
}
