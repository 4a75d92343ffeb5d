/*
 * Holds one product record as plain string fields, a Select flag that notifies bindings, and a
 * DisPlayName string. Callers do not set DisPlayName directly. The pc_name and pc_name_cn setters
 * both overwrite it, so whichever of the two is assigned last decides the name shown.
 */
namespace MelneTra.Model
{
    public class ProductData : ObservableObject
    {
        ///CMD=PD01
        ///pc_idx=고유번호
        ///pc_site=적용사이트
        ///pc_type=타입 1 PC인터넷, 2 모바일
        ///pc_ios_value=인앱결제
        ///pc_name=상품명
        ///pc_name_cn=상품명중국
        ///pc_cnt=횟수
        ///pc_day=일수
        ///pc_order=순서
        ///pc_subscription_is=자동갱신/
        ///pc_class=등급
        ///pc_price_cn=가격
        ///pc_price_kr = 한국가격
        ///pc_price_en = 영어가격
        ///pc_price_jp = 일본가격


        //리스트박스 선택에 사용됨
        public bool Select { get { return _Select; } set { _Select = value; OnPropertyChanged("Select"); } }

        /// <summary>
        /// Every plain string field defaults to empty, so a read returns null only if a caller
        /// assigns null.
        /// </summary>
        public string pc_idx { get; set; } = string.Empty;
        public string pc_site { get; set; } = string.Empty;
        public string pc_type { get; set; } = string.Empty;
        public string pc_ios_value { get; set; } = string.Empty;

        /// <summary>
        /// Setting pc_name copies the value into DisPlayName. A later assignment to pc_name_cn
        /// replaces it, so setting pc_name and then pc_name_cn leaves the pc_name_cn value
        /// displayed.
        /// </summary>
        public string pc_name { 
            get { return _pc_name; }
            set { 
                _pc_name = value;
                this.DisPlayName = _pc_name;
            } 
        }

        public string pc_name_cn
        {
            get { return _pc_name_cn; }
            set
            {
                _pc_name_cn = value;
                this.DisPlayName = _pc_name_cn;
            }
        }

        public string pc_cnt { get; set; } = string.Empty;
        public string pc_day { get; set; } = string.Empty;
        public string pc_order { get; set; } = string.Empty;
        public string pc_subscription_is { get; set; } = string.Empty;
        public string pc_class { get; set; } = string.Empty;
        public string pc_price_cn { get; set; } = string.Empty;
        public string pc_price_kr { get; set; } = string.Empty;
        public string pc_price_en { get; set; } = string.Empty;
        public string pc_price_jp { get; set; } = string.Empty;

        //리스트박스에 출력되는 이름
        public string DisPlayName { get; set; } = string.Empty;

        /// <summary>
        /// This is the backing field for Select. Because it is public, assigning it directly
        /// changes the flag without raising the change notification.
        /// </summary>
        public bool _Select = false;
        private string _pc_name= string.Empty;
        private string _pc_name_cn = string.Empty;

    }
}
