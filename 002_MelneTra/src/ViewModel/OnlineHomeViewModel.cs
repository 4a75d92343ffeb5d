using Shadowsocks.Controller;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Holds the controllers of the tunnels that Module_Main.doKillProcess tears down.
    /// </summary>
    public class VPNController
    {
        public ShadowsocksController SSRController { get; set; } = null;
    }

    public class OnlineHomeViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "OnlineHomeViewModel"; }
        }

        public VPNController vPNController { get; set; } = new VPNController();

        public OnlineHomeViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        private bool _IsVisibleServerlist = false;
        public bool IsVisibleServerlist
        {
            get { return _IsVisibleServerlist; }
            set
            {
                _IsVisibleServerlist = value;
                OnPropertyChanged("IsVisibleServerlist");
            }
        }

        private bool _IsOpenServerList = false;
        public bool IsOpenServerList
        {
            get { return _IsOpenServerList; }
            set
            {
                _IsOpenServerList = value;
                OnPropertyChanged("IsOpenServerList");
            }
        }

        public void DisPose()
        {
            IsVisibleServerlist = false;
            IsOpenServerList = false;
        }
    }
}
