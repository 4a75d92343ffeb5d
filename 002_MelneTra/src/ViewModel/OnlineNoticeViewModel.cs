namespace MelneTra.ViewModel
{
    public class OnlineNoticeViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "OnlineNoticeViewModel"; }
        }

        public OnlineNoticeViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        public void Initialize()
        {
        }

        public void DisPose()
        {
        }
    }
}
