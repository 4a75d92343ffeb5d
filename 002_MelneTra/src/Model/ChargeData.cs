/*
 * Describes one purchasable charge item with per-language names and prices kept as strings, plus a
 * checked flag for selection. Two methods copy the variant for the current APIHelper.ParamLANG
 * into DisplayName and DisplayPrice. Only Checked raises a change notification, and the display
 * values are plain properties. A view therefore sees new display values only if it reads them
 * after the set methods have run.
 */
using Newtonsoft.Json;

namespace MelneTra.Model
{
    public class ChargeData : ObservableObject
    {
        public string idx { get; set; } = string.Empty;
        public string os { get; set; } = string.Empty;
        public string type { get; set; } = string.Empty;
        public string name { get; set; } = string.Empty;
        public string name_cn { get; set; } = string.Empty;
        public string name_en { get; set; } = string.Empty;
        public string name_jp { get; set; } = string.Empty;
        public string cnt { get; set; } = string.Empty;
        public string iday { get; set; } = string.Empty;
        public string iorder { get; set; } = string.Empty;
        public string price_kr { get; set; } = string.Empty;
        public string price_kr_org { get; set; } = string.Empty;
        public string price_cn { get; set; } = string.Empty;
        public string price_cn_org { get; set; } = string.Empty;
        public string price_en { get; set; } = string.Empty;
        public string price_en_org { get; set; } = string.Empty;
        public string price_jp { get; set; } = string.Empty;
        public string price_jp_org { get; set; } = string.Empty;
        public string use_is { get; set; } = string.Empty;
        /// <summary>
        /// _Checked is public, so writing it directly bypasses the notification that Checked
        /// raises.
        /// </summary>
        public bool _Checked { get; set; } = false;
        public bool Checked
        {
            get { return _Checked; }
            set
            {
                _Checked = value;
                OnPropertyChanged("Checked");
            }
        }
        public string DisplayName { get; set; } = string.Empty;
        public long DisplayPrice { get; set; } = 0;

        public void SetDisplayName()
        {
            // The four checks are independent of each other; a ParamLANG outside KR, US, JP and CN
            // leaves DisplayName unchanged.
            if(APIHelper.ParamLANG == "KR")
            {
                this.DisplayName = this.name;
            }
            if(APIHelper.ParamLANG == "US")
            {
                this.DisplayName = this.name_en;
            }
            if (APIHelper.ParamLANG == "JP")
            {
                this.DisplayName = this.name_jp;
            }
            if (APIHelper.ParamLANG == "CN")
            {
                this.DisplayName = this.name_cn;
            }
        }
        public void SetDisplayPrice()
        {
            long price = 0;
            string price_value = "0";
            if (APIHelper.ParamLANG == "KR")
            {
                price_value = this.price_kr;
            }
            if (APIHelper.ParamLANG == "US")
            {
                price_value = this.price_en;
            }
            if (APIHelper.ParamLANG == "JP")
            {
                price_value = this.price_jp;
            }
            if (APIHelper.ParamLANG == "CN")
            {
                price_value = this.price_cn;
            }
            // TryParse writes 0 on failure, so an empty or non-integer price such as "12.50"
            // yields 0. An unknown ParamLANG keeps the "0" default and also yields 0. Example: KR
            // with price_kr "15000" gives 15000.
            long.TryParse(price_value, out price);
            this.DisplayPrice = price;
        }
    }
}
