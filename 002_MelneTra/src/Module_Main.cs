/*
 * Holds the program's shared static state and helpers: the three main windows, startup and temp
 * paths, settings read from the registry, and the file locations of the bundled tunnel tools.
 * Cached server, tunnel and app lists are stored as JSON files under StartupPath plus TempPath.
 * Each Save...Datas method has a Load counterpart that reads the same path. doKillProcess tears
 * tunnels down in a fixed order: the WireGuard tunnel service and its processes, the HTTP proxy
 * runner, the RAS dial-up entry, OpenVPN processes, the system proxy, then the controller reached
 * through the main window. ReadEnvironmentInfo has to run before DecryptData handles older saved
 * passwords, because it sets the DES key and IV. UI work is sent through _MainWindow's dispatcher.
 */
using System;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;

using MelneTra.Model;
using MelneTra.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Windows.Input;
using System.Windows.Controls;
using DotRas;
using System.Runtime.InteropServices;
using Hardcodet.Wpf.TaskbarNotification;
using System.Management;
using MelneTra.Helper;

namespace MelneTra
{
	/// <summary>
	/// Every member is static, so the state held here is shared by the whole process.
	/// </summary>
	public class Module_Main
	{
		#region Windows
		/// <summary>
		/// Main application window. Its Dispatcher runs dialog, shutdown and controller calls on
		/// the UI thread, and WindowClose only hides it rather than closing it.
		/// </summary>
		public static Window _MainWindow { get; set; } = null;
		/// <summary>
		/// Secondary window reference. WindowClose closes it on its own dispatcher and then resets
		/// this property to null.
		/// </summary>
		public static Window _SubWindow { get; set; } = null;
		/// <summary>
		/// Same life cycle as _SubWindow: WindowClose closes it on its dispatcher and then clears
		/// it to null.
		/// </summary>
		public static Window _ExtendWindow { get; set; } = null;
         #endregion
		#region Paths
		/// <summary>
		/// Folder of the running executable; every data, temp and exception path in this class is
		/// built by appending to it.
		/// </summary>
		public static string StartupPath { get; set; } = System.Windows.Forms.Application.StartupPath;
		/// <summary>
		/// Relative part with a leading backslash, appended directly to StartupPath, so StartupPath
		/// "C:\App" plus TempPath gives "C:\App\temp".
		/// </summary>
		public static string TempPath { get; set; } = @"\temp";
        /// <summary>
        /// Registry subkey under which ReadEnvironmentInfo reads every setting through
        /// Module_Registry.ReadRegKey.
        /// </summary>
        public static readonly string REGPATH = @"Software\MelneTra\MelneTra";
         #endregion
		/// <summary>
		/// Looks up localized strings from the MelneTra.Localization.res resources in the assembly
		/// that defines Localization.res.
		/// </summary>
		public static System.Resources.ResourceManager resourceManager = new ResourceManager("MelneTra.Localization.res", typeof(Localization.res).Assembly);
		public static CultureInfo cultureInfo = CultureInfo.CurrentCulture;
		/// <summary>
		/// Filled by ReadEnvironmentInfo from the registry values.
		/// </summary>
		public static EnvironmentInfoType EnvironmentInfo = new EnvironmentInfoType();
		public static MyInfoType MyInfo = new MyInfoType();
        /// <summary>
        /// Shared DES instance. ReadEnvironmentInfo assigns its Key and IV, and DecryptData uses it
        /// only for values that are not DPAPI data.
        /// </summary>
        public static DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        /// <summary>
        /// Eight ASCII bytes, the 64-bit size DES needs for both its key and its IV.
        /// </summary>
        public static byte[] DESKey = Encoding.ASCII.GetBytes("ABCDEFGH");

		#region URL
		/// <summary>
		/// Starts empty. OpenHomePage passes it to Process.Start and ignores the error if it has
		/// not been set.
		/// </summary>
		public static string HomePageUrl { get; set; } = string.Empty;
        #endregion
        /// <summary>
        /// Used as the RAS phonebook entry name and as the tunnel service name in the WireGuard
        /// uninstall command in doKillProcess.
        /// </summary>
        public static readonly string ProductName = "MelneTra";

        #region WireGuard
        /// <summary>
        /// Chosen by OS bitness when the type loads. SetWireguardPath recomputes this field and the
        /// two paths below.
        /// </summary>
        public static string WireGuardTempPath = Environment.Is64BitOperatingSystem ? System.Windows.Forms.Application.StartupPath + @"\temp\wg64\" : System.Windows.Forms.Application.StartupPath + @"\temp\wg32\";
        public static string WireGuardWgFile = Environment.Is64BitOperatingSystem ? System.Windows.Forms.Application.StartupPath + @"\temp\wg64\wg64.exe" : System.Windows.Forms.Application.StartupPath + @"\temp\wg32\wg32.exe";
        public static string WireGuardWireguardFile = Environment.Is64BitOperatingSystem ? System.Windows.Forms.Application.StartupPath + @"\temp\wg64\wireguard64.exe" : System.Windows.Forms.Application.StartupPath + @"\temp\wg32\wireguard64.exe";
        public static string SubDNS = "8.8.8.8";
        #endregion
        #region Common
		
