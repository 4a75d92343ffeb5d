namespace MelneTra.ViewModel
{
    public class OnlineChargeViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "OnlineChargeViewModel"; }
        }

        public OnlineChargeViewModel(MainWindowModel mainWindowModel)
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
