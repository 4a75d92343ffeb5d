/*
 * Starts the app once: when Module_Main.GetOverlapStatus() reports true it shuts down at once.
 * Otherwise it creates the temp and Exception folders under the startup path and builds the main
 * window around a MainWindowModel. It then wires the tray icon from the "NotifyIcon" resource to
 * that same model, shows the window and only then calls the model's Initialize.
 */
using System.IO;
using System.Windows;
using Hardcodet.Wpf.TaskbarNotification;

namespace MelneTra
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            if (Module_Main.GetOverlapStatus())
            {
                Shutdown();
                return;
            }
            Directory.CreateDirectory(Module_Main.StartupPath + Module_Main.TempPath);
            Directory.CreateDirectory(Module_Main.StartupPath + @"\Exception");

            MainWindowModel mainWindowModel = new MainWindowModel();
            Module_Main._MainWindow = new MainWindow() { DataContext = mainWindowModel };
            MainWindow = Module_Main._MainWindow;
            mainWindowModel.notifyIcon = (TaskbarIcon)FindResource("NotifyIcon");
            mainWindowModel.notifyIcon.DataContext = new NotifyIconViewModel() { mainWindowModel = mainWindowModel };
            mainWindowModel.notifyIcon.Icon = System.Drawing.SystemIcons.Application;
            mainWindowModel.notifyIcon.ForceCreate(false);
            Module_Main._MainWindow.Show();
            mainWindowModel.Initialize();
        }
    }
}
