namespace MelneTra.ViewModel
{
    public class DeviceManageViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "DeviceManageViewModel"; }
        }

        public DeviceManageViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        public void Initialize()
        {
        }

        public void Close()
        {
            DisPose();
            _mainWindowModel.VisibleIDX = 0;
        }

        public void DisPose()
        {
        }
    }
}
