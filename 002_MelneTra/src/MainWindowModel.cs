/*
 * Root view model of the main window. It holds the country list used for map locations, a snapshot
 * of the route table, and six page view models at indices 0 to 5 in PageViewModels. The
 * constructor fills the countries and routes, then creates the pages, passing this instance to
 * each. Initialize loads settings on a background thread and ends by setting VisibleIDX to 0,
 * which selects and initializes the login page. VisibleIDX is the main switch between pages, and
 * WindowClose and LogoutProgress read it to decide what closing or logging out does on the current
 * page.
 */
using Hardcodet.Wpf.TaskbarNotification;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using MelneTra.Helper;
using MelneTra.Model;
using MelneTra.ViewModel;

namespace MelneTra
{

    /// <summary>
    /// Each page view model receives this instance in its constructor, so pages built here can
    /// reach the other pages and shared members through it.
    /// </summary>
    public class MainWindowModel : ObservableObject
    {
        public TaskbarIcon notifyIcon { get; set; } = null;
        public List<CountryData> countryDatas { get; set; } = new List<CountryData>();
        public List<IP4Route.Ip4RouteEntry> OriginRouteEntries { get; set; } = new List<IP4Route.Ip4RouteEntry>();
        public List<IP4Route.Ip4RouteEntry> TunnelingRouteEntries { get; set; } = new List<IP4Route.Ip4RouteEntry>();
        /// <summary>
        /// Evaluated once, when the instance is built; a later change of local address is not
        /// reflected in this property.
        /// </summary>
        public string LocalIP { get; set; } = WebController.GetLocalIP();

        private Thickness _LocationMargin = new Thickness(0, 0, 0, 0);
        public Thickness LocationMargin
        {
            get { return _LocationMargin; }
            // Raises a change notice on every set, even when the new margin equals the old one.
            set
            {
                _LocationMargin = value;
                OnPropertyChanged("LocationMargin");
            }
        }


        public WorkManager workManager { get; set; } = new WorkManager();
        /// <summary>
        /// Holds the thread started by Initialize; IsAliveLoadWorker reads it so a second
        /// Initialize call during loading does nothing.
        /// </summary>
        public Thread LoadWorker = null;
        public LoginViewModel loginViewModel { get; set; } = null;
        public SignupViewModel signupViewModel { get; set; } = null;
        public FindAccountViewModel findAccountViewModel { get; set; } = null;
        public DeviceManageViewModel deviceManageViewModel { get; set; } = null;
        public OnlineMainViewModel onlineMainViewModel { get; set; } = null;
        public OnlineTutorialViewModel onlineTutorialViewModel { get; set; } = null;

        /// <summary>
        /// The field starts at 0 without running the setter, so no page is selected or initialized
        /// until something assigns VisibleIDX.
        /// </summary>
        private int _VisibleIDX = 0;
        public int VisibleIDX
        {
            get { return _VisibleIDX; }
            set
            {
                _VisibleIDX = value;
                Debug.WriteLine("MainWindowModel VisbieIDX::" + _VisibleIDX);
                // The index is a position in PageViewModels, so it must be 0 to 5 (the
                // constructor's add order); any other value throws here, after _VisibleIDX is
                // already stored and before any notice is raised.
                CurrentPageViewModel = PageViewModels[_VisibleIDX];
                // Every assignment re-runs the matching page's Initialize, even when the index is
                // unchanged; for example VisibleIDX = 3 shows deviceManageViewModel and calls its
                // Initialize.
                if (_VisibleIDX == 0) loginViewModel.Initialize();
                else if (_VisibleIDX == 1) signupViewModel.Initialize();
                else if (_VisibleIDX == 2) findAccountViewModel.Initialize();
                else if (_VisibleIDX == 3) deviceManageViewModel.Initialize();
                else if (_VisibleIDX == 4) onlineMainViewModel.Initialize();
                else if (_VisibleIDX == 5) onlineTutorialViewModel.Initialize();
                GC.Collect();
                OnPropertyChanged("VisibleIDX");
            }
        }

