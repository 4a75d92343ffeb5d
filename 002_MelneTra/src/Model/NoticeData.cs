/*
 * Holds one notice with a title and contents in four language variants. Initialize picks the
 * variant for APIHelper.ParamLANG and keeps that HTML in DetailContent. It then reduces
 * DisplayContent to the text of the paragraph elements, takes the first image found in the HTML as
 * ImagePath and rewrites regdate in a short date format. The display and image properties notify
 * bound views; the raw fields do not.
 */
using Newtonsoft.Json;
using System;
using System.Web;
using HtmlAgilityPack;

namespace MelneTra.Model
{
    public class NoticeData : ObservableObject
    {
        public string board_idx { get; set; } = string.Empty;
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
        private bool _IsImage = false;
        public bool IsImage
        {
            get { return _IsImage; }
            set
            {
                _IsImage = value;
                OnPropertyChanged("IsImage");
            }
        }
        private string _ImagePath = "";
        public string ImagePath
        {
            get { return _ImagePath; }
            set
            {
                _ImagePath = value;
                OnPropertyChanged("ImagePath");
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
        private string _DetailContent = "";
        public string DetailContent
        {
            get { return _DetailContent; }
            set
            {
                _DetailContent = value;
                OnPropertyChanged("DetailContent");
            }
        }

        public void Initialize()
        {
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

            // DetailContent is copied before DisplayContent is turned into plain text, so it keeps
            // the language variant's markup unchanged.
            this.DetailContent = this.DisplayContent;
            HtmlAgilityPack.HtmlDocument tempdoc = new HtmlAgilityPack.HtmlDocument();
            // The sequence \; becomes ; and entities are decoded before parsing, so entity-escaped
            // markup such as "&lt;p&gt;Hi&lt;/p&gt;" is read as "<p>Hi</p>".
            tempdoc.LoadHtml(HttpUtility.HtmlDecode(this.DisplayContent.Replace(@"\;", @";")));
            string plainText = string.Empty;
            if (tempdoc.DocumentNode.SelectSingleNode("//p") != null)
            {
                // Each paragraph's text is trimmed, decoded again and followed by a line break:
                // "<p>A</p><p> B </p>" gives "A\r\nB" after the final trim. Without any p element,
                // the result is empty.
                for (int ii = 0; ii < tempdoc.DocumentNode.SelectNodes("//p").Count; ii++)
                {
                    plainText += HttpUtility.HtmlDecode(tempdoc.DocumentNode.SelectNodes("//p")[ii].InnerText.Trim()) + "\r\n";
                }
            }

            this.DisplayContent = plainText.Trim();
            // The src of the first matching img element is appended to what
            // APIHelper.GetServiceHost returns, and with no img the path stays empty. The query
            // runs twice over the same document, so both runs find the same element.
            this.ImagePath = tempdoc.DocumentNode.SelectSingleNode("//img[contains(@src,'')]") != null ? APIHelper.GetServiceHost("") + tempdoc.DocumentNode.SelectSingleNode("//img[contains(@src,'')]").Attributes["src"].Value : "";
            // IsImage follows ImagePath, so a bound view can hide the image area when no picture
            // was found.
            this.IsImage = !string.IsNullOrEmpty(this.ImagePath);

            DateTime datevalue = DateTime.Now;
            // An unparseable regdate is left as it is, while a parsed one is replaced by its
            // yyyy.MM.dd form.
            if (DateTime.TryParse(this.regdate, out datevalue))
            {
                this.regdate = datevalue.ToString("yyyy.MM.dd");
            }
        }
    }
}
