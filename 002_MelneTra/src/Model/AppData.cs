/*
 * Describes one running process for the view: a check state, its path, name and id, an icon image
 * and a list of TcpRow entries. Setting any of these raises a change notification. When serialized
 * with Newtonsoft.Json, the image and the row list are marked to be left out, so only the check
 * state and the process identity are written.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using MelneTra.Helper;

namespace MelneTra.Model
{
    public class AppData : ObservableObject
    {
        #region field
        private bool _IsChecked = false;
        [JsonIgnore]
        private BitmapImage _bitmapImage = null;
        private string _processPath = string.Empty;
        private string _processName = string.Empty;
        private int _processId = 0;
        [JsonIgnore]
        private List<TcpRow> _tcpRows = new List<TcpRow>();
        #endregion field
        #region property
        public bool IsChecked { get { return _IsChecked; } set { _IsChecked = value; OnPropertyChanged("IsChecked"); } }
        [JsonIgnore]
        public BitmapImage bitmapImage { get { return _bitmapImage; } set { _bitmapImage = value; OnPropertyChanged("bitmapImage"); } }
        public string processPath { get { return _processPath; } set { _processPath = value; OnPropertyChanged("processPath"); } }
        public string processName { get { return _processName; } set { _processName = value; OnPropertyChanged("processName"); } }
        public int processId { get { return _processId; } set { _processId = value; OnPropertyChanged("processId"); } }
        [JsonIgnore]
        public List<TcpRow> tcpRows { get { return _tcpRows; } set { _tcpRows = value; OnPropertyChanged("tcpRows"); } }

        #endregion property
    }
}