        /// <summary>
        /// InitializeArea and InitializeRouteTables run first, so countryDatas and
        /// OriginRouteEntries are already filled when each page constructor receives this.
        /// </summary>
        public MainWindowModel()
        {
            InitializeArea();
            InitializeRouteTables();

            // Insertion order fixes the indices VisibleIDX uses: 0 login, 1 signup, 2 find
            // account, 3 device manage, 4 online main, 5 tutorial.
            PageViewModels.Add(loginViewModel = new LoginViewModel(this));
            PageViewModels.Add(signupViewModel = new SignupViewModel(this));
            PageViewModels.Add(findAccountViewModel = new FindAccountViewModel(this));
            PageViewModels.Add(deviceManageViewModel = new DeviceManageViewModel(this));
            PageViewModels.Add(onlineMainViewModel = new OnlineMainViewModel(this));
            PageViewModels.Add(onlineTutorialViewModel = new OnlineTutorialViewModel(this));
        }

        #region ChangeMainView commands

        private ICommand _changePageCommand;
        public ICommand ChangePageCommand
        {
            get
            {
                if (_changePageCommand == null)
                {
                    // The predicate keeps bound controls disabled for any parameter that is not an
                    // IPageViewModel, so the cast in the execute delegate receives only page
                    // models through them.
                    _changePageCommand = new RelayCommand(
                        p => ChangeViewModel((IPageViewModel)p),
                        p => p is IPageViewModel);
                }
                return _changePageCommand;
            }
        }

        private List<IPageViewModel> _pageViewModels;
        public List<IPageViewModel> PageViewModels
        {
            get
            {
                // Created on first access, so the constructor's Add calls never see a null list.
                if (_pageViewModels == null)
                    _pageViewModels = new List<IPageViewModel>();

                return _pageViewModels;
            }
        }
        private IPageViewModel _currentPageViewModel;
        public IPageViewModel CurrentPageViewModel
        {
            get
            {
                return _currentPageViewModel;
            }
            set
            {
                // Assigning the page that is already current raises no notice, although the
                // VisibleIDX setter still re-runs that page's Initialize.
                if (_currentPageViewModel != value)
                {
                    _currentPageViewModel = value;
                    OnPropertyChanged("CurrentPageViewModel");
                }
            }
        }

        /// <summary>
        /// After the Contains check the model is in the list, so FirstOrDefault's reference
        /// comparison returns viewModel rather than null. Unknown models are appended after index
        /// 5. VisibleIDX is not updated here, so WindowClose and LogoutProgress keep acting on the
        /// last index that was set.
        /// </summary>
        public void ChangeViewModel(IPageViewModel viewModel)
        {
            if (!PageViewModels.Contains(viewModel))
                PageViewModels.Add(viewModel);

            CurrentPageViewModel = PageViewModels.FirstOrDefault(vm => vm == viewModel);
        }
        #endregion

        #region WindowToolBar Commands
        private ICommand _WindowMinimizeCommand;
        public ICommand WindowMinimizeCommand
        {
            get
            {
                if (_WindowMinimizeCommand == null)
                {
                    // Minimizing is delegated to Module_Main with the main window it holds.
                    _WindowMinimizeCommand = new RelayCommand(param => Module_Main.WindowMiniMize(Module_Main._MainWindow));
                }
                return _WindowMinimizeCommand;
            }
        }

        private ICommand _WindowRestoreCommand;
        public ICommand WindowRestoreCommand
        {
            get
            {
                if (_WindowRestoreCommand == null)
                {
                    _WindowRestoreCommand = new RelayCommand(param => WindowRestore());
                }
                return _WindowRestoreCommand;
            }

        }

        /// <summary>
        /// The restore button toggles IsOpenServerList. It does nothing unless the home view model
        /// exists and its server list is visible.
        /// </summary>
        public void WindowRestore()
        {
            if (onlineMainViewModel.onlineHomeViewModel != null && onlineMainViewModel.onlineHomeViewModel.IsVisibleServerlist)
            {
                onlineMainViewModel.onlineHomeViewModel.IsOpenServerList = !onlineMainViewModel.onlineHomeViewModel.IsOpenServerList;
            }
        }