        /// <summary>
        /// Writes the text to Exception\&lt;yyyyMMddHHmmss&gt;.txt under StartupPath, so two calls
        /// within the same second overwrite the same file. File.WriteAllBytes does not create the
        /// Exception folder, so the folder must already exist or the call throws.
        /// </summary>
        public static void SaveExceptionMessage(string text)
        {
           Debug.WriteLine("SaveExceptionMessage::" + text);
           System.IO.File.WriteAllBytes(Module_Main.StartupPath + @"\Exception\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", Encoding.UTF8.GetBytes(text));            
        }
        /// <summary>
        /// Any Data is saved first through SaveExceptionMessage. Prompt is then shown in a modal
        /// Win_MessageBox on the UI thread.
        /// </summary>
        public static void ShowMessageBox(string Title, string Prompt, string Data=null, Window OwnerWindow = null)
        {
            if (!string.IsNullOrEmpty(Data))
                SaveExceptionMessage(Data);
            try
            {
                 // Invoke blocks the calling thread until the dialog is closed. If _MainWindow is
                 // null, reading its Dispatcher throws, and the catch below shows a plain message
                 // box instead.
                 _MainWindow.Dispatcher.Invoke(() =>
                {
                    Win_MessageBox frm = new Win_MessageBox();
                    // The owner is the explicit OwnerWindow if given, then _MainWindow; if neither
                    // is set, the box is centred on the screen.
                    if (OwnerWindow != null)
                        frm.Owner = OwnerWindow;
                    else if (_MainWindow != null)
                        frm.Owner = _MainWindow;
                    else
                        frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    frm.Description_Label1.Text = Prompt;
                    frm.ShowDialog();
                });
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
                // The fallback box shows only the prompt text.
                MessageBox.Show(Prompt);
            }
        }
        /// <summary>
        /// Returns the bundled OpenVPN folder for the OS bitness. For example, StartupPath "C:\App"
        /// gives "C:\App\temp\ovpn64" on 64-bit Windows.
        /// </summary>
        public static string GetOvpnProcessPath()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                return Module_Main.StartupPath + TempPath + "\\ovpn64";
            }
            else
            {
                return Module_Main.StartupPath + TempPath + "\\ovpn32";
            }
        }


        /// <summary>
        /// Kills every process named openvpn, then every one named openvpn32. It queries again
        /// after each pass because a process can still be listed right after Kill.
        /// </summary>
        public static void DoOpenVPNProcessKill()
        {
            var ProcessNames = new[] { "openvpn", "openvpn32" };
            foreach (var item in ProcessNames)
            {
                // A process that cannot be killed ends the retries for its name.
                bool killFailed = false;
                // Each check enumerates processes again, so the loop stops as soon as no process
                // of this name is left.
                while (!killFailed && Process.GetProcessesByName(item) != null && Process.GetProcessesByName(item).Length != 0)
                    foreach (Process process in Process.GetProcessesByName(item))
                    {
                        try
                        {
                            process.Kill();
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine(ex.ToString());
                            killFailed = true;
                        }                      
                    }
            }
        }

        /// <summary>
        /// Force-kills the wireguard, wireguard64 and wireguard32 processes with taskkill, using
        /// the runas verb, which asks for elevation. Errors go to the debug output and are never
        /// thrown to the caller.
        /// </summary>
        public static void DoWireGuradProcessKill()
        {
            try
            {
                var ProcessNames = new[] { "wireguard", "wireguard64", "wireguard32" };
                foreach (var processName in ProcessNames)
                {
                    // One snapshot is taken per name and reused by the while loop below, so each
                    // pass looks at the same Process objects.
                    Process[] aliveProcesses = Process.GetProcesses();
                    // ProcessName carries no ".exe" extension, and lowering it makes the match
                    // case-insensitive against the lowercase names above.
                    while (aliveProcesses.Any(x => x.ProcessName.ToLower() == processName))
                    {
                        var TempProcesses = aliveProcesses.Where(x => x.ProcessName.ToLower() == processName);
                        Debug.WriteLine("TempProcesses.Count()::" + TempProcesses.Count());
                        int cnt = 0;
                        foreach (Process myProcess in TempProcesses)
                        {
                            try
                            {
                                Process tempProc = null;
                                try
                                {
                                    // Throws ArgumentException when the id no longer belongs to a
                                    // running process; that process is counted as already gone.
                                    tempProc = Process.GetProcessById(myProcess.Id);
                                }
                                catch (ArgumentException)
                                {
                                    cnt++;
                                    continue;
                                }
                                if (tempProc != null && !tempProc.HasExited)
                                {
                                    ProcessStartInfo StartInfo = new ProcessStartInfo();
                                    StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                                    StartInfo.CreateNoWindow = true;
                                    StartInfo.FileName = "taskkill";
                                    StartInfo.Arguments = String.Format("/pid {0} /f", myProcess.Id);
                                    // The Verb takes effect only when the process is started
                                    // through the shell.
                                    StartInfo.Verb = "runas";
                                    // Waits for taskkill, so each process is attempted before the
                                    // next one is handled.
                                    Process.Start(StartInfo).WaitForExit();
                                    // Counted once taskkill has run, even when it failed, so the
                                    // unchanging snapshot cannot keep the loop going.
                                    cnt++;
                                }
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine(ex.ToString());
                                cnt++;
                            }
                        }
                        // Ends the pass once every entry in the snapshot has been counted as
                        // killed, gone or failed.
                        if (cnt == TempProcesses.Count())
                        {
                            break;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the quoted command line for the bundled OpenVPN binary and doubles every
        /// backslash in the config path. On 64-bit, config "C:\cfg\a.ovpn" becomes
        /// "&lt;path&gt;\openvpn" --config "C:\\cfg\\a.ovpn".
        /// </summary>
        public static string GetOvpnProcessCommand(string OvpnProcessPath, string OvpnConfPath)
        {
            if (!Environment.Is64BitOperatingSystem)
            {
                return @"""" + OvpnProcessPath + @"\openvpn32"" --config """ + OvpnConfPath.Replace("\\",@"\\") + @"""";
            }
            else
            {
                return @"""" + OvpnProcessPath + @"\openvpn"" --config """ + OvpnConfPath.Replace("\\", @"\\") + @"""";
            }
        }

        /// <summary>
        /// Stops every tunnel the program can start, in sequence. An exception from any step before
        /// the last is not caught here, so it skips the remaining steps; only the final controller
        /// step has its own catch.
        /// </summary>
        public static void doKillProcess()
        {
            #region wireguard
            // A network adapter whose description contains "WireGuard Tunnel" means a tunnel
            // service is installed, so it is uninstalled by the service name ProductName.
            if (NetworkInterface.GetAllNetworkInterfaces().Any(x => x.Description.Contains("WireGuard Tunnel")))
            {
                NetworkInterface networkInterface = NetworkInterface.GetAllNetworkInterfaces().Where(x => x.Description.Contains("WireGuard Tunnel")).First();
                string cmd = @"""" + WireGuardWireguardFile + @""" /uninstalltunnelservice " + ProductName;
                ProcessStartInfo StartInfo = new ProcessStartInfo();
                Process StartProcess = new Process();
                StartInfo.FileName = "cmd.exe";
                StartInfo.CreateNoWindow = true;
                StartInfo.UseShellExecute = false;
                StartInfo.RedirectStandardInput = true;
                StartInfo.RedirectStandardOutput = true;
                StartInfo.RedirectStandardError = true;
                StartProcess.StartInfo = StartInfo;
                StartProcess.Start();
                // The command is typed into cmd.exe's standard input. Closing that input
                // afterwards makes cmd exit once the command finishes, so WaitForExit returns.
                StartProcess.StandardInput.Write(cmd + Environment.NewLine);
                StartProcess.StandardInput.Close();
                StartProcess.WaitForExit();
                StartProcess.Close();
            }
            // Runs even when no tunnel adapter was found, so leftover wireguard processes are
            // still cleared.
            DoWireGuradProcessKill();
            #endregion
            #region HttpProxyRunner Kill
            Shadowsocks.Controller.HttpProxyRunner.Kill();
            #endregion
            #region RAS
			// Phonebook of the current user, where the dial-up entry named ProductName is kept.
			string phoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User);
            RasPhoneBook phoneBook = new RasPhoneBook();
            phoneBook.Open(phoneBookPath);

            // disconnect if entry is in use
            foreach (RasConnection connection in RasConnection.GetActiveConnections())
            {
                if (connection.EntryName == ProductName)
                {
                    connection.HangUp();

                    // check for connection by name in active list
                    while (RasConnection.GetActiveConnectionByName(ProductName, phoneBookPath) != null)
                        Thread.Sleep(50);

                    break;
                }
            }

            // The entry is removed whether or not a connection with that name was active.
            phoneBook.Entries.Remove(ProductName);
            phoneBook.Dispose();
            #endregion
            DoOpenVPNProcessKill();
            #region System proxy
            Shadowsocks.Controller.SystemProxy.Enforcement_Update(true);
            #endregion
            try
            {
                // Runs on the UI thread because the controller is reached through the main
                // window's DataContext. The chain of null checks skips the step when any view
                // model along the path is missing.
                _MainWindow.Dispatcher.Invoke(() =>
                {
                    if (_MainWindow != null && _MainWindow.DataContext != null && (_MainWindow.DataContext as MainWindowModel).onlineMainViewModel != null && (_MainWindow.DataContext as MainWindowModel).onlineMainViewModel.onlineHomeViewModel != null && (_MainWindow.DataContext as MainWindowModel).onlineMainViewModel.onlineHomeViewModel.vPNController != null && (_MainWindow.DataContext as MainWindowModel).onlineMainViewModel.onlineHomeViewModel.vPNController.SSRController != null)
                    {
                        (_MainWindow.DataContext as MainWindowModel).onlineMainViewModel.onlineHomeViewModel.vPNController.SSRController.Stop();
                        (_MainWindow.DataContext as MainWindowModel).onlineMainViewModel.onlineHomeViewModel.vPNController.SSRController.DisconnectAllConnections();
                    }
                });
            }
            catch(Exception ex)
            {
                // A null _MainWindow ends up here, because reading its Dispatcher throws before
                // the lambda runs.
                Debug.WriteLine(ex.ToString());
            }
        }


        #endregion
        #region Environment
        /// <summary>
        /// Loads the settings from the registry into EnvironmentInfo, passing each one a default to
        /// ReadRegKey. Boolean values come back as text and are parsed, so a stored value that is
        /// not true or false text throws. That ends the whole load at the catch, which shows a
        /// message box.
        /// </summary>
        public static void ReadEnvironmentInfo()
        {
            try
            {
				EnvironmentInfo.LoginIDSaveFlag = Boolean.Parse(Module_Registry.ReadRegKey(REGPATH, "LoginIDSaveFlag", true).ToString());
				EnvironmentInfo.AutoStart = Boolean.Parse(Module_Registry.ReadRegKey(REGPATH, "AutoStart", true).ToString());
				EnvironmentInfo.AutoLogin = Boolean.Parse(Module_Registry.ReadRegKey(REGPATH, "AutoLogin", true).ToString());
                EnvironmentInfo.Guid = (string)Module_Registry.ReadRegKey(REGPATH, "GUID", Guid.NewGuid().ToString());
				EnvironmentInfo.LoginIDSaveFlag = Boolean.Parse(Module_Registry.ReadRegKey(REGPATH, "LoginIDSaveFlag", true).ToString());
				EnvironmentInfo.AutoStealth = Boolean.Parse(Module_Registry.ReadRegKey(REGPATH, "AutoStealth", false).ToString());
                EnvironmentInfo.AutoStealth = false;

				// Must be set before the DecryptData call below, whose fallback path decrypts with
				// this DES instance; the same bytes serve as the IV.
				DES.Key = Module_Main.DESKey;
				DES.IV = Module_Main.DESKey;

				EnvironmentInfo.LoginID = (string)Module_Registry.ReadRegKey(REGPATH, "LoginID", "");
				EnvironmentInfo.LoginPassword = DecryptData((string)Module_Registry.ReadRegKey(REGPATH, "LoginPassword", ""));
				EnvironmentInfo.DNS = Module_Registry.ReadRegKey(REGPATH, "DNS", "168.126.63.1").ToString();
				EnvironmentInfo.IsNotUseSelectApp = Boolean.Parse(Module_Registry.ReadRegKey(REGPATH, "IsNotUseSelectApp", false).ToString());

				int IntegerOutValue = 0;
				// A value that is not an integer falls back to 0 instead of throwing, unlike the
				// Boolean reads above.
				EnvironmentInfo.NoticeCnt = Int32.TryParse(Module_Registry.ReadRegKey(REGPATH, "NoticeCnt", 0).ToString(), out IntegerOutValue) ? IntegerOutValue : 0;
			}
            catch (Exception ex)
            {
                // Passing ex.ToString() as Data also writes the exception to an Exception file.
                Module_Main.ShowMessageBox("MelneTra", "프로그램 설정 정보 로드에 실패하였습니다. 프로그램을 재실행 해주세요.", ex.ToString());
            }
        }
        #endregion

        #region Encryption
        /// <summary>
        /// Empty input returns "" without calling DPAPI, and null input throws on Length. On
        /// failure the error is shown and logged and "" is returned, so an empty result does not
        /// tell the caller whether encryption failed.
        /// </summary>
        public static string EncryptData(string Data)
        {
			if (Data.Length == 0)
				return "";
			try
			{
				// Protected for the current Windows user (DPAPI) rather than with a key that ships in
				// the program.
				return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(Data), null, DataProtectionScope.CurrentUser));
			}
			catch (Exception ex)
			{
                ShowMessageBox("MelneTra", "데이터 암호화중 문제가 발생하였습니다. 잠시후 다시 시도해주세요.", ex.ToString());
				return "";
			}


		}
		/// <summary>
		/// Tries DPAPI first. On a CryptographicException it decrypts the same Base64 text with the
		/// shared DES instance, which uses CBC mode by default. Empty input returns "", and a
		/// failure in the fallback shows a message box and also returns "".
		/// </summary>
		public static string DecryptData(string Data)
        {
			if (Data.Length == 0)
				return "";
			try
			{
				// A value saved before DPAPI protection is not DPAPI data; it is read with the old key
				// below and protected again at the next save.
				try
				{
					return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(Data), null, DataProtectionScope.CurrentUser));
				}
				catch (CryptographicException) { }
				// The decryptor writes plaintext into memStream as bytes pass through the
				// CryptoStream.
				System.IO.MemoryStream memStream = new System.IO.MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memStream, Module_Main.DES.CreateDecryptor(), CryptoStreamMode.Write);

				byte[] byteIn = Convert.FromBase64String(Data);


				cryptoStream.Write(byteIn, 0, byteIn.Length);
				// Flushes the final padded block; without it, the last block would stay inside the
				// decryptor.
				cryptoStream.FlushFinalBlock();
				cryptoStream.Dispose();

				// GetBuffer returns the whole internal buffer, including unused capacity filled
				// with zeros, so the NUL characters are stripped. For example, 11 plaintext bytes
				// in a 256-byte buffer decode to 11 characters followed by 245 NULs.
				return Encoding.UTF8.GetString(memStream.GetBuffer()).Replace("\0","");
			}
			catch (Exception ex)
			{
                ShowMessageBox("MelneTra", "데이터 복호화중 문제가 발생하였습니다. 잠시후 다시 시도해주세요.", ex.ToString());
				return "";
			}
		}
        #endregion

        #region PC info

        /// <summary>
        /// Returns the NetBIOS name of this computer.
        /// </summary>
        public static string GetPCInfo()
        {
            return Environment.MachineName;
        }
        #endregion

        #region MD5
        /// <summary>
        /// Hashes the text after encoding it with Encoding.Default, which depends on the runtime
        /// and system, so non-ASCII input can hash differently from machine to machine. The 16-byte
        /// digest becomes a 24-character Base64 string ending in "==".
        /// </summary>
        public static string MD5Encode(string Data)
        {
            HashAlgorithm MD5 = new MD5CryptoServiceProvider();
            byte[] bResult = MD5.ComputeHash(Encoding.Default.GetBytes(Data));
            return Convert.ToBase64String(bResult);
        }
        #endregion

        #region Window close
        /// <summary>
        /// Closes the sub or extend window on its own dispatcher and clears the matching static
        /// reference. The main window is only hidden. A window that is none of the three is left as
        /// it is.
        /// </summary>
        public static void WindowClose(Window window)
        {
            if (window != null && window != _MainWindow)
            {
                if(window == _SubWindow)
                    _SubWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        window.Close();
                    }));
                if (window == _ExtendWindow)
                    _ExtendWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        window.Close();
                    }));
            }
            if (window == _MainWindow)
            {
                _MainWindow.Hide();                
            }            
            if (window == _SubWindow)
            {
                // Cleared so that later code sees the sub window as gone.
                _SubWindow = null;
            }
            if (window == _ExtendWindow)
            {
                _ExtendWindow = null;
            }
        }
        #endregion

        #region Window minimize
        public static void WindowMiniMize(Window window)
        {
            window.WindowState = WindowState.Minimized;
        }

        #endregion
        #region Links
        /// <summary>
        /// Opens HomePageUrl with the default handler; any failure, including an empty URL, is
        /// ignored.
        /// </summary>
        public static void OpenHomePage()
        {
            try
            {
                System.Diagnostics.Process.Start(Module_Main.HomePageUrl);
            }
            catch { }
        }
        /// <summary>
        /// Counts running processes with this program's product name. The current instance is one
        /// of them, so more than one means another copy is running. Errors are logged and reported
        /// as a duplicate.
        /// </summary>
        public static bool GetOverlapStatus()
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(System.Windows.Forms.Application.ProductName);
                if (processes.GetLength(0) > 1)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
                return true;
            }
        }

        /// <summary>
        /// Opens a link stored in APIHelper and ignores any failure, as the two link methods below
        /// also do.
        /// </summary>
        public static void OpenKaKaoLink()
        {
            try
            {
                System.Diagnostics.Process.Start(APIHelper.KaKaoLink);
            }
            catch { }
        }

        public static void OpenWechatLink()
        {
            try
            {
                System.Diagnostics.Process.Start(APIHelper.WechatLink);
            }
            catch { }
        }

        public static void OpenRealTalkLink()
        {
            try
            {
                System.Diagnostics.Process.Start(APIHelper.RealTalkLink);
            }
            catch { }
        }
        #endregion

        #region Server data

        /// <summary>
        /// Checks the file that GetServerDatas reads. Its name has no type prefix, unlike the
        /// per-type files used by SaveServerDatas and LoadsServerDatas.
        /// </summary>
        public static bool ExistsServerFile()
        {
            return File.Exists(Module_Main.StartupPath + Module_Main.TempPath + @"\ServerDatas.json");
        }

        /// <summary>
        /// Returns the creation time of &lt;type&gt;ServerDatas.json, which SaveServerDatas sets to
        /// the refresh time it was given. A missing file or an error yields now minus 100 years, so
        /// the cache looks older than any refresh interval.
        /// </summary>
        public static DateTime GetServerRefreshDT(string type)
        {

            DateTime returnData = DateTime.Now.AddYears(-100);
            try
            {
                string FilePath = Module_Main.StartupPath + Module_Main.TempPath + @"\" + type + "ServerDatas.json";
                if (File.Exists(FilePath))
                {
                    Debug.WriteLine("GetServerRefreshDT() if (File.Exists(FilePath))::" + File.Exists(FilePath));
                    FileInfo fileInfo = new FileInfo(FilePath);
                    returnData = fileInfo.CreationTime;
                    Debug.WriteLine("GetServerRefreshDT() returnData::" + returnData.ToString("yyyyMMdd HH:mm:ss"));
                }
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
            return returnData;
        }

        /// <summary>
        /// Opens the path read-only under HKEY_LOCAL_MACHINE; a missing key or any exception
        /// returns "". The value is cast to string, so a missing value name returns null, and a
        /// non-string value throws and gives "".
        /// </summary>
        public static string HKLM_GetString(string path, string key)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path))
                {
                    if (rk == null) return "";
                    return (string)rk.GetValue(key);
                }
            }
            catch { return ""; }
        }
        /// <summary>
        /// Returns the Windows product name from the CurrentVersion key, or "" when HKLM_GetString
        /// returns "".
        /// </summary>
        public static string FriendlyName()
        {

            string windowsProductName = HKLM_GetString(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName");
            if (windowsProductName != "")
            {
                return windowsProductName;
            }

            return "";
        }

        /// <summary>
        /// Replaces &lt;type&gt;ServerDatas.json with the list as JSON, then stamps the file's
        /// CreationTime with CreationDT so GetServerRefreshDT can read the refresh time back.
        /// Returns false and logs on any error, including a missing temp folder.
        /// </summary>
        public static bool SaveServerDatas(string type, List<ServerData> serverDatas, DateTime CreationDT)
        {
            bool returnData = false;
            try
            {
                string FilePath = Module_Main.StartupPath + Module_Main.TempPath + @"\" + type + "ServerDatas.json";
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(serverDatas));
                FileInfo fileInfo = new FileInfo(FilePath);
                fileInfo.CreationTime = CreationDT;
                returnData = true;
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
            return returnData;
        }
        /// <summary>
        /// Overwrites TunnelGroupDatas.json, which LoadTunnelGroupDatas reads back; returns false
        /// on failure.
        /// </summary>
        public static bool SaveTunnelGroupDatas(List<TunnelGroupData> tunnelGroupDatas)
        {
            bool returnData = false;
            try
            {
                string FilePath = Module_Main.StartupPath + Module_Main.TempPath + @"\TunnelGroupDatas.json";
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(tunnelGroupDatas));
                returnData = true;
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
            return returnData;
        }

        /// <summary>
        /// Same pattern for TunnelUrlDatas.json, which LoadTunnelUrlDatas reads back.
        /// </summary>
        public static bool SaveTunnelUrlDatas(List<TunnelUrlData> tunnelUrlDatas)
        {
            bool returnData = false;
            try
            {
                string FilePath = Module_Main.StartupPath + Module_Main.TempPath + @"\TunnelUrlDatas.json";
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(tunnelUrlDatas));
                returnData = true;
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
            return returnData;
        }

        /// <summary>
        /// Same pattern for AppDatas.json, which LoadAppDatas reads back.
        /// </summary>
        public static bool SaveAppDatas(List<AppData> appDatas)
        {
            bool returnData = false;
            try
            {
                string FilePath = Module_Main.StartupPath + Module_Main.TempPath + @"\AppDatas.json";
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(appDatas));
                returnData = true;
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
            return returnData;
        }

        /// <summary>
        /// Returns an empty list when the file is missing or cannot be read; read and parse errors
        /// are written to an Exception file.
        /// </summary>
        public static List<AppData> LoadAppDatas()
        {
            List<AppData> returnData = new List<AppData>();
            try
            {
                string FilePath = Module_Main.StartupPath + Module_Main.TempPath + @"\AppDatas.json";
                if (File.Exists(FilePath))
                {
                    returnData = JsonConvert.DeserializeObject<List<AppData>>(File.ReadAllText(FilePath));
                }
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
            return returnData;
        }


        /// <summary>
        /// Same behaviour as LoadAppDatas, for TunnelUrlDatas.json.
        /// </summary>
        public static List<TunnelUrlData> LoadTunnelUrlDatas()
        {
            List<TunnelUrlData> returnData = new List<TunnelUrlData>();
            try
            {
                string FilePath = Module_Main.StartupPath + Module_Main.TempPath + @"\TunnelUrlDatas.json";
                if (File.Exists(FilePath))
                {
                   returnData = JsonConvert.DeserializeObject<List<TunnelUrlData>>(File.ReadAllText(FilePath));
                }
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
            return returnData;
        }

        /// <summary>
        /// Same behaviour as LoadAppDatas, for TunnelGroupDatas.json.
        /// </summary>
        public static List<TunnelGroupData> LoadTunnelGroupDatas()
        {
            List<TunnelGroupData> returnData = new List<TunnelGroupData>();
            try
            {
                string FilePath = Module_Main.StartupPath + Module_Main.TempPath + @"\TunnelGroupDatas.json";
                if (File.Exists(FilePath))
                {
                    returnData = JsonConvert.DeserializeObject<List<TunnelGroupData>>(File.ReadAllText(FilePath));
                }
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
            return returnData;
        }

        /// <summary>
        /// Reads the per-type cache written by SaveServerDatas; type "A" reads "AServerDatas.json".
        /// A missing or unreadable file gives an empty list.
        /// </summary>
        public static List<ServerData> LoadsServerDatas(string type)
        {
            List<ServerData> returnData = new List<ServerData>();
            try
            {
                string FilePath = Module_Main.StartupPath + Module_Main.TempPath + @"\" + type + "ServerDatas.json";
                if (File.Exists(FilePath))
                {
                    Debug.WriteLine("LoadsServerDatas if (File.Exists(FilePath))::" + FilePath);
                    returnData = JsonConvert.DeserializeObject<List<ServerData>>(File.ReadAllText(FilePath));
                }
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
            return returnData;
        }

        /// <summary>
        /// Returns the "Servers" property of ServerDatas.json as JSON text. Any failure, including
        /// a missing file or missing property, is logged and returns "[]".
        /// </summary>
        public static string GetServerDatas()
        {
            try
            {
                Debug.WriteLine("GetServerDatas()1");
                return JObject.Parse(File.ReadAllText(Module_Main.StartupPath + Module_Main.TempPath + @"\ServerDatas.json"))["Servers"].ToString();
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
                return "[]";
            }
        }


        #endregion


        #region Update
        /// <summary>
        /// Asks the user first. On Yes, it starts UpdateModule.exe with the method, host, product
        /// name and update path as four space-separated arguments, then shuts the application down
        /// on the UI thread. Answering No changes nothing.
        /// </summary>
        public static void UpdateApplication()
        {
            if (System.Windows.Forms.MessageBox.Show("최신버전이 있습니다. 업데이트를 진행하시겠습니까?", "", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                string arg = string.Format("{0} {1} {2} {3}",
                    APIHelper.Method,
                    APIHelper.Host,
                    ProductName,
                    APIHelper.UpdatePath);
                // Process.Start does not wait for the updater, so the shutdown below follows at
                // once.
                System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + @"\UpdateModule.exe", arg);
                _MainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    System.Windows.Application.Current.Shutdown();
                }));
            }
        }
        #endregion

        #region CA

        /// <summary>
        /// Removes from the local machine's trusted root store every certificate whose issuer name
        /// matches the given text. Writing to this store needs administrator rights. Only
        /// CryptographicException is caught here, so other failures reach the caller.
        /// </summary>
        public static void CARemove()
        {
            try
            {
                X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                new StorePermission(PermissionState.Unrestricted) { Flags = StorePermissionFlags.OpenStore }.Assert(); // Only necessary with partial-trust

                // Do not skip the MaxAllowed flag; leaving it out will cause a SecurityException in a 
                // a partial-trust environment even with correct assertions.
                store.Open(OpenFlags.ReadWrite | OpenFlags.MaxAllowed);
                // Passing false for validOnly returns matches even when they are expired or fail
                // chain validation.
                foreach (X509Certificate2 c in store.Certificates.Find(X509FindType.FindByIssuerName, "DST Root CA X3", false))
                {
                    store.Remove(c);
                }
                store.Close();
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Adds the certificate file from the temp folder to the same local machine root store. Any
        /// error, such as a missing file or no administrator rights, is written to the debug
        /// output.
        /// </summary>
        public static void CAInstall()
        {
            try
            {
                X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                string filePath = Module_Main.StartupPath + Module_Main.TempPath + @"\ISRG Root X1.cer";
                store.Add(new X509Certificate2(filePath));
                store.Close();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }


        #endregion

        #region Password rules


        /// <summary>
        /// Returns true only when the text has at least one ASCII letter, one digit and one of the
        /// listed symbols. "abc123!" passes; "abc123" fails for lack of a symbol; "abc123-" also
        /// fails because the hyphen is not in the set.
        /// </summary>
        public static bool CheckEnglishNumber(string letter)
        {
            bool result = true;

            // (A-Z, a-z) 
            var regexItem = new Regex("[a-zA-Z]");
            bool check1 = regexItem.IsMatch(letter);

            var regexItem3 = new Regex("[0-9]");
            bool check3 = regexItem3.IsMatch(letter);

            var regexItem2 = new Regex("[!@#$%^&*()_+{}\\[\\]:;\"'<,>.?/\\|`~]");
            bool check2 = regexItem2.IsMatch(letter);

            if (!(check1 && check3) || !check2)
            {
                result = false;
            }

            return result;
        }



        #endregion


         #region WireGuard keys
        /// <summary>
        /// Recomputes the three WireGuard paths from the OS bitness; the folder path now has no
        /// trailing separator. The key methods below append file names that begin with a backslash.
        /// </summary>
        public static void SetWireguardPath()
        {
            WireGuardTempPath = Environment.Is64BitOperatingSystem ? System.Windows.Forms.Application.StartupPath + @"\temp\wg64" : System.Windows.Forms.Application.StartupPath + @"\temp\wg32";
            WireGuardWgFile = Environment.Is64BitOperatingSystem ? WireGuardTempPath + @"\wg64.exe" : WireGuardTempPath + @"\wg32.exe";
            WireGuardWireguardFile = Environment.Is64BitOperatingSystem ? WireGuardTempPath + @"\wireguard64.exe" : WireGuardTempPath + @"\wireguard32.exe";
        }

        /// <summary>
        /// Runs wg genkey through cmd.exe and redirects its output into the PriKey file in the
        /// WireGuard folder. Success is judged only by PriKey existing afterwards, so a file left
        /// by an earlier run also counts.
        /// </summary>
        public static bool CreateWireguardPrivateKey()
        {
            bool returnData = false;
            try
            {
                ProcessStartInfo StartInfo = new ProcessStartInfo();
                Process StartProcess = new Process();
                StartInfo.FileName = "cmd.exe";
                StartInfo.CreateNoWindow = true;
                StartInfo.UseShellExecute = false;
                StartInfo.RedirectStandardInput = true;
                StartInfo.RedirectStandardOutput = true;
                StartInfo.RedirectStandardError = true;

                StartProcess.StartInfo = StartInfo;
                StartProcess.Start();
                Debug.WriteLine(@"""" + WireGuardWgFile + @""" genkey > """ + WireGuardTempPath + @"\PriKey""");
                StartProcess.StandardInput.Write(@"""" + WireGuardWgFile + @""" genkey > """ + WireGuardTempPath + @"\PriKey""" + Environment.NewLine);
                // Closing standard input lets cmd exit after the single command, so WaitForExit
                // returns.
                StartProcess.StandardInput.Close();


                StartProcess.WaitForExit();
                StartProcess.Close();

                returnData = File.Exists(WireGuardTempPath + @"\PriKey");
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
            return returnData;
        }
        /// <summary>
        /// Reads PriKey and trims the trailing newline that genkey writes; returns an empty string
        /// if the file cannot be read.
        /// </summary>
        public static string GetWireguardPrivateKey()
        {
            string returnData = string.Empty;
            try
            {
                returnData = System.IO.File.ReadAllText(WireGuardTempPath + @"\PriKey").Trim();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
            return returnData;
        }
        /// <summary>
        /// Needs the PriKey file from CreateWireguardPrivateKey. It pipes that key into wg pubkey,
        /// writes the PubKey file, and returns that file's trimmed contents. Errors are saved to an
        /// Exception file.
        /// </summary>
        public static string GetWireguardPublicKey()
        {
            string returnData = string.Empty;
            string ProcessCommand = @"type """ + WireGuardTempPath + @"\PriKey"" | """ + WireGuardWgFile + @""" pubkey > """ + WireGuardTempPath + @"\PubKey""";
            try
            {



                ProcessStartInfo StartInfo = new ProcessStartInfo();
                Process StartProcess = new Process();
                StartInfo.FileName = "cmd.exe";
                StartInfo.CreateNoWindow = true;
                StartInfo.UseShellExecute = false;
                StartInfo.RedirectStandardInput = true;
                StartInfo.RedirectStandardOutput = true;
                StartInfo.RedirectStandardError = true;

                StartProcess.StartInfo = StartInfo;
                StartProcess.Start();
                Debug.WriteLine(@"GetWireguardPublicKey()::" + ProcessCommand);
                StartProcess.StandardInput.Write(ProcessCommand + Environment.NewLine);
                StartProcess.StandardInput.Close();
                // Reading all standard output before WaitForExit keeps cmd from blocking on a full
                // output pipe. The text read here is replaced by the file contents below.
                returnData = StartProcess.StandardOutput.ReadToEnd();



                StartProcess.WaitForExit();
                StartProcess.Close();
                Thread.Sleep(1000);
                returnData = System.IO.File.ReadAllText(WireGuardTempPath + @"\PubKey").Trim();
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
            finally
            {

            }

            return returnData;
        }
        #endregion

        #region App connections
        /// <summary>
        /// Groups the rows from ManagedIpHelper.GetExtendedTcpTable by process id into AppData
        /// entries, looking up the process path once per new id. Rows for ids 100, 100 and 200 give
        /// two entries, the first holding two TcpRows. A cancellation request returns the entries
        /// built so far, without the process-0 removal below.
        /// </summary>
        public static List<AppData> GetCurrentAppDatas(CancellationTokenSource cts)
        {
            List<AppData> appDatas = new List<AppData>();

            foreach (TcpRow table in ManagedIpHelper.GetExtendedTcpTable(true))
            {
                if (cts.Token.IsCancellationRequested)
                    return appDatas;
                if (appDatas.Any(x => x.processId == table.ProcessId))
                {
                    appDatas.Where(x => x.processId == table.ProcessId).First().tcpRows.Add(table);
                }
                else
                {
                    appDatas.Add(new AppData
                    {
                        processName = table.ProcessName,
                        processPath = ManagedIpHelper.GetProcessPath(table.ProcessId),
                        processId = table.ProcessId,
                        tcpRows = new List<TcpRow>() { table }
                    });

                }
            }
            // Rows with process id 0 are grouped into at most one entry, so removing the first
            // match removes all of them.
            if(appDatas.Any(x=>x.processId == 0))
            {
                appDatas.Remove(appDatas.Where(x => x.processId == 0).First());
            }
            return appDatas;
        }
        #endregion
    }
}
