/*
 * Holds one board post as bindable string properties, and setting any of them raises a change
 * notification. A few setters also update other state. Setting the title or the Chinese title
 * overwrites DisPlayName, so whichever was set last wins. Setting the file directory or the file
 * name rebuilds ImagePath from the API helper's method and host. GotoLinkCommand lets a view open
 * Link by handing it to the operating system.
 */
using System.Windows.Input;

namespace MelneTra.Model
{
    public class AlarmData : ObservableObject
    {
        public string b_type { get { return _b_type; } set { _b_type = value; OnPropertyChanged("b_type"); } }
        public string b_cate { get { return _b_cate; } set { _b_cate = value; OnPropertyChanged("b_cate"); } }
        public string b_idx { get { return _b_idx; } set { _b_idx = value; OnPropertyChanged("b_idx"); } }
        /// <summary>
        /// DisPlayName is copied from the title here and from b_title_cn below. DisPlayName raises
        /// no notification of its own, so a bound view sees the new name only when it reads it
        /// again.
        /// </summary>
        public string b_title { get { return _b_title; } set { _b_title = value; DisPlayName = _b_title; OnPropertyChanged("b_title"); } }
        public string b_title_en { get { return _b_title_en; } set { _b_title_en = value; OnPropertyChanged("b_title_en"); } }
        public string b_title_cn { get { return _b_title_cn; } set { _b_title_cn = value; DisPlayName = _b_title_cn; OnPropertyChanged("b_title_cn"); } }
        public string b_title_jp { get { return _b_title_jp; } set { _b_title_jp = value; OnPropertyChanged("b_title_jp"); } }
        public string b_contents_en { get { return _b_contents_en; } set { _b_contents_en = value; OnPropertyChanged("b_contents_en"); } }
        public string b_contents_cn { get { return _b_contents_cn; } set { _b_contents_cn = value; OnPropertyChanged("b_contents_cn"); } }
        public string b_contents_jp { get { return _b_contents_jp; } set { _b_contents_jp = value; OnPropertyChanged("b_contents_jp"); } }
        public string b_hits { get { return _b_hits; } set { _b_hits = value; OnPropertyChanged("b_hits"); } }
        public string b_comment_cnt { get { return _b_comment_cnt; } set { _b_comment_cnt = value; OnPropertyChanged("b_comment_cnt"); } }
        public string b_user_idx { get { return _b_user_idx; } set { _b_user_idx = value; OnPropertyChanged("b_user_idx"); } }
        public string b_name { get { return _b_name; } set { _b_name = value; OnPropertyChanged("b_name"); } }
        public string b_regdate { get { return _b_regdate; } set { _b_regdate = value; OnPropertyChanged("b_regdate"); } }
        public string b_reply_is { get { return _b_reply_is; } set { _b_reply_is = value; OnPropertyChanged("b_reply_is"); } }
        public string b_reply { get { return _b_reply; } set { _b_reply = value; OnPropertyChanged("b_reply"); } }
        public string bf_file_org { get { return _bf_file_org; } set { _bf_file_org = value; OnPropertyChanged("bf_file_org"); } }
        public string comment_cnt { get { return _comment_cnt; } set { _comment_cnt = value; OnPropertyChanged("comment_cnt"); } }
        public string ImagePath { get { return _ImagePath; } set { _ImagePath = value; OnPropertyChanged("ImagePath"); } }
        public string Contentstring { get { return _Contentstring; } set { _Contentstring = value; OnPropertyChanged("Contentstring"); } }
        public string b_contents { get { return _b_contents; } set { _b_contents = value; OnPropertyChanged("b_contents"); } }
        /// <summary>
        /// ImagePath is rebuilt by both bf_dir and bf_file, so the final value is right in either
        /// set order. With bf_dir "/up/" and bf_file "a.png", it becomes Method + Host +
        /// "/up/a.png". An empty or null bf_file gives an empty ImagePath whatever bf_dir holds.
        /// </summary>
        public string bf_dir { get { return _bf_dir; } set { _bf_dir = value; if (!string.IsNullOrEmpty(bf_file)) ImagePath = APIHelper.Method + APIHelper.Host + bf_dir + bf_file; else ImagePath = ""; OnPropertyChanged("bf_dir"); } }
        public string bf_file { get { return _bf_file; } set { _bf_file = value; if (!string.IsNullOrEmpty(bf_file)) ImagePath = APIHelper.Method + APIHelper.Host + bf_dir + bf_file; else ImagePath = ""; OnPropertyChanged("bf_file"); } }

        private string _b_type, _b_cate, _b_idx, _b_title, _b_title_en, _b_title_cn, _b_title_jp, _b_contents, _b_contents_en, _b_contents_cn, _b_contents_jp, _b_hits, _b_comment_cnt, _b_user_idx, _b_name, _b_regdate, _b_reply_is, _b_reply, _bf_dir, _bf_file, _bf_file_org, _comment_cnt, _ImagePath, _Contentstring;

        public string DisPlayName { get; set; } = string.Empty;
        public string Link { get; set; } = string.Empty;

        #region GotoLinkCommand
        private ICommand _GotoLinkCommand;
        public ICommand GotoLinkCommand
        {
            get
            {
                // Creates the command on first read and returns the same instance afterwards. The
                // command parameter is ignored.
                if (_GotoLinkCommand == null)
                {
                    _GotoLinkCommand = new RelayCommand((param) => GotoLink());
                }
                return _GotoLinkCommand;
            }
        }
        protected void GotoLink()
        {
            try
            {
                // Link defaults to an empty string. A failed start, including one with an empty
                // Link, is caught below and dropped, so nothing reaches the caller.
                System.Diagnostics.Process.Start(Link);
            }
            catch
            {
            }
        }
        #endregion GotoLinkCommand
    }
}
