/*
 * Holds the account summary for the current user: id, phone number, the device limit, the list of
 * logged-in devices and recent payment entries. Initialize fills in the display name of the first
 * payment entry only, choosing the name variant that matches APIHelper.ParamLANG.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MelneTra.Model
{
    public class MyinfoData
    {
        public string idx { get; set; } = string.Empty;
        public string id { get; set; } = string.Empty;
        public string hp { get; set; } = string.Empty;
        public string max_device { get; set; } = string.Empty;
        public List<LoginDeviceData> login_device_list { get; set; } = new List<LoginDeviceData>();
        public List<LastPaymentInfoData> last_payment_info { get; set; } = new List<LastPaymentInfoData>();

        public void Initialize()
        {
            // An empty payment list is skipped, and entries after the first keep an empty
            // DisplayName.
            if (this.last_payment_info.Count > 0)
            {
                this.last_payment_info[0].SetDisplayParams();
            }
        }

        /// <summary>
        /// Nested record for one logged-in device; its fields are plain strings with no
        /// notifications.
        /// </summary>
        public class LoginDeviceData
        {
            public string device_idx { get; set; } = string.Empty;
            public string uniq { get; set; } = string.Empty;
            public string agent { get; set; } = string.Empty;
            public string status { get; set; } = string.Empty;
        }
        public class LastPaymentInfoData : ObservableObject
        {
            public string idx { get; set; } = string.Empty;
            public string name { get; set; } = string.Empty;
            public string name_cn { get; set; } = string.Empty;
            public string name_us { get; set; } = string.Empty;
            public string name_jp { get; set; } = string.Empty;
            public string cnt { get; set; } = string.Empty;
            public string purchasetime { get; set; } = string.Empty;
            public string start_datetime { get; set; } = string.Empty;
            public string expire_datetime { get; set; } = string.Empty;

            /// <summary>
            /// _DisplayName is a public auto-property, so writing it directly skips the
            /// notification that DisplayName raises.
            /// </summary>
            public string _DisplayName { get; set; } = string.Empty;
            public string DisplayName
            {
                get { return _DisplayName; }
                set
                {
                    _DisplayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }

            public void SetDisplayParams()
            {
                // US maps to name_us here, while ChargeData and PaymentInfoData use name_en. An
                // unmatched ParamLANG leaves DisplayName unchanged.
                if (APIHelper.ParamLANG == "KR")
                {
                    this.DisplayName = this.name;
                }
                if (APIHelper.ParamLANG == "US")
                {
                    this.DisplayName = this.name_us;
                }
                if (APIHelper.ParamLANG == "CN")
                {
                    this.DisplayName = this.name_cn;
                }
                if (APIHelper.ParamLANG == "JP")
                {
                    this.DisplayName = this.name_jp;
                }
            }
        }
    }
}
