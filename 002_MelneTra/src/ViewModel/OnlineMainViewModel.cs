namespace MelneTra.ViewModel
{
    public class OnlineMainViewModel : ObservableObject, IPageViewModel
    {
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
                _VisibleIDX = value;
                OnPropertyChanged("VisibleIDX");
            }
        }

        public void Initialize()
        {
            VisibleIDX = 0;
        }

        public void DisPose()
        {
            IsMenuOpen = false;
            VisibleIDX = 0;
        }

        public void GotoChat(string mode)
        {
            if (mode == "RealTime") Module_Main.OpenRealTalkLink();
            else if (mode == "KaKao") Module_Main.OpenKaKaoLink();
            else if (mode == "Wechat") Module_Main.OpenWechatLink();
        }
    }
}