        private ICommand _WindowCloseCommand;
        public ICommand WindowCloseCommand
        {
            get
            {
                if (_WindowCloseCommand == null)
                {
                    _WindowCloseCommand = new RelayCommand(param => WindowClose());
                }
                return _WindowCloseCommand;
            }
        }
        /// <summary>
        /// Closing steps back where the page has its own close. Signup, find account and device
        /// manage run their Close. Page 4 with a visible server list hides the list and sets the
        /// width to 780. Only the remaining cases (login, tutorial, and page 4 without the list)
        /// close the main window through Module_Main.
        /// </summary>
        public void WindowClose()
        {
            Debug.WriteLine("this.VisibleIDX::" + VisibleIDX);

            if (VisibleIDX == 1)
            {
                signupViewModel.Close();
            }
            else if (VisibleIDX == 2)
            {
                findAccountViewModel.Close();
            }
            else if (VisibleIDX == 3)
            {
                deviceManageViewModel.Close();
            }
            else if (VisibleIDX == 4 && onlineMainViewModel.onlineHomeViewModel != null && onlineMainViewModel.onlineHomeViewModel.IsVisibleServerlist)
            {
                onlineMainViewModel.onlineHomeViewModel.IsVisibleServerlist = false;
                onlineMainViewModel.onlineHomeViewModel.IsOpenServerList = false;
                // The width is set to 780 together with hiding the list; LogoutProgress sets 630
                // for the logged-out layout.
                Module_Main._MainWindow.Width = 780;

            }
            else
            {
                Module_Main.WindowClose(Module_Main._MainWindow);
            }
        }
        #endregion

        /// <summary>
        /// True only while a worker exists and is still running. A finished or never-started worker
        /// gives false, which lets Initialize start a new one.
        /// </summary>
        public bool IsAliveLoadWorker()
        {
            if (LoadWorker != null && LoadWorker.IsAlive) return true;
            else return false;
        }

        public void Initialize()
        {
            // Returns early while a previous load is still running, so a repeated call does not
            // start a second loader thread.
            if (IsAliveLoadWorker()) return;
            Debug.WriteLine("mainwindowmdoel Initialize()");

            LoadWorker = new Thread(new ThreadStart(() =>
            {
                // An exception in any step skips the rest, including VisibleIDX = 0, and is only
                // passed to SaveExceptionMessage, so the login page is not shown by this path.
                try
                {
                    Module_Main.ReadEnvironmentInfo();
                    Module_Registry.ClassesReadRegKey();
                    APIHelper.SetParamLANG();

                    RepData rResult = APIHelper.GetHostInfo();
                    // When the host query's Data reads "N", the API target is switched to a fixed
                    // scheme and host before the login page is shown; any other value keeps the
                    // current APIHelper settings. A null Data throws here and lands in the catch.
                    if (rResult.Data.ToString() == "N")
                    {
                        APIHelper.Method = "https://";
                        APIHelper.Host = "vpnservice.example";
                    }

                    // Assigned from the worker thread, so the VisibleIDX setter, the login page's
                    // Initialize and the change notices all run off the UI thread.
                    VisibleIDX = 0;
                }
                catch (Exception e)
                {
                    Module_Main.SaveExceptionMessage(e.ToString());
                }
            }));
            // Marked as a background thread, so a load that is still running does not keep the
            // process alive when the application exits.
            LoadWorker.IsBackground = true;
            LoadWorker.Start();
        }


        public void InitializeRouteTables()
        {
            // Snapshot of the route table taken once at construction; TunnelingRouteEntries stays
            // empty here.
            OriginRouteEntries = IP4RouteHelper.GetRouteTable();
        }


