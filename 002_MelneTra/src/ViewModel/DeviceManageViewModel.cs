using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using MelneTra.Model;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Page 3: the account's devices, shown when a login finds them all in use; one or all of them
    /// can be deleted to free a place for this PC.
    /// </summary>
    public class DeviceManageViewModel : ObservableObject, IPageViewModel
    {
        protected MainWindowModel _mainWindowModel;

        public virtual string Name
        {
            get { return "DeviceManageViewModel"; }
        }

        public DeviceManageViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        public Thread LoadWorker;

        bool _IsLoadVisible = false;
        ObservableCollection<DeviceData> _DeviceDatas = new ObservableCollection<DeviceData>();
        public bool IsLoadVisible { get { return _IsLoadVisible; } set { _IsLoadVisible = value; OnPropertyChanged("IsLoadVisible"); } }
        public ObservableCollection<DeviceData> DeviceDatas { get { return _DeviceDatas; } set { _DeviceDatas = value; OnPropertyChanged("DeviceDatas"); } }

        ICommand _DeleteDeviceCommand, _DeleteAllDeviceCommand, _BackViewCommand;
        public ICommand DeleteDeviceCommand { get { return _DeleteDeviceCommand ?? (_DeleteDeviceCommand = new RelayCommand(p => DeleteDevice(p as DeviceData))); } }
        public ICommand DeleteAllDeviceCommand { get { return _DeleteAllDeviceCommand ?? (_DeleteAllDeviceCommand = new RelayCommand(p => DeleteAllDevice())); } }
        public ICommand BackViewCommand { get { return _BackViewCommand ?? (_BackViewCommand = new RelayCommand(p => Close())); } }

        public void Initialize()
        {
            RunWorker(() => true);
        }

        public virtual void Close()
        {
            DisPose();
            _mainWindowModel.VisibleIDX = 0;
        }

        public void DisPose()
        {
            // A logout that the worker itself starts runs this on the worker: it is not stopped.
            if (LoadWorker != null && LoadWorker.IsAlive && LoadWorker != Thread.CurrentThread)
                LoadWorker.Abort();
            IsLoadVisible = false;
            Module_Main._MainWindow.Dispatcher.Invoke(new Action(() => DeviceDatas.Clear()));
        }

        public void DeleteDevice(DeviceData deviceData)
        {
            if (deviceData == null || !AskDelete()) return;
            RunWorker(() => CheckReply(APIHelper.SetMobileDeviceDel(deviceData)));
        }

        public void DeleteAllDevice()
        {
            if (DeviceDatas.Count == 0 || !AskDelete()) return;
            RunWorker(() => CheckReply(APIHelper.SetMobileAllDeviceDel()));
        }

        private static bool AskDelete()
        {
            return System.Windows.Forms.MessageBox.Show(Module_Main.resourceManager.GetString("AYSUWTDI", Module_Main.cultureInfo), "",
                MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        /// <summary>
        /// A deletion the service refused shows its message; the list is reloaded either way.
        /// </summary>
        private static bool CheckReply(RepData rd)
        {
            if (!rd.IsLogout && rd.Data.ToString() != "Y")
                SignupViewModel.ShowReply(rd);
            return !rd.IsLogout;
        }

        /// <summary>
        /// Runs the work, then reloads the devices, on the page's worker; a reply that says the
        /// session is over logs out instead.
        /// </summary>
        private void RunWorker(Func<bool> work)
        {
            if (LoadWorker != null && LoadWorker.IsAlive)
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PYAIAM", Module_Main.cultureInfo));
                return;
            }
            LoadWorker = new Thread(() =>
            {
                IsLoadVisible = true;
                try
                {
                    RepData rd = work() ? APIHelper.GetMobileDevice() : new RepData() { IsLogout = true };
                    if (rd.IsLogout)
                    {
                        IsLoadVisible = false;
                        _mainWindowModel.LogoutProgress(false);
                        return;
                    }
                    if (rd.IsExcept)
                        SignupViewModel.ShowReply(rd);
                    List<DeviceData> deviceDatas = rd.Data as List<DeviceData>;
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        DeviceDatas.Clear();
                        foreach (DeviceData deviceData in deviceDatas)
                        {
                            deviceData.SetIsMine();
                            DeviceDatas.Add(deviceData);
                        }
                    }));
                }
                catch (ThreadAbortException) { }
                catch (Exception e)
                {
                    Module_Main.SaveExceptionMessage(e.ToString());
                }
                IsLoadVisible = false;
            })
            { IsBackground = true };
            LoadWorker.Start();
        }
    }
}
