/*
 * Holds payment and contact details for charging: bank account fields, messenger ids and three
 * payment entries. All are strings that start empty and notify a bound view on every set. SetLinks
 * rewrites the alipay, kakaoqr and wechat_pay values by passing each one through
 * APIHelper.GetServiceHost.
 */
using Newtonsoft.Json;

namespace MelneTra.Model
{
    public class ChargeInfoData : ObservableObject
    {
        /// <summary>
        /// The fields start as empty strings, so reading a property before any data is loaded
        /// returns empty rather than null.
        /// </summary>
        private string _bank = string.Empty;
        private string _account = string.Empty;
        private string _holder = string.Empty;
        private string _kakao = string.Empty;
        private string _wechat = string.Empty;
        private string _realtime_talk = string.Empty;
        private string _kakaoqr = string.Empty;
        private string _alipay = string.Empty;
        private string _wechat_pay = string.Empty; 
        public string bank
        {
            get { return _bank; }
            set
            {
                _bank = value;
                OnPropertyChanged("bank");
            }
        }
        public string account
        {
            get { return _account; }
            set
            {
                _account = value;
                OnPropertyChanged("account");
            }
        }
        public string holder
        {
            get { return _holder; }
            set
            {
                _holder = value;
                OnPropertyChanged("holder");
            }
        }
        public string kakao
        {
            get { return _kakao; }
            set
            {
                _kakao = value;
                OnPropertyChanged("kakao");
            }
        }
        public string wechat
        {
            get { return _wechat; }
            set
            {
                _wechat = value;
                OnPropertyChanged("wechat");
            }
        }
        public string realtime_talk
        {
            get { return _realtime_talk; }
            set
            {
                _realtime_talk = value;
                OnPropertyChanged("realtime_talk");
            }
        }
        public string kakaoqr
        {
            get { return _kakaoqr; }
            set
            {
                _kakaoqr = value;
                OnPropertyChanged("kakaoqr");
            }
        }
        public string alipay
        {
            get { return _alipay; }
            set
            {
                _alipay = value;
                OnPropertyChanged("alipay");
            }
        }
        public string wechat_pay
        {
            get { return _wechat_pay; }
            set
            {
                _wechat_pay = value;
                OnPropertyChanged("wechat_pay");
            }
        }

        /// <summary>
        /// Each of the three values is replaced by the helper's result for it and goes through its
        /// setter, so each raises a notification. The current value is the input, so a second call
        /// feeds the already rewritten values back through APIHelper.GetServiceHost. bank, account
        /// and the other fields are left as they are.
        /// </summary>
        public void SetLinks()
        {
            this.alipay = APIHelper.GetServiceHost(this.alipay);
            this.kakaoqr = APIHelper.GetServiceHost(this.kakaoqr);
            this.wechat_pay = APIHelper.GetServiceHost(this.wechat_pay);
        }
    }
}
