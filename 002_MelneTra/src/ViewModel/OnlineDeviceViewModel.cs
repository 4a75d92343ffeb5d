namespace MelneTra.ViewModel
{
    public class OnlineDeviceViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "OnlineDeviceViewModel"; }
        }

        public OnlineDeviceViewModel(MainWindowModel mainWindowModel)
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
