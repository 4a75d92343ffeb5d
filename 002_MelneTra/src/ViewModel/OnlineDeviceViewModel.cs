namespace MelneTra.ViewModel
{
    /// <summary>
    /// Devices, reached from the menu: the device clean-up page, whose back button returns home.
    /// </summary>
    public class OnlineDeviceViewModel : DeviceManageViewModel
    {
        public override string Name
        {
            get { return "OnlineDeviceViewModel"; }
        }

        public OnlineDeviceViewModel(MainWindowModel mainWindowModel) : base(mainWindowModel)
        {
        }

        public override void Close()
        {
            DisPose();
            _mainWindowModel.onlineMainViewModel.VisibleIDX = 0;
        }
    }
}
