/*
 * Describes one payment plan or purchase with per-language names and prices kept as strings, along
 * with the payment status and times. SetDisplayParams copies the name, the price and a currency
 * unit for APIHelper.ParamLANG into notifying display properties.
 */
namespace MelneTra.Model
{
    public class PaymentInfoData : ObservableObject
    {
        
        public string idx { get; set; } = string.Empty;
        public string os { get; set; } = string.Empty;
        public string type { get; set; } = string.Empty;
        public string cnt { get; set; } = string.Empty;
        public string iday { get; set; } = string.Empty;
        public string use_is { get; set; } = string.Empty;
        public string name { get; set; } = string.Empty;
        public string name_cn { get; set; } = string.Empty;
        public string name_en { get; set; } = string.Empty;
        public string name_jp { get; set; } = string.Empty;
        public string price_kr { get; set; } = string.Empty;
        public string price_kr_org { get; set; } = string.Empty;
        public string price_cn { get; set; } = string.Empty;
        public string price_cn_org { get; set; } = string.Empty;
        public string price_en { get; set; } = string.Empty;
        public string price_en_org { get; set; } = string.Empty;
        public string price_jp { get; set; } = string.Empty;
        public string price_jp_org { get; set; } = string.Empty;
        public string pay_type { get; set; } = string.Empty;
        public string purchasePrice { get; set; } = string.Empty;
        public string status { get; set; } = string.Empty;
        public string purchasetime { get; set; } = string.Empty;
        public string start_datetime { get; set; } = string.Empty;
        public string expire_datetime { get; set; } = string.Empty;

        /// <summary>
        /// The backing fields are public, so assigning them directly skips the change notification
        /// their properties raise.
        /// </summary>
        public string _DisplayName = string.Empty;
        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                _DisplayName = value;
                OnPropertyChanged("DisplayName");
            }
        }
        public long _DisplayPrice = 0;
        public long DisplayPrice
        {
            get { return _DisplayPrice; }
            set
            {
                _DisplayPrice = value;
                OnPropertyChanged("DisplayPrice");
            }
        }
        public string _DisplayPriceUnit = string.Empty;
        public string DisplayPriceUnit
        {
            get { return _DisplayPriceUnit; }
            set
            {
                _DisplayPriceUnit = value;
                OnPropertyChanged("DisplayPriceUnit");
            }
        }
        /// <summary>
        /// An unmatched ParamLANG leaves all three display values as they were. The four blocks are
        /// separate checks, but ParamLANG can equal only one of the literals, so at most one block
        /// runs.
        /// </summary>
        public void SetDisplayParams()
        {
            // Each TryParse overwrites price and writes 0 on failure. US with price_en "10" gives
            // DisplayPrice 10 and unit "$". A value like "9.99" or an empty string gives 0,
            // because parsing a long rejects decimals.
            long price = 0;
            if(APIHelper.ParamLANG == "KR")
            { 
                // Each branch sets the unit before the name and price. The unit strings are fixed
                // per language and do not come from the data.
                this.DisplayPriceUnit = "원";
                this.DisplayName = this.name;
                long.TryParse(this.price_kr, out price);
                this.DisplayPrice = price;
            }
            if (APIHelper.ParamLANG == "US")
            { 
                this.DisplayPriceUnit = "$";
                this.DisplayName = this.name_en;
                long.TryParse(this.price_en, out price);
                this.DisplayPrice = price;
            }
            if (APIHelper.ParamLANG == "CN")
            { 
                this.DisplayPriceUnit = "元";
                this.DisplayName = this.name_cn;
                long.TryParse(this.price_cn, out price);
                this.DisplayPrice = price;
            }
            if (APIHelper.ParamLANG == "JP")
            { 
                this.DisplayPriceUnit = "¥";
                this.DisplayName = this.name_jp;
                long.TryParse(this.price_jp, out price);
                this.DisplayPrice = price;
            }
        }
    }
}
