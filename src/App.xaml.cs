using System.Windows;

namespace PelriTia
{
    /// <summary>
    /// The start: only the registration check opens a main window. RegistrationWindow shows or
    /// closes itself, and its close opens MainWindow for an active full licence or a running trial.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The registration window is the first window, so it becomes Application.MainWindow and
        /// closes before or while the main window opens. The program therefore ends when its last
        /// window closes (ShutdownMode in App.xaml), not when that first window does; a refused
        /// check leaves only the registration window, and closing it ends the program.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new RegistrationWindow();
        }
    }
}
