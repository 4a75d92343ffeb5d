namespace MelneTra.ViewModel
{
    public class OnlineConsultViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "OnlineConsultViewModel"; }
        }

        public OnlineConsultViewModel(MainWindowModel mainWindowModel)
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
