namespace MelneTra.ViewModel
{
    public class FindAccountViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "FindAccountViewModel"; }
        }

        public FindAccountViewModel(MainWindowModel mainWindowModel)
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
