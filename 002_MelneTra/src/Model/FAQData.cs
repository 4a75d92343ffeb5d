/*
 * Holds one FAQ entry with a title and contents in four language variants. Initialize picks the
 * variant for APIHelper.ParamLANG and turns its HTML into plain text built from the text of each
 * paragraph element. It also rewrites regdate in a short date format. Selected, DisplayTitle and
 * DisplayContent notify bound views; the raw fields do not.
 */
using Newtonsoft.Json;
using System;
using HtmlAgilityPack;
using System.Web;

namespace MelneTra.Model
{
    public class FAQData : ObservableObject
    {
        public string board_idx { get; set; } = string.Empty;
        public string cate { get; set; } = string.Empty;
        public string title { get; set; } = string.Empty;
        public string title_en { get; set; } = string.Empty;
        public string title_cn { get; set; } = string.Empty;
        public string title_jp { get; set; } = string.Empty;
        public string contents { get; set; } = string.Empty;
        public string contents_en { get; set; } = string.Empty;
        public string contents_cn { get; set; } = string.Empty;
        public string contents_jp { get; set; } = string.Empty;
        public string user_idx { get; set; } = string.Empty;
        public string user_name { get; set; } = string.Empty;
        public string regdate { get; set; } = string.Empty;
        public string hits { get; set; } = string.Empty;
        public string comment_cnt { get; set; } = string.Empty;
        public string num { get; set; } = string.Empty;
        private bool _Selected = false;
        public bool Selected
        {
            get { return _Selected; }
            set
            {
                _Selected = value;
                OnPropertyChanged("Selected");
            }
        }
        private string _DisplayTitle = "";
        public string DisplayTitle
        {
            get { return _DisplayTitle; }
            set
            {
                _DisplayTitle = value;
                OnPropertyChanged("DisplayTitle");
            }
        }
        private string _DisplayContent = "";
        public string DisplayContent
        {
            get { return _DisplayContent; }
            set
            {
                _DisplayContent = value;
                OnPropertyChanged("DisplayContent");
            }
        }

        /// <summary>
        /// regdate is overwritten in place, so after the first call it holds the yyyy.MM.dd text
        /// rather than the value received.
        /// </summary>
        public void Initialize()
        {
            // An unmatched ParamLANG leaves DisplayTitle and DisplayContent as they were before
            // the call.
            if (APIHelper.ParamLANG == "KR")
            {
                this.DisplayTitle = this.title;
                this.DisplayContent = this.contents;
            }
            if (APIHelper.ParamLANG == "US")
            {
                this.DisplayTitle = this.title_en;
                this.DisplayContent = this.contents_en;
            }
            if (APIHelper.ParamLANG == "JP")
            {
                this.DisplayTitle = this.title_jp;
                this.DisplayContent = this.contents_jp;
            }
            if (APIHelper.ParamLANG == "CN")
            {
                this.DisplayTitle = this.title_cn;
                this.DisplayContent = this.contents_cn;
            }
            HtmlAgilityPack.HtmlDocument tempdoc = new HtmlAgilityPack.HtmlDocument();
            // The sequence \; is turned into ; and entities are decoded before parsing, so
            // entity-escaped markup is read as real tags: "&lt;p&gt;Hi&lt;/p&gt;" becomes
            // "<p>Hi</p>".
            tempdoc.LoadHtml(HttpUtility.HtmlDecode(this.DisplayContent.Replace(@"\;", @";")));
            string plainText = string.Empty;
            // Only paragraph text is kept: "<p>A</p><p> B </p>" becomes "A\r\nB" after trimming,
            // and content with no p element ends up empty.
            if (tempdoc.DocumentNode.SelectSingleNode("//p") != null)
            {
                for (int ii = 0; ii < tempdoc.DocumentNode.SelectNodes("//p").Count; ii++)
                {
                    plainText += HttpUtility.HtmlDecode(tempdoc.DocumentNode.SelectNodes("//p")[ii].InnerText.Trim()) + "\r\n";
                }
            }

            this.DisplayContent = plainText.Trim();

            DateTime datevalue = DateTime.Now;
            // If regdate does not parse as a date, it is left unchanged.
            if (DateTime.TryParse(this.regdate, out datevalue))
            {
                this.regdate = datevalue.ToString("yyyy.MM.dd");
            }
        }
    }
}
