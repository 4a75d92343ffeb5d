/*
 * Backs the online settings page: it reads the auto-start and auto-change switches and the current
 * and latest version strings on a background worker, moves between sub-views through VisibleIDX,
 * starts an application update, and changes the login password after local checks. Initialize must
 * run before VisibleIDX is set to 3, because that value calls Initialize on the
 * OnlineApppassViewModel that Initialize creates. Loading, updating and password changes all share
 * one LoadWorker field, and each of them starts a thread only when no earlier one is still alive.
 * The AutoStart and AutoChange setters write straight through to Module_Main.EnvironmentInfo.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Web;
using Hardcodet.Wpf.TaskbarNotification;
using System.Windows.Threading;
using MelneTra.ViewModel;
using MelneTra.Model;


namespace MelneTra.ViewModel
{
    public class OnlineSettingViewModel : ObservableObject, IPageViewModel
    {
        /// <summary>
        /// Main window state: Close uses it to send the online main view back to sub-view 0, and
        /// Update uses it to log out before updating.
        /// </summary>
        private MainWindowModel _mainWindowModel = null;
        #region Thread
        /// <summary>
        /// Single background thread shared by Initialize, Update and SetMobilePassUpdate;
        /// IsAliveLoadWorker checks it so a second job is not started while one runs.
        /// </summary>
        public Thread LoadWorker;
        #endregion

        /// <summary>
        /// Every successful Initialize creates this again, so each opening of the page gets a new
        /// sub-view model; setting VisibleIDX to 3 calls its Initialize.
        /// </summary>
        public OnlineApppassViewModel onlineApppassViewModel { get; set; } = null;
        #region Command
        private ICommand _BackViewCommand;
        private ICommand _VisibleVersionCommand;
        private ICommand _VisibleChangePWCommand;
        private ICommand _UpdateCommand;
        private ICommand _SetMobilePassUpdateCommand;
        private ICommand _VisibleSplitTunnelingViewCommand;
        #endregion
        #region IPageViewModel

        public string Name
        {
            get
            {
                return "OnlineSettingViewModel";
            }
        }

        #endregion
        #region BindingProperty
        private bool _IsLoadVisible = false;
        /// <summary>
        /// Sub-view index as set by the commands: 0 is the default restored by Close and DisPose, 1
        /// is version, 2 is password change, and 3 initializes onlineApppassViewModel.
        /// </summary>
        private int _VisibleIDX = 0;
        private bool _AutoStart = false;
        private bool _AutoChange = false;
        private string _CurrentVersion = "";
        private string _LatestVersion = "";
        private string _userCurrentPW = "";
        private string _userPW = "";
        private string _userConfirmPW = "";
        private string _userCurrentPWCheckedMsg = "";
        private string _userPWConfirmCheckedMsg = "";
        #endregion
        #region Constructor
        public OnlineSettingViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// If a worker is still alive it only shows a message; otherwise it replaces the sub-view
        /// model, clears the password fields and messages, and reads the settings on a new
        /// background thread.
        /// </summary>
        public void Initialize()
        {
            if (IsAliveLoadWorker())
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PYAIAM", Module_Main.cultureInfo));
            }
            else
            {
                onlineApppassViewModel = new OnlineApppassViewModel(_mainWindowModel);
                OnPropertyChanged("onlineApppassViewModel");
                // The chained assignment sets all five password and message fields to the empty
                // string, so a reopened page starts with no typed or stale values.
                userCurrentPW =
                    userPW =
                    userConfirmPW =
                    userCurrentPWCheckedMsg =
                    userPWConfirmCheckedMsg = "";
                LoadWorker = new Thread(() => {
                    // IsLoadVisible is true while the values are read and false again at the end,
                    // so a bound indicator shows for the length of the load.
                    IsLoadVisible = true;
                    // Assigning through the property setters also writes these values back into
                    // EnvironmentInfo, here the same values just read from it.
                    AutoStart = Module_Main.EnvironmentInfo.AutoStart;
                    AutoChange = Module_Main.EnvironmentInfo.AutoStealth;
                    CurrentVersion = System.Windows.Forms.Application.ProductVersion;
                    // LatestVersion is shown as APIHelper holds it at load time; Update reads
                    // APIHelper.LatestVersion again when pressed.
                    LatestVersion = APIHelper.LatestVersion;

                    IsLoadVisible = false;
                })
                { IsBackground = true };
                LoadWorker.Start();
            }
        }
        /// <summary>
        /// Stops any running worker and resets to sub-view 0; Close calls this only when leaving
        /// from sub-view 0.
        /// </summary>
        public void DisPose()
        {
            DisPoseWorker();
            VisibleIDX = 0;
        }
        /// <summary>
        /// Aborts LoadWorker only if it is alive, so with no worker or a finished one nothing
        /// happens.
        /// </summary>
        public void DisPoseWorker()
        {
            if (IsAliveLoadWorker())
                LoadWorker.Abort();
        }

        /// <summary>
        /// True only when a worker was created and is still running; a null LoadWorker means none
        /// was started.
        /// </summary>
        public bool IsAliveLoadWorker()
        {
            if (LoadWorker != null && LoadWorker.IsAlive)
                return true;
            else
                return false;
        }
        #endregion
        #region BindingProperty

        public bool IsLoadVisible
        {
            get { return _IsLoadVisible; }
            set
            {
                _IsLoadVisible = value;
                OnPropertyChanged("IsLoadVisible");
            }
        }
        public int VisibleIDX
        {
            get { return _VisibleIDX; }
            set
            {
                _VisibleIDX = value;

                // Choosing sub-view 3 initializes the sub-view model every time, before listeners
                // are notified; onlineApppassViewModel must already exist, which Initialize
                // ensures.
                if(_VisibleIDX == 3)
                {
                    onlineApppassViewModel.Initialize();
                }
                OnPropertyChanged("VisibleIDX");
            }
        }
        public bool AutoStart
        {
            get { return _AutoStart; }
            set
            {
                _AutoStart = value;
                // Every set, including the one in Initialize, writes the value into the shared
                // EnvironmentInfo at once.
                Module_Main.EnvironmentInfo.AutoStart = _AutoStart;
                OnPropertyChanged("AutoStart");
            }
        }
        public bool AutoChange
        {
            get { return _AutoChange; }
            set
            {
                _AutoChange = value;
                Module_Main.EnvironmentInfo.AutoStealth = _AutoChange;
                OnPropertyChanged("AutoChange");
            }
        }
        public string CurrentVersion
        {
            get { return _CurrentVersion; }
            set
            {
                _CurrentVersion = value;
                OnPropertyChanged("CurrentVersion");
            }
        }
        public string LatestVersion
        {
            get { return _LatestVersion; }
            set
            {
                _LatestVersion = value;
                OnPropertyChanged("LatestVersion");
            }
        }
        public string userCurrentPW
        {
            get { return _userCurrentPW; }
            set
            {
                _userCurrentPW = value;
                OnPropertyChanged("userCurrentPW");
            }
        }
        public string userPW
        {
            get { return _userPW; }
            set
            {
                _userPW = value;
                OnPropertyChanged("userPW");
            }
        }
        public string userConfirmPW
        {
            get { return _userConfirmPW; }
            set
            {
                _userConfirmPW = value;
                OnPropertyChanged("userConfirmPW");
            }
        }
        public string userCurrentPWCheckedMsg
        {
            get { return _userCurrentPWCheckedMsg; }
            set
            {
                _userCurrentPWCheckedMsg = value;
                OnPropertyChanged("userCurrentPWCheckedMsg");
            }
        }
        public string userPWConfirmCheckedMsg
        {
            get { return _userPWConfirmCheckedMsg; }
            set
            {
                _userPWConfirmCheckedMsg = value;
                OnPropertyChanged("userPWConfirmCheckedMsg");
            }
        }
        #endregion
        #region Command
        /// <summary>
        /// Each command is created on first get and cached in its field, so bindings receive the
        /// same instance every time.
        /// </summary>
        public ICommand BackViewCommand
        {
            get
            {
                if (_BackViewCommand == null)
                {
                    _BackViewCommand = new RelayCommand(p => Close());
                }
                return _BackViewCommand;
            }
        }
        public ICommand VisibleVersionCommand
        {
            get
            {
                if (_VisibleVersionCommand == null)
                {
                    _VisibleVersionCommand = new RelayCommand(p => VisibleVersion());
                }
                return _VisibleVersionCommand;
            }
        }
        public ICommand VisibleChangePWCommand
        {
            get
            {
                if (_VisibleChangePWCommand == null)
                {
                    _VisibleChangePWCommand = new RelayCommand(p => VisibleIDX = 2);
                }
                return _VisibleChangePWCommand;
            }
        }
        public ICommand UpdateCommand
        {
            get
            {
                if (_UpdateCommand == null)
                {
                    _UpdateCommand = new RelayCommand(p => Update());
                }
                return _UpdateCommand;
            }
        }
        public ICommand SetMobilePassUpdateCommand
        {
            get
            {
                if (_SetMobilePassUpdateCommand == null)
                {
                    _SetMobilePassUpdateCommand = new RelayCommand(p => SetMobilePassUpdate());
                }
                return _SetMobilePassUpdateCommand;
            }
        }
        public ICommand VisibleSplitTunnelingViewCommand
        {
            get
            {
                if (_VisibleSplitTunnelingViewCommand == null)
                {
                    _VisibleSplitTunnelingViewCommand = new RelayCommand(p => VisibleIDX = 3);
                }
                return _VisibleSplitTunnelingViewCommand;
            }
        }
        #endregion
        #region CommandMethod
        /// <summary>
        /// Works as a two-step back action: from a sub-view such as 2 it returns to 0; only from 0
        /// does it dispose and set the online main view's VisibleIDX to 0, leaving this page.
        /// </summary>
        public void Close()
        {
            if (VisibleIDX == 0)
            {
                DisPose();
                _mainWindowModel.onlineMainViewModel.VisibleIDX = 0;
            }
            else
            {
                VisibleIDX = 0;
            }
        }
        public void VisibleVersion()
        {
            VisibleIDX = 1;
        }
        /// <summary>
        /// When APIHelper.LatestVersion equals the running ProductVersion it only shows a message;
        /// otherwise, unless a worker is busy, it logs out and runs the update on a background
        /// thread.
        /// </summary>
        public void Update()
        {
            if(APIHelper.LatestVersion == System.Windows.Forms.Application.ProductVersion)
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("현재최신버전이용중입니다", Module_Main.cultureInfo));
            }
            else
            {
                if (IsAliveLoadWorker())
                {
                    // While a worker is running the command does nothing, so repeated clicks start
                    // no second update.
                    return;
                }
                // Logout happens first, on the calling thread, before the update worker is
                // created.
                _mainWindowModel.LogoutProgress(false);
                LoadWorker = new Thread(() =>
                {
                    try
                    {
                        // Compared again inside the worker, so UpdateApplication runs only if the
                        // versions still differ when the thread starts.
                        if (APIHelper.LatestVersion != System.Windows.Forms.Application.ProductVersion)
                        {
                            Module_Main.UpdateApplication();
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure is only recorded through SaveExceptionMessage; no message box
                        // is shown and the thread ends.
                        Module_Main.SaveExceptionMessage(e.ToString());
                    }
                })
                { IsBackground = true };
                LoadWorker.Start();
            }
        }
        /// <summary>
        /// Checks the inputs in a fixed order and stops at the first failure, showing a message and
        /// putting the same text into the matching checked-message field; only when every check
        /// passes does it call the API on a background thread.
        /// </summary>
        public void SetMobilePassUpdate()
        {
            if (IsAliveLoadWorker())
            {
                return;
            }
            else if (string.IsNullOrEmpty(userCurrentPW))
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("현재비밀번호를입력해주세요", Module_Main.cultureInfo));
                userCurrentPWCheckedMsg = Module_Main.resourceManager.GetString("현재비밀번호를입력해주세요", Module_Main.cultureInfo);
            }
            else if (string.IsNullOrEmpty(userPW))
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("새로운비밀번호를입력해주세요", Module_Main.cultureInfo));
                userPWConfirmCheckedMsg = Module_Main.resourceManager.GetString("새로운비밀번호를입력해주세요", Module_Main.cultureInfo);
            }
            else if (string.IsNullOrEmpty(userConfirmPW))
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("새로운비밀번호를입력해주세요", Module_Main.cultureInfo));
                userPWConfirmCheckedMsg = Module_Main.resourceManager.GetString("새로운비밀번호를입력해주세요", Module_Main.cultureInfo);
            }
            else if (Module_Main.EnvironmentInfo.LoginPassword != userCurrentPW)
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("현재비밀번호를정확하게입력해주세요", Module_Main.cultureInfo));
                userCurrentPWCheckedMsg = Module_Main.resourceManager.GetString("현재비밀번호를정확하게입력해주세요", Module_Main.cultureInfo);
            }
            else if (userPW != userConfirmPW)
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PETPETS", Module_Main.cultureInfo));
                userPWConfirmCheckedMsg = Module_Main.resourceManager.GetString("PETPETS", Module_Main.cultureInfo);
            }
            else if (userConfirmPW.Length < 8)
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PEAL8DOTCOEAN", Module_Main.cultureInfo));
                userPWConfirmCheckedMsg = Module_Main.resourceManager.GetString("PEAL8DOTCOEAN", Module_Main.cultureInfo);
            }
            else if (!Module_Main.CheckEnglishNumber(userConfirmPW))
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PEAL8DOTCOEAN", Module_Main.cultureInfo));
                userPWConfirmCheckedMsg = Module_Main.resourceManager.GetString("PEAL8DOTCOEAN", Module_Main.cultureInfo);
            }
            else
            {
                // The password sent is the one stored on success, whatever is typed meanwhile.
                string newPW = userConfirmPW;
                LoadWorker = new Thread(() =>
                {
                    try
                    {
                        // userCurrentPW is read when the thread runs, unlike newPW, which was
                        // captured before the thread started.
                        RepData rd = APIHelper.SetMobilePassUpdate(userCurrentPW, newPW, Module_Main.EnvironmentInfo.Guid);

                        // Only a Data value of "Y" stores the new password and clears the fields;
                        // any other value leaves them as typed.
                        if (rd.Data.ToString() == "Y")
                        {
                            Module_Main.EnvironmentInfo.LoginPassword = newPW;
                            userCurrentPW =
                                userPW =
                                userConfirmPW =
                                userCurrentPWCheckedMsg =
                                userPWConfirmCheckedMsg = "";
                        }
                        // The server message is shown whenever it is present, whether or not the
                        // change succeeded.
                        if (!string.IsNullOrEmpty(rd.Msg))
                        {
                            Module_Main.ShowMessageBox(null, rd.Msg);
                        }
                    }
                    catch (Exception e)
                    {
                        Module_Main.SaveExceptionMessage(e.ToString());
                    }
                })
                { IsBackground = true };
                LoadWorker.Start();
            }


        }
        #endregion
    }
}
