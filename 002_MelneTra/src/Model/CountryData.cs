/*
 * Represents one country entry with a name, a code, an image path and an X/Y position. It also
 * carries the list of ServerData items that belong to the country, along with visibility flags for
 * the entry and for its server list.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace MelneTra.Model
{
    public class CountryData : ObservableObject
    {
        public string Name { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string ImagePath { get; set; } = string.Empty;
        public double LocationX { get; set; } = 0;
        public double LocationY { get; set; } = 0;
        /// <summary>
        /// _ServerDataCnt is a private auto-property that serves as the backing store for
        /// ServerDataCnt.
        /// </summary>
        private int _ServerDataCnt { get; set; } = 0;
        private bool _IsVisible = false;
        private bool _IsVisibleServerDatas = false;
        private ObservableCollection<ServerData> _serverDatas = new ObservableCollection<ServerData>();
        public int ServerDataCnt
        {
            get { return _ServerDataCnt; }
            set
            {
                _ServerDataCnt = value;
                OnPropertyChanged("ServerDataCnt");
            }
        }
        public bool IsVisibleServerDatas
        {
            get { return _IsVisibleServerDatas; }
            set
            {
                _IsVisibleServerDatas = value;
                if (_IsVisibleServerDatas)
                {
                    // The count is refreshed only when the list is shown. Adding or removing
                    // servers later, or replacing serverDatas, leaves ServerDataCnt at the old
                    // value until IsVisibleServerDatas is set to true again.
                    ServerDataCnt = serverDatas.Count;
                }
                OnPropertyChanged("IsVisibleServerDatas");
            }
        }
        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                _IsVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
        public ObservableCollection<ServerData> serverDatas
        {
            get { return _serverDatas; }
            set
            {
                _serverDatas = value;
                OnPropertyChanged("serverDatas");
            }
        }
    }
}