        public void InitializeArea()
        {
            // Names come from Module_Main.resourceManager with Module_Main.cultureInfo, so both
            // must be set before this model is constructed; Code is a fixed key.
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Korea", Module_Main.cultureInfo), Code = "KR", LocationX = -2670, LocationY = -979, ImagePath = "" });               // 대한민국
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Japan", Module_Main.cultureInfo), Code = "JP", LocationX = -2761, LocationY = -984, ImagePath = "" });                // 일본
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("theUnitedStates", Module_Main.cultureInfo), Code = "US", LocationX = -660, LocationY = -868, ImagePath = "" });    // 미국
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("China", Module_Main.cultureInfo), Code = "CN", LocationX = -2474, LocationY = -1000, ImagePath = "" });                // 중국
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("HongKong", Module_Main.cultureInfo), Code = "HK", LocationX = -2553, LocationY = -1127, ImagePath = "" });            // 홍콩
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Canada", Module_Main.cultureInfo), Code = "CA", LocationX = -532, LocationY = -578, ImagePath = "" });               // 캐나다
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Australia", Module_Main.cultureInfo), Code = "AU", LocationX = -2733, LocationY = -1568, ImagePath = "" });             // 오스트레일리아
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Taiwan", Module_Main.cultureInfo), Code = "TW", LocationX = -2610, LocationY = -1115, ImagePath = "" });               // 대만
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("NewZealand", Module_Main.cultureInfo), Code = "NZ", LocationX = -3050, LocationY = -1766, ImagePath = "" });            // 뉴질랜드
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("SouthAfrica", Module_Main.cultureInfo), Code = "ZA", LocationX = -1770, LocationY = -1632, ImagePath = "" });           // 남아프리카 공화국
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Morocco", Module_Main.cultureInfo), Code = "MA", LocationX = -1500, LocationY = -1030, ImagePath = "" });               // 모로코
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Egypt", Module_Main.cultureInfo), Code = "EG", LocationX = -1820, LocationY = -1090, ImagePath = "" });                // 이집트
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("SaudiArabia", Module_Main.cultureInfo), Code = "SA", LocationX = -1945, LocationY = -1115, ImagePath = "" });           // 사우디아라비아
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("UnitedArabEmirates", Module_Main.cultureInfo), Code = "AE", LocationX = -2025, LocationY = -1120, ImagePath = "" });    // 아랍에미레이트
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Israel", Module_Main.cultureInfo), Code = "IL", LocationX = -1858, LocationY = -1033, ImagePath = "" });               // 이스라엘
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Netherlands", Module_Main.cultureInfo), Code = "NL", LocationX = -1602, LocationY = -775, ImagePath = "" });            // 네덜란드
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Germany", Module_Main.cultureInfo), Code = "DE", LocationX = -1642, LocationY = -792, ImagePath = "" });                // 독일
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("France", Module_Main.cultureInfo), Code = "FR", LocationX = -1580, LocationY = -804, ImagePath = "" });                 // 프랑스
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Italy", Module_Main.cultureInfo), Code = "IT", LocationX = -1681, LocationY = -921, ImagePath = "" });                  // 이탈리아
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Switzerland", Module_Main.cultureInfo), Code = "CH", LocationX = -1628, LocationY = -852, ImagePath = "" });            // 스위스
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Malaysia", Module_Main.cultureInfo), Code = "MY", LocationX = -2448, LocationY = -1306, ImagePath = "" });              // 말레이시아
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Singapore", Module_Main.cultureInfo), Code = "SG", LocationX = -2461, LocationY = -1329, ImagePath = "" });             // 싱가폴
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("India", Module_Main.cultureInfo), Code = "ID", LocationX = -2273, LocationY = -1114, ImagePath = "" });                // 인도
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Turkey", Module_Main.cultureInfo), Code = "TR", LocationX = -1873, LocationY = -948, ImagePath = "" });                 // 터키
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("theUnitedKingdom", Module_Main.cultureInfo), Code = "UK", LocationX = -1540, LocationY = -750, ImagePath = "" });      // 영국
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Brazil", Module_Main.cultureInfo), Code = "BR", LocationX = -1100, LocationY = -415, ImagePath = "" });                 // 브라질
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Argentina", Module_Main.cultureInfo), Code = "AR", LocationX = -1010, LocationY = -1620, ImagePath = "" });             // 아르헨티나
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Mexico", Module_Main.cultureInfo), Code = "MX", LocationX = -670, LocationY = -1100, ImagePath = "" });                 // 멕시코
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Vietnam", Module_Main.cultureInfo), Code = "VN", LocationX = -2478, LocationY = -1145, ImagePath = "" });                // 베트남
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Thailand", Module_Main.cultureInfo), Code = "TH", LocationX = -2431, LocationY = -1214, ImagePath = "" });               // 태국
            countryDatas.Add(new CountryData() { Name = Module_Main.resourceManager.GetString("Russia", Module_Main.cultureInfo), Code = "RU", LocationX = -1919, LocationY = -733, ImagePath = "" });                 // 러시아



            // Entries from here on use literal names instead of resource lookups. These five reuse
            // the KR coordinates.
            countryDatas.Add(new CountryData() { Name = "ETC", Code = "ETC", LocationX = -2670, LocationY = -979, ImagePath = "" });
            countryDatas.Add(new CountryData() { Name = "GAME", Code = "GAME", LocationX = -2670, LocationY = -979, ImagePath = "" });
            countryDatas.Add(new CountryData() { Name = "SSR", Code = "SSR", LocationX = -2670, LocationY = -979, ImagePath = "" });
            countryDatas.Add(new CountryData() { Name = "YOUTUBE", Code = "YOUTUBE", LocationX = -2670, LocationY = -979, ImagePath = "" });
            countryDatas.Add(new CountryData() { Name = "K4", Code = "K4", LocationX = -2670, LocationY = -979, ImagePath = "" });

            // These three reuse the CN coordinates.
            countryDatas.Add(new CountryData() { Name = "LIENTONG", Code = "LIENTONG", LocationX = -2474, LocationY = -1000, ImagePath = "" });
            countryDatas.Add(new CountryData() { Name = "TTAENSIN", Code = "TTAENSIN", LocationX = -2474, LocationY = -1000, ImagePath = "" });
            countryDatas.Add(new CountryData() { Name = "IDONG", Code = "IDONG", LocationX = -2474, LocationY = -1000, ImagePath = "" });

        }

        /// <summary>
        /// Has two behaviours keyed on VisibleIDX. On pages 0 to 2 (login, signup, find account) it
        /// only brings the windows back into view. On any other page it returns to login, clears
        /// MyInfo, disposes the page view models, cancels work and sets the window width to 630.
        /// </summary>
        public void LogoutProgress(bool IsExitApplication = false)
        {

            try
            {
                if (VisibleIDX == 0 || VisibleIDX == 1 || VisibleIDX == 2)
                {
                    // Through the window's dispatcher, as below, because this can run on a
                    // non-UI thread.
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        // Re-registers the main window as Application.Current.MainWindow, the same
                        // step the tray's ShowWindowCommand takes before showing it.
                        Application.Current.MainWindow = Module_Main._MainWindow;
                        Application.Current.MainWindow.Show();
                        if (Module_Main._SubWindow != null) Module_Main._SubWindow.Show();
                        if (Module_Main._ExtendWindow != null) Module_Main._ExtendWindow.Show();
                    });

                }
                else
                {
                    // This runs first, so the login page is selected and its Initialize runs
                    // before loginViewModel.DisPose below. It and the DisPose calls run on the
                    // calling thread; only the width change goes through the dispatcher.
                    VisibleIDX = 0;
                    Module_Main.MyInfo.Clear();

                    loginViewModel.DisPose();
                    signupViewModel.DisPose();
                    findAccountViewModel.DisPose();
                    deviceManageViewModel.DisPose();

                    // The nine sub-page DisPose calls are guarded only by onlineHomeViewModel
                    // being non-null, so the other sub-page references must all be set whenever it
                    // is.
                    if (onlineMainViewModel.onlineHomeViewModel != null)
                    {
                        onlineMainViewModel.onlineConsultViewModel.DisPose();
                        onlineMainViewModel.onlineFaqViewModel.DisPose();
                        onlineMainViewModel.onlineNoticeViewModel.DisPose();
                        onlineMainViewModel.onlineChargeViewModel.DisPose();
                        onlineMainViewModel.onlineSettingViewModel.DisPose();
                        onlineMainViewModel.onlineApppassViewModel.DisPose();
                        onlineMainViewModel.onlineMyinfoViewModel.DisPose();
                        onlineMainViewModel.onlineDeviceViewModel.DisPose();
                        onlineMainViewModel.onlineHomeViewModel.DisPose();
                    }
                    // The online main view model is disposed whether or not its sub-pages were.
                    onlineMainViewModel.DisPose();


                    // Both workManager.oHomeVM and workManager.loginVM must be non-null at this
                    // point.
                    workManager.oHomeVM.AllCancel();
                    workManager.loginVM.AllCancel();
                    Module_Main._MainWindow.Dispatcher.Invoke(() =>
                    {
                        // 630 is the width after logout; WindowClose sets 780 when it hides the
                        // server list.
                        Module_Main._MainWindow.Width = 630;
                    });
                }
            }
            catch (Exception e)
            {
                // The failure is only printed, and steps after the throwing one are skipped; for
                // example, a null oHomeVM leaves the window width unchanged.
                Debug.WriteLine(e.ToString());
            }
        }
    }
}
