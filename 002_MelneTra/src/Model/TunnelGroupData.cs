/*
 * Row model for a tunnel group list. IsChecked, Name and IPCount raise change notifications for
 * binding, while the group's addresses are kept in a plain string list. The nested TunnelIPData
 * class wraps a single IP string that raises a notification when set.
 */
using System.Collections.Generic;

namespace MelneTra.Model
{
    /// <summary>
    /// 한줄(row) 단위로 보여지는 TunnelGroup 리스트박스에 Bind 되어 쓰임
    /// </summary>
    public class TunnelGroupData : ObservableObject
    {
        public class TunnelIPData : ObservableObject
        {
            public string IP
            {
                get { return _IP; }
                set
                {
                    _IP = value;
                    OnPropertyChanged("IP");
                }
            }
            private string _IP = string.Empty;
        }

        #region public 멤버변수

        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public int IPCount
        {
            // IPCount is set on its own and is not derived from TunnelingIPDatas, so adding or
            // removing addresses does not change it.
            get { return _IPCount; }
            set
            {
                _IPCount = value;
                OnPropertyChanged("IPCount");
            }
        }

        /// <summary>
        /// A plain List raises no collection notifications, so bound views do not see items added
        /// after binding. The list starts empty rather than null.
        /// </summary>
        public List<string> TunnelingIPDatas { get; set; } = new List<string>();
        #endregion

        #region private 필드 변수

        private bool _IsChecked = false;
        private string _Name = string.Empty;
        private int _IPCount = 0;

        #endregion
    }
}
