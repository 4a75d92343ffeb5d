/*
 * Runs the login page of a WPF client, from the user's credentials to the first load of server
 * lists after a successful sign-in. DoUserLogin is the single entry point, reached from
 * UserLoginCommand or from Initialize when auto login is on. It publishes a fresh
 * CancellationTokenSource on workManager.loginVM.LoadCts and runs UserLogin on a pool thread.
 * UserLogin fills in saved credentials, checks the app version, validates input and hands over to
 * LoginProcess, which acts on the server's reply code and on success calls GetServerData before
 * switching pages through VisibleIDX. GetServerData and DoUserLogin's continuation both read
 * LoadCts, so a newer login replaces the token they check.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using MelneTra.Model;
using System.Diagnostics;
using System.Threading;
using System.Web;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Page view model that the main window swaps in by setting VisibleIDX; Name identifies it
    /// among the other page view models.
    /// </summary>
    public class LoginViewModel : ObservableObject, IPageViewModel
    {
        #region = Main =
        MainWindowModel _mainWindowModel;

        /// <summary>
        /// Returns a fixed identifier; UserLogin does the same kind of check against the current
        /// page's Name to stop a login once the online page is showing.
        /// </summary>
        public string Name
        {
            get { return "LoginViewModel"; }
        }
        
        /// <summary>
        /// Stays false until the first DoUserLogin call returns, whichever branch it took. While
        /// false, Initialize may start an auto login and UserLogin prefers the saved credentials
        /// over the bound fields.
        /// </summary>
        private bool InitializeFlag { get; set; } = false;

        public LoginViewModel(MainWindowModel mainWindowModel)
        {
            this._mainWindowModel = mainWindowModel;
        }

        /// <summary>
        /// Refuses to start while a load is already running and only shows a message. Otherwise it
        /// copies the stored auto-login setting, and the setter writes that same value back, and it
        /// triggers one auto login before the first manual one.
        /// </summary>
        public void Initialize()
        {
            if (this._mainWindowModel.workManager.loginVM.IsLoadCtsRunning())
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PYAIAM", Module_Main.cultureInfo), null, null);
            }
            else
            {
                AutoLogin = Module_Main.EnvironmentInfo.AutoLogin;

                if (!InitializeFlag && AutoLogin)
                    DoUserLogin();
            }
        }

        /// <summary>
        /// Resets the page for leaving it: hides the spinner, masks the password and clears it, but
        /// keeps UserID.
        /// </summary>
        public void DisPose()
        {
            IsLoadVisible = false;
            IsVisiblePassword = false;
            UserPW = string.Empty;
        }
        #endregion = Main =

        #region = Boolean =
        private bool _AutoLogin = false;
        /// <summary>
        /// The setter writes through to EnvironmentInfo.AutoLogin, so toggling the bound checkbox
        /// changes the shared setting immediately, not only this view model.
        /// </summary>
        public bool AutoLogin
        {
            get { return _AutoLogin; }
            set
            {
                _AutoLogin = value;
                Module_Main.EnvironmentInfo.AutoLogin = _AutoLogin;
                OnPropertyChanged("AutoLogin");
            }
        }

        private bool _IsLoadVisible = false;
        /// <summary>
        /// Set true when UserLogin starts and false again just before LoginProcess and in
        /// DoUserLogin's continuation.
        /// </summary>
        public bool IsLoadVisible
        {
            get { return _IsLoadVisible; }
            set
            {
                _IsLoadVisible = value;
                OnPropertyChanged("IsLoadVisible");
            }
        }

        private bool _IsVisiblePassword = false;
        public bool IsVisiblePassword
        {
            get { return _IsVisiblePassword; }
            set
            {
                _IsVisiblePassword = value;
                OnPropertyChanged("IsVisiblePassword");
            }
        }
        #endregion = Boolean =
        
        #region = String =
        private string _UserID = "";
        public string UserID
        {
            get { return _UserID; }
            set
            {
                _UserID = value;
                OnPropertyChanged("UserID");
            }
        }

        private string _UserPW = "";
        public string UserPW
        {
            get { return _UserPW; }
            set
            {
                _UserPW = value;
                OnPropertyChanged("UserPW");
            }
        }
        #endregion = String =

        /// <summary>
        /// Starting margin keeps the marker off-screen until GetMyLocation places it.
        /// </summary>
        private Thickness _LocationMargin = new Thickness(-2370, -709, 0, 0);
        /// <summary>
        /// Only GetMyLocation assigns this; the binding moves a location marker on the map.
        /// </summary>
        public Thickness LocationMargin
        {
            get { return _LocationMargin; }
            set
            {
                _LocationMargin = value;
                OnPropertyChanged("LocationMargin");
            }
        }

        #region = Command =
        private ICommand _UserLoginCommand = null;
        public ICommand UserLoginCommand
        {
            // Each command is created on the first read and cached, so every binding read returns
            // the same RelayCommand instance.
            get
            {
                if (_UserLoginCommand == null)
                {
                    _UserLoginCommand = new RelayCommand(param => DoUserLogin());
                }
                return _UserLoginCommand;
            }
        }

        private ICommand _UserSignupCommand = null;
        public ICommand UserSignupCommand
        {
            get
            {
                if (_UserSignupCommand == null)
                {
                    _UserSignupCommand = new RelayCommand(param => SignUp());
                }
                return _UserSignupCommand;
            }
        }

        private ICommand _FindAccountCommand = null;
        public ICommand FindAccountCommand
        {
            get
            {
                if (_FindAccountCommand == null)
                {
                    _FindAccountCommand = new RelayCommand(param => FindAccount());
                }
                return _FindAccountCommand;
            }
        }

        private ICommand _ChangePasswordVisibleCommand = null;
        public ICommand ChangePasswordVisibleCommand
        {
            get
            {
                if (_ChangePasswordVisibleCommand == null)
                {
                    // Flips between masked and plain display of the password; LoginProcess and
                    // DisPose reset it to masked.
                    _ChangePasswordVisibleCommand = new RelayCommand(param => IsVisiblePassword = !IsVisiblePassword);
                }
                return _ChangePasswordVisibleCommand;
            }
        }  
        #endregion = Command =

        #region = Method =
        public void InitializeCountry()
        {
        }

        /// <summary>
        /// Page index 1 of the main window.
        /// </summary>
        private void SignUp()
        {
            _mainWindowModel.VisibleIDX = 1;
        }

        /// <summary>
        /// Works as a toggle: calling it while a load runs cancels that load instead of starting
        /// another. The method is async void, so callers cannot await it and only see its effects
        /// through properties and pages.
        /// </summary>
        public async void DoUserLogin()
        {
            if(_mainWindowModel.workManager.loginVM.IsLoadCtsRunning())
            {
                _mainWindowModel.workManager.loginVM.StopLoadCts();
                IsLoadVisible = false;
            }
            else
            {
                // A leftover source that is no longer running is stopped before it is replaced.
                if (_mainWindowModel.workManager.loginVM.LoadCts != null)
                    _mainWindowModel.workManager.loginVM.StopLoadCts();

                // The new source is published before the task starts, so the continuation's
                // identity check below can tell whether this login still owns LoadCts.
                System.Threading.CancellationTokenSource loadCts = new System.Threading.CancellationTokenSource();
                _mainWindowModel.workManager.loginVM.LoadCts = loadCts;

                Task task = Task.Run(() => 
                    {
                        // Blocks the pool thread until the whole login chain finishes; the
                        // boolean result is discarded, so the outcome is seen only through
                        // page changes and message boxes.
                        UserLogin(loadCts).Wait();
                    }
                ).ContinueWith(t =>
                    {
                        // A faulted or cancelled task also reports IsCompleted as true, so the
                        // spinner is hidden and the token source stopped whether the login
                        // succeeded, failed or threw. A login that was cancelled, or replaced by a
                        // new one, no longer owns LoadCts and leaves it and the spinner alone.
                        if (t.IsCompleted && _mainWindowModel.workManager.loginVM.LoadCts == loadCts)
                        {
                            // A login that threw, and was not cancelled, is reported like a
                            // failed network login.
                            if (t.IsFaulted)
                                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("로그인중문제가발생하였습니다인터넷상태확인후다시시도해주십시오", Module_Main.cultureInfo), t.Exception.ToString(), Module_Main._MainWindow);
                            IsLoadVisible = false;
                            _mainWindowModel.workManager.loginVM.StopLoadCts();
                        }
                    }
                );

                // After the await, both branches fall through to set InitializeFlag, so even a
                // cancelling call ends the first-run auto-login behaviour.
                await task;
            }
            InitializeFlag = true;
        }

        /// <summary>
        /// Shows the spinner, refreshes credentials, checks for an update and validates input
        /// before delegating to LoginProcess, whose result it returns.
        /// </summary>
        public async Task<bool> UserLogin(System.Threading.CancellationTokenSource cts)
        {
            IsLoadVisible = true;

            bool ReturnData = false;

            if (AutoLogin)
            {
                // Example: on the first run with a saved LoginID of "abc", UserID becomes "abc";
                // on later runs, or when nothing is saved, the typed value stays.
                UserID = (!InitializeFlag && Module_Main.EnvironmentInfo.LoginID != "") ? Module_Main.EnvironmentInfo.LoginID : UserID;
                UserPW = (!InitializeFlag && Module_Main.EnvironmentInfo.LoginPassword != "") ? Module_Main.EnvironmentInfo.LoginPassword : UserPW;
            }

            // The version check runs before any credential check, so it happens even when the
            // fields are empty.
            RepData repDataForVersion = await APIHelper.Versionchk(cts);
            Debug.WriteLine("repDataForVersion::" + repDataForVersion.Data.ToString());
            if (repDataForVersion.Data.ToString() == "Y")
            {
                // Any difference from ProductVersion starts the update, not only a newer number.
                if (APIHelper.LatestVersion != System.Windows.Forms.Application.ProductVersion)
                { 
                    Module_Main.UpdateApplication();
                }

            }

            // An auto login without complete credentials ends silently, with no message box,
            // unlike a manual attempt that reaches the checks below.
            if (AutoLogin && (string.IsNullOrEmpty(UserID) || string.IsNullOrEmpty(UserPW)))
                return ReturnData;
           
            // No login is attempted when the online main page is already current.
            if (_mainWindowModel.CurrentPageViewModel.Name == "OnlineMainViewModel")
                return ReturnData;

            if (string.IsNullOrEmpty(UserID))
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PEYEA", Module_Main.cultureInfo), null, Module_Main._MainWindow);
                return ReturnData;
            }

            if (string.IsNullOrEmpty(UserPW))
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PleaseEnterAPassword", Module_Main.cultureInfo), null, Module_Main._MainWindow);
                return ReturnData;
            }

            Debug.WriteLine("ccchecker1");
            // The spinner is turned off before the network login call, so it covers only the
            // version check and validation.
            IsLoadVisible = false;
            Debug.WriteLine("ccchecker2");
            return await LoginProcess(cts);
        }

        /// <summary>
        /// Sends the credentials and branches on the reply code: "Y" signs in, "D" and a "Z" after
        /// key registration show page 3, "WG" registers WireGuard keys and retries, and any other
        /// code shows the server's message if one is given.
        /// </summary>
        public async Task<bool> LoginProcess(System.Threading.CancellationTokenSource cts)
        {
            bool ReturnData = false;
            RepData repData = await APIHelper.SetMobileLogin(UserID, UserPW, cts);
            Debug.WriteLine("LoginProcess() repData.Data.ToString()::" + repData.Data.ToString());
            if (repData.Data.ToString() == "Y")
            {
                // Credentials are stored back into EnvironmentInfo only when the save flag is set;
                // UserLogin reads them from there on the next first run.
                if (Module_Main.EnvironmentInfo.LoginIDSaveFlag)
                {
                    Module_Main.EnvironmentInfo.LoginID = UserID;
                    Module_Main.EnvironmentInfo.LoginPassword = UserPW;
                }

                IsVisiblePassword = false;

                // Server lists are loaded before the page switch, so the online page opens with
                // its country entries filled.
                await GetServerData("");

                _mainWindowModel.onlineMainViewModel.IsMenuOpen = true;

                // The presence of FlagFILE.txt under the temp path picks page 5 instead of 4.
                if (System.IO.File.Exists(Module_Main.StartupPath + Module_Main.TempPath + @"\FlagFILE.txt"))
                {

                    _mainWindowModel.VisibleIDX = 5;
                }
                else
                {

                    _mainWindowModel.VisibleIDX = 4;
                }
                // The online sub-view models are initialized after the page index has changed.
                _mainWindowModel.onlineMainViewModel.onlineMyinfoViewModel.Initialize();
                _mainWindowModel.onlineMainViewModel.onlineChargeViewModel.Initialize();
                _mainWindowModel.onlineMainViewModel.onlineNoticeViewModel.Initialize();

            }
            else if (repData.Data.ToString() == "D")
            {
                _mainWindowModel.VisibleIDX = 3;
            }
            else if (repData.Data.ToString() == "WG")
            {
                // When key creation fails the user gets a message and the login stops here.
                if (Module_Main.CreateWireguardPrivateKey() == false)
                {
                    Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("SFYUWGGMMBTR", Module_Main.cultureInfo), null, null);
                }
                else
                {
                    // Both keys are URL-encoded so characters reserved in URLs reach the server
                    // intact. This call is synchronous and takes no cancellation token.
                    RepData repDataForSetMobileWG = APIHelper.SetMobileWG(
                        HttpUtility.UrlEncode(Module_Main.GetWireguardPublicKey()),
                        HttpUtility.UrlEncode(Module_Main.GetWireguardPrivateKey())
                    );

                    if (repDataForSetMobileWG.Data.ToString() == "Y")
                    {
                        // After a successful registration the whole login is sent again; this
                        // repeats for as long as the server keeps answering "WG" and registration
                        // keeps returning "Y".
                        await LoginProcess(cts);
                    }
                    else if (repDataForSetMobileWG.Data.ToString() == "Z")
                    {
                        _mainWindowModel.VisibleIDX = 3;
                    }
                    else
                    {
                        Module_Main.ShowMessageBox(null, repDataForSetMobileWG.Msg.ToString(), null, null);
                    }
                }
            }
            else
            {
                // An unknown code with an empty message ends the login without any feedback.
                if (!string.IsNullOrEmpty(repData.Msg))
                    Module_Main.ShowMessageBox(null, repData.Msg.ToString(), null, null);
            }

            return ReturnData;
        }


        /// <summary>
        /// Returns false if the server reports a logout at either request, and true otherwise.
        /// Cancellation comes from the current LoadCts rather than a parameter, so stopping the
        /// login also stops these requests.
        /// </summary>
        public async Task<bool> GetServerData(string Type = "")
        {
            bool ReturnData = false;
            Debug.WriteLine("GetServerData() Type::" + Type);

            RepData repDataForServerUpdateTime = await APIHelper.GetMobileServerUpdateTime(_mainWindowModel.workManager.loginVM.LoadCts, Type);

            // A logout reply ends the session through LogoutProgress and skips all list loading.
            if (repDataForServerUpdateTime.IsLogout)
            {
                _mainWindowModel.LogoutProgress(false);
                return ReturnData;
            }

            // The reply maps each server type to the time its list was last created on the server.
            foreach (var updateTimeKeyValuePair in repDataForServerUpdateTime.Data as Dictionary<string, DateTime>)
            {
                string ServerType = updateTimeKeyValuePair.Key;
                DateTime CreationDT = updateTimeKeyValuePair.Value;
                List<ServerData> TempServerDatas = new List<ServerData>();
                // Example: the server reports 10:00 and the local refresh time is 09:00, so the
                // list is downloaded and saved with 10:00. An equal or earlier time loads the
                // cached list instead.
                if (CreationDT > Module_Main.GetServerRefreshDT(ServerType))
                {
                    RepData repDataForGetVpnServerlist = await APIHelper.GetVpnServerlist(ServerType, _mainWindowModel.workManager.loginVM.LoadCts);
                 
                    if (repDataForGetVpnServerlist.IsLogout)
                    {
                        _mainWindowModel.LogoutProgress(false);
                        return ReturnData;
                    }
                    TempServerDatas = repDataForGetVpnServerlist.Data as List<ServerData>;
                    Module_Main.SaveServerDatas(ServerType, TempServerDatas, CreationDT);
                }
                else
                {
                    TempServerDatas = Module_Main.LoadsServerDatas(ServerType);
                }

                // Servers are appended to the country whose Code matches their country_code; a
                // server whose code matches no entry in countryDatas is not added anywhere.
                foreach (var countryData in _mainWindowModel.countryDatas)
                {
                    if (TempServerDatas.Any(x => x.country_code == countryData.Code)) 
                    {
                        foreach (var serverData in TempServerDatas.Where(x => x.country_code == countryData.Code))
                        {
                            // This loop runs on a pool thread, started by DoUserLogin's Task.Run,
                            // so each add is marshalled to the UI dispatcher and waits for it to
                            // finish.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Debug.WriteLine("LoginViewModelserverData::" + serverData.server_type + " | " + serverData.server_name);
                                countryData.serverDatas.Add(serverData);
                            }));
                        }
                    }
                }
            }
            // Reached only when no logout was reported.
            return true;
        }

        /// <summary>
        /// Places the location marker at the country entry with code "SG", shifted to the window's
        /// centre. Example: LocationX 100 with a width of 800 gives a left margin of 500, and
        /// LocationY 50 with a height of 600 gives a top margin of 50 + (300 − 70) = 280. Without
        /// an "SG" entry the margin keeps its starting value.
        /// </summary>
        public void GetMyLocation()
        {
            // base countryData 는 Singapore를 기준으로 하고 있음
            if (_mainWindowModel.countryDatas.Any(x => x.Code == "SG"))
            {
                CountryData countryData = _mainWindowModel.countryDatas.Where(x => x.Code == "SG").First();
                double MainWindowWidth = 0;
                double MainWindowHeight = 0;

                // The window size is read on the window's own dispatcher because this method may
                // be called from another thread.
                Module_Main._MainWindow.Dispatcher.Invoke(new Action(() => 
                    {
                        MainWindowWidth = Module_Main._MainWindow.Width;
                        MainWindowHeight = Module_Main._MainWindow.Height;
                    }
                ));

                LocationMargin = new Thickness(countryData.LocationX + (MainWindowWidth / 2), countryData.LocationY + ((MainWindowHeight / 2) - 70), 0, 0);
            }
           
        }

        /// <summary>
        /// Page index 2 of the main window.
        /// </summary>
        private void FindAccount()
        {
            _mainWindowModel.VisibleIDX = 2;
        }
        #endregion = Method =
}
}
