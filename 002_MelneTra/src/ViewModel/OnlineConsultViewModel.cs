/*
 * Lists the questions sent to support with their replies, and sends a new one. Loading runs on the
 * worker. Send checks the title, then the content, and sends on the worker. It shows the reply
 * and, on "Y", clears the fields and reloads the list in the same run.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Questions to support: the questions asked with their replies, and a new one.
    /// </summary>
    public class OnlineConsultViewModel : WorkerViewModel, IPageViewModel
    {
        public string Name
        {
            get { return "OnlineConsultViewModel"; }
        }

        public OnlineConsultViewModel(MainWindowModel mainWindowModel) : base(mainWindowModel)
        {
        }

        ObservableCollection<QnaData> _QnaDatas = new ObservableCollection<QnaData>();
        /// <summary>
        /// The category fields start set, so a question can be sent without choosing; title and
        /// content start empty, not null, which the Trim calls in Send rely on.
        /// </summary>
        string _SelectedCate = "1", _SelectedCate2 = "기본", _Title = "", _Content = "";
        public ObservableCollection<QnaData> QnaDatas { get { return _QnaDatas; } set { _QnaDatas = value; OnPropertyChanged("QnaDatas"); } }
        // The category codes that QnaData lists, and its second category.
        public string SelectedCate { get { return _SelectedCate; } set { _SelectedCate = value; OnPropertyChanged("SelectedCate"); } }
        public string SelectedCate2 { get { return _SelectedCate2; } set { _SelectedCate2 = value; OnPropertyChanged("SelectedCate2"); } }
        public string Title { get { return _Title; } set { _Title = value; OnPropertyChanged("Title"); } }
        public string Content { get { return _Content; } set { _Content = value; OnPropertyChanged("Content"); } }

        ICommand _SendCommand;
        public ICommand SendCommand { get { return _SendCommand ?? (_SendCommand = new RelayCommand(p => Send())); } }

        public void Initialize()
        {
            RunWorker(LoadQnaDatas);
        }

        public void DisPose()
        {
            DisPoseWorker();
            // Only title and content are cleared; the chosen categories stay.
            Title = Content = "";
            OnUIThread(() => QnaDatas.Clear());
        }

        public void Send()
        {
            // Space-only text counts as empty; the title is checked first, so both empty gives
            // "PEAT".
            if (Refuse(string.IsNullOrEmpty(Title.Trim()) ? "PEAT" : string.IsNullOrEmpty(Content.Trim()) ? "PETC" : null)) return;
            RunWorker(() =>
            {
                // The second category goes first, and Title and Content are sent untrimmed.
                RepData rd = APIHelper.SetMobileQNASend(SelectedCate2, SelectedCate, Title, Content);
                if (IsLoggedOut(rd)) return;
                // The reply is shown whatever it holds, before the "Y" test.
                ShowReply(rd);
                if (rd.Data.ToString() == "Y")
                {
                    Title = Content = "";
                    LoadQnaDatas();
                }
            });
        }

        private void LoadQnaDatas()
        {
            RepData rd = APIHelper.GetMobileQNAList();
            // A logged-out reply leaves the shown list as it was.
            if (IsLoggedOut(rd)) return;
            List<QnaData> qnaDatas = rd.Data as List<QnaData>;
            foreach (QnaData qnaData in qnaDatas)
                qnaData.Initialize();
            ShowAll(QnaDatas, qnaDatas);
        }
    }
}
