/*
 * Describes one logged-in device record, with a flag that marks whether it is the device this
 * program runs on.
 */
using Newtonsoft.Json;
using System;

namespace MelneTra.Model
{
    public class DeviceData : ObservableObject
    {
        private bool _IsMine = false;
        public string idx { get; set; } = string.Empty;
        public string id { get; set; } = string.Empty;
        public string device_idx { get; set; } = string.Empty;
        public string fcm { get; set; } = string.Empty;
        public string uniq { get; set; } = string.Empty;
        public string agent { get; set; } = string.Empty;
        public string conn { get; set; } = string.Empty;
        public string login_time { get; set; } = string.Empty;
        public bool IsMine
        {
            get { return _IsMine; }
            set
            {
                _IsMine = value;
                OnPropertyChanged("IsMine");
            }
        }
        public void SetIsMine()
        {
            // Compares the device's uniq with the Guid kept in Module_Main.EnvironmentInfo. It
            // only ever sets IsMine to true, so a false value comes from the initial state or an
            // earlier assignment.
            if (this.uniq == Module_Main.EnvironmentInfo.Guid) IsMine = true;
        }
    }
}
