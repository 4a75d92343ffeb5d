/*
 * Backs a page that edits tunnel exceptions for applications and for addresses, selectable tunnel
 * groups and the DNS server used while online. Initialize starts a background loader that fills
 * the three bound collections from stored settings and a server request, passing each insertion to
 * the main window's dispatcher, then reads the stored app mode and DNS address. Each add and
 * remove action saves its own list at once through Module_Main, while ApplyAppPass saves every
 * list together, and ChangeDns rewrites the DNS of each active network interface. Close saves the
 * app list, stops the loader, clears the app list and resets the parent online view's index.
 */
using DotRas;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using MelneTra.Helper;
using MelneTra.Model;
using MelneTra.Views;

namespace MelneTra.ViewModel
{
    /// <summary>
    /// Naviation은 Tunneling,Action과 같이 Online 상태에서도 사용하지만
    /// NavigateHome으로 돌아가지 않고 DisPose()만 실행(원래 뷰로 돌아감)
    /// </summary>
    public class OnlineApppassViewModel : ObservableObject, IPageViewModel
    {
        /// <summary>
        /// Used on close to reach the parent online view model, and to start a logout when the
        /// server reports that the session has ended.
        /// </summary>
        MainWindowModel _mainWindowModel;
        public string Name
        {
            get
            {
                return "OnlineApppassViewModel";
            }
        }
        public OnlineApppassViewModel(MainWindowModel mainWindowModel)
        {
            _mainWindowModel = mainWindowModel;
        }

        /// <summary>
        /// Set by Initialize; while it is alive a second Initialize is refused, and DisPoseWorker
        /// aborts it.
        /// </summary>
        public Thread LoadWorker;
        public Thread CurrentWorker;

        /// <summary>
        /// Drives the loading indicator: true from the start of a load until the DNS fields are
        /// filled at its end.
        /// </summary>
        bool _IsLoadVisible = false;
        /// <summary>
        /// Selects the shown panel: the split tunneling command sets 0, the DNS command sets 1, and
        /// DisPose resets it to 0.
        /// </summary>
        int _VisibleIDX = 0;
        /// <summary>
        /// Starts true while _IsNotUseSelectApp starts false, so exactly one of the two mode flags
        /// is on from the start.
        /// </summary>
        bool _IsUseAllApp = true;
        bool _IsNotUseSelectApp = false;
        string _TunnelUrl = "";
        string _DnsField1 = "";
        string _DnsField2 = "";
        string _DnsField3 = "";
        string _DnsField4 = "";

        ObservableCollection<AppData> _AppDatas = new ObservableCollection<AppData>();
        ObservableCollection<TunnelUrlData> _TunnelUrlDatas = new ObservableCollection<TunnelUrlData>();
        ObservableCollection<TunnelGroupData> _TunnelGroupDatas = new ObservableCollection<TunnelGroupData>();


