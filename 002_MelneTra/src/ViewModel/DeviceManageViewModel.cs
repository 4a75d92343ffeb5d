/*
 * Lists the account's devices and deletes one or all of them. Loading and each deletion run
 * through RunWorker. A deletion first asks Yes/No, then calls the service, and AfterDelete reloads
 * the list with LoadDevices, so the shown list follows the service. Close disposes the page and
 * sets the main window's VisibleIDX to 0; OnlineDeviceViewModel overrides it to return elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Windows.Input;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Page 3: the account's devices, shown when a login finds them all in use; one or all of them
    /// can be deleted to free a place for this PC.
    /// </summary>
    public class DeviceManageViewModel : WorkerViewModel, IPageViewModel
    {
        public virtual string Name
        {
            get { return "DeviceManageViewModel"; }
        }

        public DeviceManageViewModel(MainWindowModel mainWindowModel) : base(mainWindowModel)
        {
        }

        ObservableCollection<DeviceData> _DeviceDatas = new ObservableCollection<DeviceData>();
        public ObservableCollection<DeviceData> DeviceDatas { get { return _DeviceDatas; } set { _DeviceDatas = value; OnPropertyChanged("DeviceDatas"); } }

        ICommand _DeleteDeviceCommand, _DeleteAllDeviceCommand, _BackViewCommand;
        /// <summary>
        /// A parameter that isn't a DeviceData arrives as null, and DeleteDevice then does nothing.
        /// </summary>
        public ICommand DeleteDeviceCommand { get { return _DeleteDeviceCommand ?? (_DeleteDeviceCommand = new RelayCommand(p => DeleteDevice(p as DeviceData))); } }
        public ICommand DeleteAllDeviceCommand { get { return _DeleteAllDeviceCommand ?? (_DeleteAllDeviceCommand = new RelayCommand(p => DeleteAllDevice())); } }
        public ICommand BackViewCommand { get { return _BackViewCommand ?? (_BackViewCommand = new RelayCommand(p => Close())); } }

        public void Initialize()
        {
            RunWorker(LoadDevices);
        }

        public virtual void Close()
        {
            // The page is disposed before the index moves, so its list is emptied before panel 0
            // is shown.
            DisPose();
            _mainWindowModel.VisibleIDX = 0;
        }

        public void DisPose()
        {
            DisPoseWorker();
            OnUIThread(() => DeviceDatas.Clear());
        }

        public void DeleteDevice(DeviceData deviceData)
        {
            // A null device or a No answer stops before any service call.
            if (deviceData == null || !AskDelete()) return;
            RunWorker(() => AfterDelete(APIHelper.SetMobileDeviceDel(deviceData)));
        }

        public void DeleteAllDevice()
        {
            // An empty list returns before asking, since there is nothing to delete.
            if (DeviceDatas.Count == 0 || !AskDelete()) return;
            RunWorker(() => AfterDelete(APIHelper.SetMobileAllDeviceDel()));
        }

        private static bool AskDelete()
        {
            return System.Windows.Forms.MessageBox.Show(Module_Main.resourceManager.GetString("AYSUWTDI", Module_Main.cultureInfo), "",
                MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        /// <summary>
        /// A deletion the service refused shows its message; the list is reloaded either way.
        /// </summary>
        private void AfterDelete(RepData rd)
        {
            // A logged-out reply stops here, without a message or a reload.
            if (IsLoggedOut(rd)) return;
            if (rd.Data.ToString() != "Y")
                ShowReply(rd);
            LoadDevices();
        }

        /// <summary>
        /// Runs on the worker; marks this PC among the account's devices.
        /// </summary>
        private void LoadDevices()
        {
            RepData rd = APIHelper.GetMobileDevice();
            if (IsLoggedOut(rd)) return;
            if (rd.IsExcept)
                ShowReply(rd);
            List<DeviceData> deviceDatas = rd.Data as List<DeviceData>;
            // Each device marks itself as this PC or not before the list is handed to ShowAll.
            foreach (DeviceData deviceData in deviceDatas)
                deviceData.SetIsMine();
            ShowAll(DeviceDatas, deviceDatas);
        }
    }
}
