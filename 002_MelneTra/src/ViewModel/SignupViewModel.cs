namespace MelneTra.ViewModel
{
    public class SignupViewModel : ObservableObject, IPageViewModel
    {
        MainWindowModel _mainWindowModel;

        public string Name
        {
            get { return "SignupViewModel"; }
        }

        public SignupViewModel(MainWindowModel mainWindowModel)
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
