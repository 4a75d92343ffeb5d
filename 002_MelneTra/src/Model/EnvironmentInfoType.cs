/*
 * Keeps the program's local settings: the device Guid, login details, start-up and stealth
 * options, DNS and a notice count. Each setter writes its value to the registry under
 * Module_Main.REGPATH as soon as it runs. The initial values are assigned to the backing fields
 * directly, so constructing the object writes nothing; only assignments through the properties are
 * persisted. LoginIDSaveFlag is the only setting that also raises a change notification.
 */
using Newtonsoft.Json;
using System;

namespace MelneTra.Model
{
    public class EnvironmentInfoType : ObservableObject
    {
        /// <summary>
        /// _Guid is a public field, so assigning it directly skips the registry write that Guid
        /// performs.
        /// </summary>
        public string _Guid;
        public string Guid
        {
            get { return _Guid; }
            set
            {
                _Guid = value;
                // Guid raises no change notification, so bound views do not pick up a new value
                // automatically.
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "Guid", Guid);
            }
        }
        /// <summary>
        /// These defaults apply until the properties are assigned: AutoStart, AutoLogin,
        /// AutoStealth and IsNotUseSelectApp start true, and the login strings start empty.
        /// </summary>
        private bool _AutoStart = true;
        private bool _AutoLogin = true;
        private string _LoginID = "";
        private string _LoginPassword = "";
        private bool _LoginIDSaveFlag;
        private bool _AutoStealth = true;
        private string _DNS = "";
        private bool _IsNotUseSelectApp = true;
        public bool LoginIDSaveFlag
        {
            get { return _LoginIDSaveFlag; }
            set
            {
                _LoginIDSaveFlag = value;
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "LoginIDSaveFlag", LoginIDSaveFlag);
                OnPropertyChanged("LoginIDSaveFlag");
            }
        }
        /// <summary>
        /// Also adds or removes the "MelneTra" value under the machine-wide Run key so the app
        /// starts with Windows. This needs write access to HKLM; when that fails, the exception
        /// only goes to debug output, but the AutoStart setting is still saved below.
        /// </summary>
        public bool AutoStart
        {
            get { return _AutoStart; }
            set
            {
                _AutoStart = value;
                if (_AutoStart)
                {
                    try
                    {
                        System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
                        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                        // The Run value holds the full path of the executable at the time of the
                        // call. If the executable is moved or renamed, AutoStart has to be set
                        // again to update the stored path.
                        key.SetValue("MelneTra", p.MainModule.FileName);
                        key.Close();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.ToString());
                    }
                }
                else
                {
                    try
                    {
                        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                        // The value is deleted only if it exists, and DeleteValue is told not to
                        // throw when it is missing.
                        if (key.GetValue("MelneTra") != null)
                        {
                            key.DeleteValue("MelneTra", false);
                        }
                        key.Close();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.ToString());
                    }
                }
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "AutoStart", AutoStart);
            }
        }
        public bool AutoLogin
        {
            get { return _AutoLogin; }
            set
            {
                _AutoLogin = value;
                // AutoLogin, LoginID, AutoStealth, DNS and IsNotUseSelectApp follow the same
                // pattern: store the value, then persist it under REGPATH, with no change
                // notification.
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "AutoLogin", AutoLogin);
            }
        }
        public string LoginID
        {
            get { return _LoginID; }
            set
            {
                _LoginID = value;
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "LoginID", LoginID);
            }
        }
        public string LoginPassword
        {
            get { return _LoginPassword; }
            set
            {
                _LoginPassword = value;
                // The password is passed through Module_Main.EncryptData before it is written;
                // _LoginPassword itself keeps the value as given.
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "LoginPassword", Module_Main.EncryptData(LoginPassword));
            }
        }
        public bool AutoStealth
        {
            get { return _AutoStealth; }
            set
            {
                _AutoStealth = value;
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "AutoStealth", AutoStealth);
            }
        }
        public string DNS
        {
            get { return _DNS; }
            set
            {
                _DNS = value;
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "DNS", DNS);
            }
        }
        public bool IsNotUseSelectApp
        {
            get { return _IsNotUseSelectApp; }
            set
            {
                _IsNotUseSelectApp = value;
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "IsNotUseSelectApp", IsNotUseSelectApp);
            }
        }
        private int _NoticeCnt = 0;
        public int NoticeCnt
        {
            get { return _NoticeCnt; }
            set
            {
                _NoticeCnt = value;
                // NoticeCnt is written to the registry on every set, even when the number has not
                // changed.
                Module_Registry.WriteRegKey(Module_Main.REGPATH, "NoticeCnt", NoticeCnt);
            }
        }
    }
}
