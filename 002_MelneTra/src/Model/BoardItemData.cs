/*
 * Holds one board post for data binding: an id, a title and contents in several language variants,
 * the author, counts, dates, a category, an attached file and a selection flag. Most setters store
 * the value and then raise a change notification through ObservableObject's OnPropertyChanged.
 * Setting b_title or b_title_cn also copies that value into DisPlayName. GotoLinkCommand is
 * created on first read and runs GotoLink. GotoLink builds a page address from APIHelper's Method
 * and Host plus pagelink, b_idx and BCODE, and starts it as a process.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Input;

namespace MelneTra.Model
{
    public class BoardItemData : ObservableObject
    {
        /// <summary>
        /// Backing fields for the notifying properties below. The string fields start null, except
        /// _pagelink, which starts empty.
        /// </summary>
        private string _b_idx;
        private string _b_title;
        private string _b_title_en;
        private string _b_title_cn;
        private string _b_title_jp;
        private string _b_contents;
        private string _b_contents_en;
        private string _b_contents_cn;
        private string _b_contents_jp;
        private string _b_user_idx;
        private string _m_name;
        private string _b_regdate;
        private string _b_reply;
        private string _b_hits;
        private string _comment_cnt;
        private string _num;
        private string _file;
        private string _b_cate;
        private string _pagelink = string.Empty;
        private bool _Select = false;
        /// <summary>
        /// type is a plain auto-property and raises no change notification.
        /// </summary>
        public string type { get; set; }
        public string b_idx
        {
            get { return _b_idx; }
            set
            {
                _b_idx = value;
                OnPropertyChanged("b_idx");
            }
        }
        public string b_title
        {
            get { return _b_title; }
            set
            {
                _b_title = value;
                // Whichever of b_title and b_title_cn is set last decides DisPlayName; b_title_en
                // and b_title_jp never touch it.
                DisPlayName = _b_title;
                OnPropertyChanged("b_title");
            }
        }
        public string b_title_en
        {
            get { return _b_title_en; }
            set
            {
                _b_title_en = value;
                OnPropertyChanged("b_title_en");
            }
        }
        public string b_title_cn
        {
            get { return _b_title_cn; }
            set
            {
                _b_title_cn = value;
                DisPlayName = _b_title_cn;
                OnPropertyChanged("b_title_cn");
            }
        }
        public string b_title_jp
        {
            get { return _b_title_jp; }
            set
            {
                _b_title_jp = value;
                OnPropertyChanged("b_title_jp");
            }
        }
        public string b_contents_en
        {
            get { return _b_contents_en; }
            set
            {
                _b_contents_en = value;
                OnPropertyChanged("b_contents_en");
            }
        }
        public string b_contents_jp
        {
            get { return _b_contents_jp; }
            set
            {
                _b_contents_jp = value;
                OnPropertyChanged("b_contents_jp");
            }
        }
        public string b_hits
        {
            get { return _b_hits; }
            set
            {
                _b_hits = value;
                OnPropertyChanged("b_hits");
            }
        }
        public string b_user_idx
        {
            get { return _b_user_idx; }
            set
            {
                _b_user_idx = value;
                OnPropertyChanged("b_user_idx");
            }
        }
        /// <summary>
        /// An empty or null name is replaced by a fixed placeholder. The setter calls itself once
        /// with that placeholder, which is not empty, so the recursion stops after one step.
        /// </summary>
        public string m_name
        {
            get { return _m_name; }
            set
            {
                _m_name = value;
                if (string.IsNullOrEmpty(value)) m_name = "이름없음";
                OnPropertyChanged("m_name");
            }
        }
        public string b_regdate
        {
            get { return _b_regdate; }
            set
            {
                _b_regdate = value;
                OnPropertyChanged("b_regdate");
            }
        }
        public string b_reply
        {
            get { return _b_reply; }
            set
            {
                _b_reply = value;
                OnPropertyChanged("b_reply");
            }
        }
        public string comment_cnt
        {
            get { return _comment_cnt; }
            set
            {
                _comment_cnt = value;
                OnPropertyChanged("comment_cnt");
            }
        }
        public string num
        {
            get { return _num; }
            set
            {
                _num = value;
                OnPropertyChanged("num");
            }
        }
        /// <summary>
        /// Select starts false and notifies on every set, even when the value does not change.
        /// </summary>
        public bool Select
        {
            get { return _Select; }
            set
            {
                _Select = value;
                OnPropertyChanged("Select");
            }
        }
        public string b_cate
        {
            get { return _b_cate; }
            set
            {
                _b_cate = value;
                OnPropertyChanged("b_cate");
            }
        }
        public string file
        {
            get { return _file; }
            set
            {
                _file = value;
                OnPropertyChanged("file");
            }
        }
        private string _Contentstring;
        public string Contentstring
        {
            get { return _Contentstring; }
            set
            {
                _Contentstring = value;
                OnPropertyChanged("Contentstring");
            }
        }

        /// <summary>
        /// DisPlayName, Link, BCODE and DisPlayContentString are plain auto-properties that raise
        /// no notification, so a bound view only sees the value present when it reads them.
        /// </summary>
        public string DisPlayName { get; set; } = string.Empty;

        public string Link { get; set; } = string.Empty;
        public string BCODE { get; set; } = string.Empty;
        public string DisPlayContentString { get; set; } = string.Empty;

        /// <summary>
        /// pagelink stores its value without raising a change notification; it supplies the path
        /// segment of the address that GotoLink builds.
        /// </summary>
        public string pagelink
        {
            get { return _pagelink; }
            set
            {
                _pagelink = value;
            }
        }

        private ICommand _GotoLinkCommand;

        public ICommand GotoLinkCommand
        {
            get
            {
                // The command is built once on first access, and the same instance is returned
                // after that; the parameter it receives is ignored.
                if (_GotoLinkCommand == null)
                {
                    _GotoLinkCommand = new RelayCommand(param => GotoLink());
                }

                return _GotoLinkCommand;
            }
        }
        protected void GotoLink()
        {
            try
            {
                // Building the address also stores it in Link. Example: pagelink "notice", b_idx
                // "12" and BCODE "3" give Method + Host + "/notice?CODE=12&BCODE=3". Any exception
                // from Process.Start is discarded, so a failed launch shows nothing to the user.
                System.Diagnostics.Process.Start(this.Link = APIHelper.Method + APIHelper.Host + "/" + this.pagelink + "?CODE=" + this.b_idx + "&BCODE=" + this.BCODE);
            }
            catch { }
        }



        /// <summary>
        /// b_contents and b_contents_cn follow the same store-then-notify pattern as the other
        /// language variants; no contents setter updates DisPlayContentString.
        /// </summary>
        public string b_contents
        {
            get { return _b_contents; }
            set
            {
                _b_contents = value;
                OnPropertyChanged("b_contents");
            }
        }
        public string b_contents_cn
        {
            get { return _b_contents_cn; }
            set
            {
                _b_contents_cn = value;
                OnPropertyChanged("b_contents_cn");
            }
        }
    }
}
