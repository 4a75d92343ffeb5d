/*
 * Runs the main page after login. Nine child view models are built once in the constructor, and
 * one of them at a time is published as CurrentSubPageViewModel for the view to show. Setting
 * VisibleIDX, directly or through ChangeSubPageCommand, first calls the chosen child's Initialize
 * and then swaps it in, so the same child objects are reused on every visit. The other commands
 * toggle the side menu, open one of three chat links, or log out through the shared
 * MainWindowModel. Initialize and DisPose both bring the page back to home, and Initialize also
 * sets the window width.
 */
using System;
using System.Windows.Input;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Page 4. VisibleIDX picks the sub-page: 0 home, 1 settings, 2 FAQ, 3 notices, 4 plans, 5 my
    /// info, 6 questions, 7 devices, 8 split tunnelling.
    /// </summary>
    public class OnlineMainViewModel : ObservableObject, IPageViewModel
    {
        /// <summary>
        /// The shared window model that every child receives; LogoutCommand calls back into it.
        /// </summary>
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "OnlineMainViewModel"; }
        }

        public OnlineHomeViewModel onlineHomeViewModel { get; set; }
        public OnlineConsultViewModel onlineConsultViewModel { get; set; }
        public OnlineFaqViewModel onlineFaqViewModel { get; set; }
        public OnlineNoticeViewModel onlineNoticeViewModel { get; set; }
        public OnlineChargeViewModel onlineChargeViewModel { get; set; }
        public OnlineSettingViewModel onlineSettingViewModel { get; set; }
        public OnlineApppassViewModel onlineApppassViewModel { get; set; }
        public OnlineMyinfoViewModel onlineMyinfoViewModel { get; set; }
        public OnlineDeviceViewModel onlineDeviceViewModel { get; set; }

        public OnlineMainViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
            // The children exist from the start: the login initializes some of them before this
            // page's own Initialize has run.
            onlineHomeViewModel = new OnlineHomeViewModel(mainWindowModel);
            onlineConsultViewModel = new OnlineConsultViewModel(mainWindowModel);
            onlineFaqViewModel = new OnlineFaqViewModel(mainWindowModel);
            onlineNoticeViewModel = new OnlineNoticeViewModel(mainWindowModel);
            onlineChargeViewModel = new OnlineChargeViewModel(mainWindowModel);
            onlineSettingViewModel = new OnlineSettingViewModel(mainWindowModel);
            onlineApppassViewModel = new OnlineApppassViewModel(mainWindowModel);
            onlineMyinfoViewModel = new OnlineMyinfoViewModel(mainWindowModel);
            onlineDeviceViewModel = new OnlineDeviceViewModel(mainWindowModel);
        }

        private bool _IsMenuOpen = false;
        public bool IsMenuOpen
        {
            get { return _IsMenuOpen; }
            set
            {
                _IsMenuOpen = value;
                OnPropertyChanged("IsMenuOpen");
            }
        }

        private int _VisibleIDX = 0;
        public int VisibleIDX
        {
            get { return _VisibleIDX; }
            set
            {
                // There is no equality check, so choosing the sub-page already shown runs its
                // Initialize again and reloads its data.
                _VisibleIDX = value;
                // The child is initialized before it is shown, so its view reads what it loaded.
                if (_VisibleIDX == 1)
                {
                    // Settings open on panel 0: leaving from a sub-panel goes home without resetting it.
                    onlineSettingViewModel.VisibleIDX = 0;
                    onlineSettingViewModel.Initialize();
                }
                else if (_VisibleIDX == 2) onlineFaqViewModel.Initialize();
                else if (_VisibleIDX == 3) onlineNoticeViewModel.Initialize();
                else if (_VisibleIDX == 4) onlineChargeViewModel.Initialize();
                else if (_VisibleIDX == 5) onlineMyinfoViewModel.Initialize();
                else if (_VisibleIDX == 6) onlineConsultViewModel.Initialize();
                else if (_VisibleIDX == 7) onlineDeviceViewModel.Initialize();
                else if (_VisibleIDX == 8) onlineApppassViewModel.Initialize();
                // The array is rebuilt on every set, in the order of the summary, so only 0 to 8
                // are valid. For example, 4 picks onlineChargeViewModel. Index 0, home, is swapped
                // in without an Initialize call.
                CurrentSubPageViewModel = new object[] { onlineHomeViewModel, onlineSettingViewModel, onlineFaqViewModel, onlineNoticeViewModel,
                    onlineChargeViewModel, onlineMyinfoViewModel, onlineConsultViewModel, onlineDeviceViewModel, onlineApppassViewModel }[_VisibleIDX];
                // This is raised after CurrentSubPageViewModel, so a listener to VisibleIDX
                // already sees the new child.
                OnPropertyChanged("VisibleIDX");
            }
        }

        /// <summary>
        /// This starts null even though _VisibleIDX starts at 0; the first VisibleIDX set, from
        /// Initialize or DisPose, fills it with onlineHomeViewModel.
        /// </summary>
        private object _CurrentSubPageViewModel = null;
        public object CurrentSubPageViewModel
        {
            get { return _CurrentSubPageViewModel; }
            set
            {
                _CurrentSubPageViewModel = value;
                OnPropertyChanged("CurrentSubPageViewModel");
            }
        }

        /// <summary>
        /// Each command is built on first read and cached, so the view gets the same instance every
        /// time.
        /// </summary>
        private ICommand _ChangeSubPageCommand, _MenuCommand, _GotoChatCommand, _LogoutCommand;
        /// <summary>
        /// The parameter goes through ToString and int.Parse, so a string such as "3" from the view
        /// opens notices.
        /// </summary>
        public ICommand ChangeSubPageCommand { get { return _ChangeSubPageCommand ?? (_ChangeSubPageCommand = new RelayCommand(p => VisibleIDX = int.Parse(p.ToString()))); } }
        public ICommand MenuCommand { get { return _MenuCommand ?? (_MenuCommand = new RelayCommand(p => IsMenuOpen = !IsMenuOpen)); } }
        /// <summary>
        /// A parameter that is not a string reaches GotoChat as null, and then nothing happens.
        /// </summary>
        public ICommand GotoChatCommand { get { return _GotoChatCommand ?? (_GotoChatCommand = new RelayCommand(p => GotoChat(p as string))); } }
        public ICommand LogoutCommand { get { return _LogoutCommand ?? (_LogoutCommand = new RelayCommand(p => _mainWindowModel.LogoutProgress(false))); } }

        /// <summary>
        /// Shows home at the width of the online pages. It runs on the login's worker, hence the
        /// window's dispatcher.
        /// </summary>
        public void Initialize()
        {
            VisibleIDX = 0;
            // Invoke waits for the UI thread, so Initialize returns only once the width is set.
            Module_Main._MainWindow.Dispatcher.Invoke(new Action(() => Module_Main._MainWindow.Width = 780));
        }

        public void DisPose()
        {
            // The next time the page is shown, it starts with the menu shut and home in view.
            IsMenuOpen = false;
            VisibleIDX = 0;
        }

        public void GotoChat(string mode)
        {
            // Only these three exact, case-sensitive names do anything; any other mode, including
            // null, is ignored.
            if (mode == "RealTime") Module_Main.OpenRealTalkLink();
            else if (mode == "KaKao") Module_Main.OpenKaKaoLink();
            else if (mode == "Wechat") Module_Main.OpenWechatLink();
        }
    }
}