        /// <summary>
        /// 창을 열면서 초기화시 리스트를 초기화
        /// </summary>
        public void Initialize()
        {
            // Only one loader may run at a time, since two would clear and refill the same
            // collections together; a second request shows a message and returns.
            if (IsAliveLoadWorker())
            {
                Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("PYAIAM", Module_Main.cultureInfo));
                return;
            }
            LoadWorker = new Thread(new ThreadStart(delegate ()
            {
                IsLoadVisible = true;
                // ObservableCollections bound to WPF controls must be changed on the dispatcher
                // thread, so every clear and add goes through Invoke, which also holds the loader
                // until the UI has applied the change.
                Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate ()
                {
                    AppDatas.Clear();
                    TunnelUrlDatas.Clear();
                    TunnelGroupDatas.Clear();
                }));


                // Items are added one dispatcher call at a time, so the list fills gradually while
                // the loading indicator is shown.
                foreach (AppData item in InitializeAppDatas())
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate ()
                    {
                        // Building the icon inside the dispatcher call creates the image on the UI
                        // thread that renders it.
                        item.bitmapImage = ManagedIpHelper.GetFilenameIconBitmapImage(item.processPath);
                        AppDatas.Add(item);
                    }));
                }

                foreach (TunnelUrlData item in InitializeTunnelUrlDatas())
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate ()
                    {
                        TunnelUrlDatas.Add(item);
                    }));
                }

                // Groups load last because this step makes a server request and may start a
                // logout.
                foreach (TunnelGroupData item in InitializeTunnelGroupDatas())
                {
                    Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate ()
                    {
                        TunnelGroupDatas.Add(item);
                    }));
                }

                // Goes through the setter, so restoring true also clears IsUseAllApp, and
                // restoring false forces IsUseAllApp back to true.
                IsNotUseSelectApp = Module_Main.EnvironmentInfo.IsNotUseSelectApp;
                InitializeDNS();
                IsLoadVisible = false;
            }))
            { IsBackground = true }; LoadWorker.Start();
        }
        /// <summary>
        /// Only AppDatas is cleared here; the URL and group lists stay filled until the next
        /// Initialize clears them.
        /// </summary>
        public void DisPose()
        {
            DisPoseWorker();
            Module_Main._MainWindow.Dispatcher.Invoke(new Action(delegate ()
            {
                AppDatas.Clear();
            }));
            VisibleIDX = 0;
        }

        #region Stop Worker
        public void DisPoseWorker()
        {
            // Abort raises ThreadAbortException inside the loader, and the Initialize helpers
            // catch it so it is not logged as an error. The runtime raises it again after their
            // catch blocks, so the thread still ends.
            if (IsAliveLoadWorker())
                LoadWorker.Abort();
        }
        /// <summary>
        /// Returns false before the first Initialize, when LoadWorker is still null.
        /// </summary>
        public bool IsAliveLoadWorker()
        {
            if (LoadWorker != null && LoadWorker.IsAlive) return true;
            else return false;
        }
        #endregion

        #region Binding
        public bool IsLoadVisible
        {
            get { return _IsLoadVisible; }
            set
            {
                _IsLoadVisible = value;
                OnPropertyChanged("IsLoadVisible");
            }
        }
        public int VisibleIDX
        {
            get { return _VisibleIDX; }
            set
            {
                _VisibleIDX = value;
                OnPropertyChanged("VisibleIDX");
            }
        }
        /// <summary>
        /// The two mode setters act as a radio pair: turning one on turns the other off, and
        /// turning one off while the other is already off is undone. Example: setting IsUseAllApp
        /// to false while IsNotUseSelectApp is false puts _IsUseAllApp back to true before the
        /// change is announced, so the bound control snaps back.
        /// </summary>
        public bool IsUseAllApp
        {
            get { return _IsUseAllApp; }
            set
            {
                _IsUseAllApp = value;
                // The field is already true when the other setter runs, so that setter's own undo
                // check leaves this flag alone.
                if (_IsUseAllApp)
                    IsNotUseSelectApp = false;
                if (!_IsUseAllApp && !IsNotUseSelectApp)
                    _IsUseAllApp = true;
                OnPropertyChanged("IsUseAllApp");
            }
        }
        public bool IsNotUseSelectApp
        {
            get { return _IsNotUseSelectApp; }
            set
            {
                _IsNotUseSelectApp = value;
                // Turning IsUseAllApp off here is not undone, because _IsNotUseSelectApp is
                // already true when that setter checks it.
                if (_IsNotUseSelectApp)
                    IsUseAllApp = false;
                if (!_IsNotUseSelectApp && !IsUseAllApp)
                    _IsNotUseSelectApp = true;
                OnPropertyChanged("IsNotUseSelectApp");
            }
        }
        public string TunnelUrl
        {
            get { return _TunnelUrl; }
            set
            {
                _TunnelUrl = value;
                OnPropertyChanged("TunnelUrl");
            }
        }
        public string DnsField1
        {
            get { return _DnsField1; }
            set
            {
                _DnsField1 = value;
                OnPropertyChanged("DnsField1");
            }
        }
        public string DnsField2
        {
            get { return _DnsField2; }
            set
            {
                _DnsField2 = value;
                OnPropertyChanged("DnsField2");
            }
        }
        public string DnsField3
        {
            get { return _DnsField3; }
            set
            {
                _DnsField3 = value;
                OnPropertyChanged("DnsField3");
            }
        }
        public string DnsField4
        {
            get { return _DnsField4; }
            set
            {
                _DnsField4 = value;
                OnPropertyChanged("DnsField4");
            }
        }
        public ObservableCollection<AppData> AppDatas
        {
            get { return _AppDatas; }
            set
            {
                _AppDatas = value;
                OnPropertyChanged("AppDatas");
            }
        }
        public ObservableCollection<TunnelUrlData> TunnelUrlDatas
        {
            get { return _TunnelUrlDatas; }
            set
            {
                _TunnelUrlDatas = value;
                OnPropertyChanged("TunnelUrlDatas");
            }
        }
        public ObservableCollection<TunnelGroupData> TunnelGroupDatas
        {
            get { return _TunnelGroupDatas; }
            set
            {
                _TunnelGroupDatas = value;
                OnPropertyChanged("TunnelGroupDatas");
            }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Each command is created on first access and then cached, so every binding gets the same
        /// instance.
        /// </summary>
        ICommand _BackViewCommand; ICommand _VisibleSplitTunnelingCommand; ICommand _VisibleChangeDNSCommand;
        ICommand _AddAppDataCommand; ICommand _RemoveAppDataCommand; ICommand _ApplyAppPassCommand;
        ICommand _AddTunnelUrlDataCommand; ICommand _RemoveTunnelUrlDataCommand; ICommand _ChangeDnsCommand;

        /// <summary>
        /// 초기화면 돌아가기 Command
        /// </summary>
        public ICommand BackViewCommand
        {
            get
            {
                if (_BackViewCommand == null)
                {
                    _BackViewCommand = new RelayCommand(param => Close());
                }
                return _BackViewCommand;
            }
        }

        public ICommand VisibleSplitTunnelingCommand
        {
            get
            {
                if (_VisibleSplitTunnelingCommand == null)
                {
                    _VisibleSplitTunnelingCommand = new RelayCommand(param => VisibleIDX = 0);
                }
                return _VisibleSplitTunnelingCommand;
            }
        }

        public ICommand VisibleChangeDNSCommand
        {
            get
            {
                if (_VisibleChangeDNSCommand == null)
                {
                    _VisibleChangeDNSCommand = new RelayCommand(param => VisibleIDX = 1);
                }
                return _VisibleChangeDNSCommand;
            }
        }

        public ICommand AddAppDataCommand
        {
            get
            {
                if (_AddAppDataCommand == null)
                {
                    _AddAppDataCommand = new RelayCommand(param => AddAppData());
                }
                return _AddAppDataCommand;
            }
        }

        public ICommand RemoveAppDataCommand
        {
            get
            {
                if (_RemoveAppDataCommand == null)
                {
                    _RemoveAppDataCommand = new RelayCommand(param => RemoveAppData());
                }
                return _RemoveAppDataCommand;
            }
        }

        public ICommand ApplyAppPassCommand
        {
            get
            {
                if (_ApplyAppPassCommand == null)
                {
                    _ApplyAppPassCommand = new RelayCommand(param => ApplyAppPass());
                }
                return _ApplyAppPassCommand;
            }
        }

        public ICommand AddTunnelUrlDataCommand
        {
            get
            {
                if (_AddTunnelUrlDataCommand == null)
                {
                    _AddTunnelUrlDataCommand = new RelayCommand(param => AddTunnelUrlData());
                }
                return _AddTunnelUrlDataCommand;
            }
        }

        public ICommand RemoveTunnelUrlDataCommand
        {
            get
            {
                if (_RemoveTunnelUrlDataCommand == null)
                {
                    _RemoveTunnelUrlDataCommand = new RelayCommand(param => RemoveTunnelUrlData());
                }
                return _RemoveTunnelUrlDataCommand;
            }
        }

        public ICommand ChangeDnsCommand
        {
            get
            {
                if (_ChangeDnsCommand == null)
                {
                    _ChangeDnsCommand = new RelayCommand(param => ChangeDns());
                }
                return _ChangeDnsCommand;
            }
        }
        #endregion


        public void Close()
        {
            // Saving must come before DisPose, because DisPose clears AppDatas and saving
            // afterwards would store an empty list. While the loader still runs the list is only
            // partly loaded, so the stored one is kept.
            if (!IsAliveLoadWorker()) Module_Main.SaveAppDatas(AppDatas.ToList());
            DisPose();
            // Sets the parent view model's index to 0, switching it back to its first panel
            // instead of navigating to the home page.
            _mainWindowModel.onlineMainViewModel.VisibleIDX = 0;
        }

        public void InitializeDNS()
        {
            try
            {
                DnsField1 = Module_Main.EnvironmentInfo.DNS.Split('.')[0].Trim();
                DnsField2 = Module_Main.EnvironmentInfo.DNS.Split('.')[1].Trim();
                DnsField3 = Module_Main.EnvironmentInfo.DNS.Split('.')[2].Trim();
                DnsField4 = Module_Main.EnvironmentInfo.DNS.Split('.')[3].Trim();
            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (Exception ex)
            {
                // Reached when the stored value has fewer than four parts or is missing; fields
                // already set from it are overwritten here, so all four fields come from one
                // source.
                DnsField1 = "168";
                DnsField2 = "126";
                DnsField3 = "63";
                DnsField4 = "1";
                Debug.WriteLine(ex.ToString());
            }
        }

        public void AddAppData()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            Debug.WriteLine("1");
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                Debug.WriteLine("2");
                // Empty names and paths already in the list are ignored without a message, so each
                // path appears at most once.
                if (string.IsNullOrEmpty(ofd.FileName))
                {
                    Debug.WriteLine("if(string.IsNullOrEmpty(ofd.FileName))");
                }
                else if (AppDatas.Any(x => x.processPath == ofd.FileName))
                {
                    Debug.WriteLine("if(this.AppDatas.Any(x=>x.processName == ofd.FileName))");
                }
                else
                {
                    // The name is the text after the last backslash, so a path C:\Tools\run.exe
                    // gives run.exe; a path with no backslash gives an empty name.
                    AppData appData = new AppData
                    {
                        processPath = ofd.FileName,
                        processName = ofd.FileName.Contains("\\")?
                        ofd.FileName.Split('\\')[ofd.FileName.Split('\\').Length-1] :
                        "",
                        bitmapImage = ManagedIpHelper.GetFilenameIconBitmapImage(ofd.FileName)
                    };
                    AppDatas.Add(appData);
                    // Saved at once, so the new app is kept even if the page is left without
                    // applying.
                    Module_Main.SaveAppDatas(AppDatas.ToList());
                }
            }
        }

        public void RemoveAppData()
        {
            // With nothing checked the confirmation is not shown at all.
            if (!AppDatas.Any(x => x.IsChecked))
            {
                return;
            }
            if (System.Windows.Forms.MessageBox.Show(Module_Main.resourceManager.GetString("AYSUWTDI", Module_Main.cultureInfo), "",
                MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            // Walking from the end keeps the indices of unvisited items valid as RemoveAt shifts
            // later items down; a forward loop would skip the item after each one removed.
            for (int i = AppDatas.Count - 1; i >= 0; i--)
            {
                if (AppDatas[i].IsChecked)
                {
                    AppDatas.RemoveAt(i);
                }
            }

            Module_Main.SaveAppDatas(AppDatas.ToList());
        }

        /// <summary>
        /// Copies the stored apps into a fresh list; if loading fails partway, the items copied so
        /// far are still returned.
        /// </summary>
        public List<AppData> InitializeAppDatas()
        {
            List<AppData> appDatas = new List<AppData>();
            try
            {
                foreach (AppData appData in Module_Main.LoadAppDatas())
                {
                    appDatas.Add(appData);
                }
            }
            catch (ThreadAbortException)
            {
                return appDatas;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
            return appDatas;

        }

        /// <summary>
        /// Groups the TCP rows from ManagedIpHelper by process id, one AppData per process holding
        /// all its rows. Example: rows for ids 100, 100 and 200 give two entries, the first holding
        /// two rows.
        /// </summary>
        public List<AppData> GetAppDatas()
        {
            List<AppData> appDatas = new List<AppData>();
            foreach (TcpRow table in ManagedIpHelper.GetExtendedTcpTable(true))
            {
                if (appDatas.Any(x => x.processId == table.ProcessId))
                    appDatas.Where(x => x.processId == table.ProcessId).First().tcpRows.Add(table);
                else
                    appDatas.Add(
                        new AppData()
                        {
                            processName = table.ProcessName,
                            processId = table.ProcessId,
                            tcpRows = new List<TcpRow>() { table }
                        }
                    );
            }
            // The grouping leaves at most one entry with id 0, so removing the first match drops
            // that id entirely.
            if (appDatas.Any(x => x.processId == 0))
                appDatas.Remove(appDatas.Where(x => x.processId == 0).First());
            return appDatas;
        }

        public List<TunnelGroupData> InitializeTunnelGroupDatas()
        {
            List<TunnelGroupData> tunnelGroupDatas = new List<TunnelGroupData>();
            try
            {
                RepData repData = APIHelper.GetTunnelingIPlist();
                List<TunnelGroupData> savedTunnelGroupDatas = Module_Main.LoadTunnelGroupDatas();

                // The logout runs without exiting the application, and the loop below still
                // processes whatever data the response holds.
                if (repData.IsLogout)
                {
                    _mainWindowModel.LogoutProgress(IsExitApplication: false);
                }

                // If Data is not a List<TunnelGroupData>, the cast gives null and the foreach
                // throws; the general handler logs it and the list comes back empty.
                foreach (TunnelGroupData tunnelGroupData in repData.Data as List<TunnelGroupData>)
                {
                    // A group is marked checked when a saved group with the same name was checked;
                    // otherwise IsChecked keeps the value from the server response, and saved
                    // groups absent from the response are dropped.
                    if(savedTunnelGroupDatas.Any(x=>x.Name == tunnelGroupData.Name && x.IsChecked))
                    {
                        tunnelGroupData.IsChecked = true;
                    }
                    tunnelGroupDatas.Add(tunnelGroupData);
                }
            }
            catch (ThreadAbortException)
            {
                return tunnelGroupDatas;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
            return tunnelGroupDatas;

        }

        /// <summary>
        /// Same copying and failure handling as InitializeAppDatas, applied to the stored URL list.
        /// </summary>
        public List<TunnelUrlData> InitializeTunnelUrlDatas()
        {
            List<TunnelUrlData> tunnelUrlDatas = new List<TunnelUrlData>();
            try
            {
                foreach (TunnelUrlData tunnelUrlData in Module_Main.LoadTunnelUrlDatas())
                {
                    tunnelUrlDatas.Add(tunnelUrlData);
                }
            }
            catch (ThreadAbortException)
            {
                return tunnelUrlDatas;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
            return tunnelUrlDatas;

        }

        public void AddTunnelUrlData()
        {
            string TunnelUrl_ = TunnelUrl.Trim();
            TunnelUrl_ = TunnelUrl_.Replace("https://", "").Trim();
            TunnelUrl_ = TunnelUrl_.Replace("http://", "").Trim();
            if (TunnelUrl_.Contains("/"))
                TunnelUrl_ = TunnelUrl_.Split('/')[0].Trim();
            // Input that reduces to nothing, such as a lone scheme, is ignored and the text box
            // keeps its content.
            if (string.IsNullOrEmpty(TunnelUrl_.Trim()))
            {
                return;
            }
            // Unlike AddAppData, no duplicate check is made, so the same host can be listed twice.
            TunnelUrlDatas.Add(new TunnelUrlData() { Link = TunnelUrl_.Trim() });

            Module_Main.SaveTunnelUrlDatas(TunnelUrlDatas.ToList());
            // The bound text is cleared only after a successful add, so rejected input stays for
            // the user to correct.
            TunnelUrl = "";
        }

        public void RemoveTunnelUrlData()
        {
            if (!TunnelUrlDatas.Any(x => x.IsChecked))
            {
                return;
            }
            if (System.Windows.Forms.MessageBox.Show(Module_Main.resourceManager.GetString("AYSUWTDI", Module_Main.cultureInfo), "",
                MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            for (int i = TunnelUrlDatas.Count - 1; i >= 0; i--)
            {
                if (TunnelUrlDatas[i].IsChecked)
                {
                    TunnelUrlDatas.RemoveAt(i);
                }
            }

            Module_Main.SaveTunnelUrlDatas(TunnelUrlDatas.ToList());
        }

        /// <summary>
        /// DNS 변경
        /// </summary>
        public void ChangeDns()
        {
            // Each of the four fields must be non-empty and parse as a byte, which keeps every
            // octet within 0 to 255; a value such as "256" or "a" returns without a message. The
            // parsed number is discarded, and the trimmed text is what gets stored.
            if (string.IsNullOrEmpty(DnsField1.Trim()) || string.IsNullOrEmpty(DnsField2.Trim())
                || string.IsNullOrEmpty(DnsField3.Trim()) || string.IsNullOrEmpty(DnsField4.Trim()))
            {
                return;
            }
            byte dnsPart;
            if (!byte.TryParse(DnsField1.Trim(), out dnsPart) || !byte.TryParse(DnsField2.Trim(), out dnsPart)
                || !byte.TryParse(DnsField3.Trim(), out dnsPart) || !byte.TryParse(DnsField4.Trim(), out dnsPart))
            {
                return;
            }
            // The new address is stored before any interface is changed, so it is kept even if a
            // later step throws.
            Module_Main.EnvironmentInfo.DNS = DnsField1.Trim() + "." + DnsField2.Trim() + "." + DnsField3.Trim() + "." + DnsField4.Trim();

            foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
                Debug.WriteLine(item.Name + " | " + item.OperationalStatus);
                // Every interface reporting Up is updated, whatever its type.
                if (item.OperationalStatus == OperationalStatus.Up)
                {
                    string filePath = System.Windows.Forms.Application.StartupPath + "\\ChangeDNS.bat";
                    // The script sets the entered address as the interface's static DNS and then
                    // adds Module_Main.SubDNS as another server. It is written next to the
                    // executable and deleted after each run.
                    System.IO.File.WriteAllText(filePath, "netsh interface ip set dns static name=\"" + item.Name.Trim() + "\" " + Module_Main.EnvironmentInfo.DNS + "\r\nnetsh interface ip add dns \"" + item.Name.Trim() + "\" " + Module_Main.SubDNS + "\r\n", Encoding.Default);

                    ProcessStartInfo ps_info = new ProcessStartInfo();
                    Process process = new Process();
                    ps_info.FileName = filePath;
                    ps_info.WindowStyle = ProcessWindowStyle.Hidden;
                    ps_info.CreateNoWindow = true;
                    ps_info.UseShellExecute = false;
                    ps_info.RedirectStandardOutput = true;
                    ps_info.RedirectStandardInput = true;
                    ps_info.RedirectStandardError = true;
                    process.EnableRaisingEvents = false;
                    process.StartInfo = ps_info;
                    process.Start();
                    // Waits for each script before moving on, so interfaces are updated one after
                    // another and the shared script path is free before the next write.
                    process.WaitForExit();
                    process.Close();
                    if (System.IO.File.Exists(filePath))
                    {
                        System.IO.File.Delete(filePath);
                    }
                }
            }

            // Shown after the loop whatever netsh reported, since the script's exit code and
            // output are not read.
            Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("ChangeDNS", Module_Main.cultureInfo) + Module_Main.resourceManager.GetString("Completed", Module_Main.cultureInfo));
        }


        /// <summary>
        /// Apply AppPass
        /// </summary>
        public void ApplyAppPass()
        {
            // Only IsNotUseSelectApp is stored; since the two mode flags are kept exclusive, it
            // alone restores IsUseAllApp on the next load.
            Module_Main.EnvironmentInfo.IsNotUseSelectApp = IsNotUseSelectApp;
            Module_Main.SaveTunnelUrlDatas(TunnelUrlDatas.ToList());
            Module_Main.SaveAppDatas(AppDatas.ToList());
            // The saved group check states are read back by name in InitializeTunnelGroupDatas on
            // the next load.
            Module_Main.SaveTunnelGroupDatas(TunnelGroupDatas.ToList());
            Module_Main.ShowMessageBox(null, Module_Main.resourceManager.GetString("적용", Module_Main.cultureInfo) + Module_Main.resourceManager.GetString("Completed", Module_Main.cultureInfo));
        }
    }
}
