/*
 * Runs the base WPF startup, then creates the main window and shows it.
 */
using System.Windows;

namespace Kalkulationsprogramm
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindow().Show();
        }
    }
}
