/*
 * Row model for a tunnel URL list: a checked flag and a link string, each raising a change
 * notification when set.
 */
namespace MelneTra.Model
{
    /// <summary>
    /// 한줄(row) 단위로 보여지는 TunnelUrl 리스트박스에 Bind 되어 쓰임
    /// </summary>
    public class TunnelUrlData : ObservableObject
    {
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

        public string Link
        {
            get { return _Link; }
            set
            {
                _Link = value;
                OnPropertyChanged("Link");
            }
        }

        #endregion

        #region private 필드 변수

        /// <summary>
        /// Both fields start unchecked and empty, so a new row shows a blank, unselected entry.
        /// </summary>
        private bool _IsChecked = false;
        private string _Link = string.Empty;

        #endregion
    }
}
