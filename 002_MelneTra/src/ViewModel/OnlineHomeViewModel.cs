using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MelneTra.Model;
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

    /// <summary>
    /// Home: the server list panel of the countries that have servers.
    /// </summary>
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

        private List<CountryData> _CountryDatas = new List<CountryData>();
        public List<CountryData> CountryDatas
        {
            get { return _CountryDatas; }
            set
            {
                _CountryDatas = value;
                OnPropertyChanged("CountryDatas");
            }
        }

        private ICommand _OpenServerListCommand;
        public ICommand OpenServerListCommand { get { return _OpenServerListCommand ?? (_OpenServerListCommand = new RelayCommand(p => OpenServerList())); } }

        /// <summary>
        /// Lists the countries that the login filled with servers, in a panel beside the page.
        /// </summary>
        public void OpenServerList()
        {
            CountryDatas = _mainWindowModel.countryDatas.Where(x => x.serverDatas.Count > 0).ToList();
            foreach (CountryData countryData in CountryDatas)
                countryData.ServerDataCnt = countryData.serverDatas.Count;
            IsVisibleServerlist = true;
            IsOpenServerList = true;
            Module_Main._MainWindow.Width = 1080;
        }

        public void DisPose()
        {
            IsVisibleServerlist = false;
            IsOpenServerList = false;
            // The login appends the servers, so they are emptied for the next login; a logout that
            // the service forces comes on a worker thread.
            Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
            {
                foreach (CountryData countryData in _mainWindowModel.countryDatas)
                    countryData.serverDatas.Clear();
            }));
            CountryDatas = new List<CountryData>();
        }
    }
}
