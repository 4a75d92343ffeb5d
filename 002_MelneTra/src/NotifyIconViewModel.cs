/*
 * Backs the tray icon's menu. Each command getter builds a fresh DelegateCommand whose action
 * shows, hides or tears down the main, sub and extend windows held by Module_Main. mainWindowModel
 * must be assigned before the logout or exit commands run, because both call its LogoutProgress.
 * NotifyText raises a change notice so bound tooltip text refreshes.
 */
using System.Timers;
using System.Windows;
using System.Windows.Input;
using MelneTra;
using MelneTra.Helper;
using MelneTra.ViewModel;

namespace MelneTra
{
    public class NotifyIconViewModel : ObservableObject
    {

        protected string _NotifyText = "";
        public string NotifyText
        {
            get
            {
                return _NotifyText;
            }
            set
            {
                _NotifyText = value;
                OnPropertyChanged("NotifyText");
            }
        }


        public ICommand ShowWindowCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CommandAction = () =>
                    {
                        // The main window is re-registered as the application's MainWindow before
                        // it is shown, so HideWindowCommand, which goes through
                        // Application.Current.MainWindow, acts on the same window.
                        Application.Current.MainWindow = Module_Main._MainWindow;
                        Application.Current.MainWindow.Show();
                        if (Module_Main._SubWindow != null) Module_Main._SubWindow.Show();
                        if (Module_Main._ExtendWindow != null) Module_Main._ExtendWindow.Show();
                    }
                };
            }
        }
        public ICommand HideWindowCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CommandAction = () =>
                    {
                        Application.Current.MainWindow.Hide();
                        if (Module_Main._SubWindow != null) Module_Main._SubWindow.Hide();
                        if (Module_Main._ExtendWindow != null) Module_Main._ExtendWindow.Hide();
                    }
                };
            }
        }
        public ICommand ExitApplicationCommand
        {
            get
            {
                return new DelegateCommand { CommandAction = () => ExitApplication() };
            }
        }
        public ICommand LogoutCommand
        {
            get
            {
                // Passes false; LogoutProgress picks its branch from the current VisibleIDX.
                return new DelegateCommand { CommandAction = () => mainWindowModel.LogoutProgress(false) };
            }
        }
        public ICommand ConnectCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CommandAction = () =>
                    {
                    }
                };
            }
        }
        public ICommand DisConnectCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CommandAction = () =>
                    {
                    }
                };
            }
        }


        public void ExitApplication()
        {
            // Runs in order: kill, then logout, then Shutdown. The logout step uses the main
            // window's dispatcher, so it runs before the application is shut down.
            Module_Main.doKillProcess();
            mainWindowModel.LogoutProgress(false);
            Application.Current.Shutdown();
        }

        public MainWindowModel mainWindowModel { get; set; } = null;


    }
}
