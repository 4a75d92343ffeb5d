/*
 * Loads the notice list on the page's worker, prepares each entry with its Initialize, and shows
 * the entries on the UI thread through ShowAll. A logged-out reply stops the load before the list
 * is touched. The view sets SelectedNoticeData, and DisPose clears it along with the list after
 * stopping the worker.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Notices: the list, and the one chosen in full with its image.
    /// </summary>
    public class OnlineNoticeViewModel : WorkerViewModel, IPageViewModel
    {
        public string Name
        {
            get { return "OnlineNoticeViewModel"; }
        }

        public OnlineNoticeViewModel(MainWindowModel mainWindowModel) : base(mainWindowModel)
        {
        }

        ObservableCollection<NoticeData> _NoticeDatas = new ObservableCollection<NoticeData>();
        NoticeData _SelectedNoticeData = null;
        public ObservableCollection<NoticeData> NoticeDatas { get { return _NoticeDatas; } set { _NoticeDatas = value; OnPropertyChanged("NoticeDatas"); } }
        public NoticeData SelectedNoticeData { get { return _SelectedNoticeData; } set { _SelectedNoticeData = value; OnPropertyChanged("SelectedNoticeData"); } }

        public void Initialize()
        {
            RunWorker(() =>
            {
                RepData rd = APIHelper.GetMobileNoticList();
                if (IsLoggedOut(rd)) return;
                List<NoticeData> noticeDatas = rd.Data as List<NoticeData>;
                foreach (NoticeData noticeData in noticeDatas)
                    noticeData.Initialize();
                // ShowAll replaces the whole list, so reopening the page does not duplicate
                // entries.
                ShowAll(NoticeDatas, noticeDatas);
            });
        }

        public void DisPose()
        {
            DisPoseWorker();
            SelectedNoticeData = null;
            OnUIThread(() => NoticeDatas.Clear());
        }
    }
}
