namespace MelneTra.ViewModel
{
    public class OnlineMyinfoViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "OnlineMyinfoViewModel"; }
        }

        public OnlineMyinfoViewModel(MainWindowModel mainWindowModel)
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
