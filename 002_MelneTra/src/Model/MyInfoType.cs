/*
 * Holds the signed-in user's account state as strings: ids, flags, device limits, a token, an
 * error code, the expiry time and the remaining days derived from it. It also holds a cookie
 * container for requests. Clear empties most of this state and replaces the cookie container.
 */
using System;
using System.Linq;

namespace MelneTra.Model
{
    public class MyInfoType
    {
        public string idx { get; set; } = string.Empty;
        public string id { get; set; } = string.Empty;
        public string name { get; set; } = string.Empty;
        public string use_is { get; set; } = string.Empty;
        public string event_device_check { get; set; } = string.Empty;
        public string event_check { get; set; } = string.Empty;
        public string pay_check { get; set; } = string.Empty;
        public string device_max_cnt { get; set; } = string.Empty;
        public string device_cnt { get; set; } = string.Empty;
        public string device_check { get; set; } = string.Empty;
        public string TokenID { get; set; } = string.Empty;
        public string ErrCODE { get; set; } = string.Empty;
        public string LastPayIdx { get; set; } = string.Empty;
        protected string _m_expire_datetime = string.Empty;
        public string m_expire_datetime
        {
            get { return _m_expire_datetime; }
            set
            {
                _m_expire_datetime = value;
                // The all-zero date is treated as "no expiry" and leaves RemainingDT untouched. Any
                // other string that is not a date makes DateTime.Parse throw.
                if (!string.IsNullOrEmpty(_m_expire_datetime) && _m_expire_datetime != "0000-00-00 00:00:00")
                {
                    // RemainingDT is the number of days left, rounded up. For example, an expiry
                    // 36 hours ahead gives TotalDays 1.5 and "2", while one 36 hours in the past
                    // gives -1.5, which rounds up to "-1". The result depends on the current time
                    // when the setter runs and is not refreshed later.
                    TimeSpan ts = (DateTime.Parse(_m_expire_datetime) - DateTime.Now);
                    Double d = Math.Ceiling(ts.TotalDays);
                    if (d.ToString().Contains("."))
                        RemainingDT = d.ToString().Split('.')[0];
                    else
                        RemainingDT = d.ToString();
                }
            }
        }
        /// <summary>
        /// TryParse writes 0 to its out argument on failure, so an empty or non-numeric
        /// device_max_cnt returns 0, not the initial 1.
        /// </summary>
        public int GetDeviceMaxCnt()
        {
            int value_int = 1;
            int.TryParse(this.device_max_cnt, out value_int);
            return value_int;
        }
        public int GetDeviceCnt()
        {
            int value_int = 0;
            int.TryParse(this.device_cnt, out value_int);
            return value_int;
        }
        public void Clear()
        {
            // The chained assignment sets every listed property to the empty string, and the empty
            // m_expire_datetime skips the RemainingDT computation. wg_ip, wg_privatekey and
            // wg_publickey are not reset.
            this.ErrCODE = this.m_expire_datetime = this.TokenID = this.device_check = this.device_cnt = this.device_max_cnt = this.event_check = this.event_device_check = this.use_is = this.name = this.id = this.idx = this.LastPayIdx = this.RemainingDT = this.pc_name = this.LocalMachineName = this.m_expire_datetime = string.Empty;
            // A new container drops all cookies held from earlier requests.
            this.Cookies = new System.Net.CookieContainer();
        }
        public System.Net.CookieContainer Cookies { get; set; } = new System.Net.CookieContainer();
        public string LocalMachineName { get; set; } = string.Empty;
        public string pc_name { get; set; } = string.Empty;
        public string RemainingDT { get; set; } = string.Empty;
        public string wg_ip { get; set; } = string.Empty;
        public string wg_privatekey { get; set; } = string.Empty;
        public string wg_publickey { get; set; } = string.Empty;
    }
}
