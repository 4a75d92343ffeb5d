/*
 * Holds one inquiry record as raw strings, plus display-bound properties that raise change
 * notifications. Initialize must be called after the string fields are filled. It copies title and
 * contents into the display properties, reformats the two date strings and sets IsAnswer from
 * reply. Until then DisplayTitle and DisplayContent stay empty and IsAnswer stays false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MelneTra.Model
{
    public class QnaData : ObservableObject
    {

        #region "public 멤버변수"

        public bool IsAnswer
        {
            get { return _IsAnswer; }
            set { _IsAnswer = value; OnPropertyChanged("IsAnswer"); }
        }

        public string DisplayTitle
        {
            get { return _DisplayTitle; }
            set { _DisplayTitle = value; OnPropertyChanged("DisplayTitle"); }
        }

        public string DisplayContent
        {
            get { return _DisplayContent; }
            set { _DisplayContent = value; OnPropertyChanged("DisplayContent"); }
        }

        public string board_idx { get; set; } = string.Empty;

        ///문의사항 카테고리	
        //1	기타
        //2	차단아이피문의
        //3	차단사이트문의
        //4	결제 문의
        //5	속도 문의
        //6	에러발생
        //7	업체 문의
        //9	환불요청			
        //10	단순 문의
        public string cate { get; set; } = string.Empty;

        //문의카테 2차
        //기본:기본
        //차단아이피:IP
        //차단사이트:사이트주소
        public string cate2 { get; set; } = string.Empty;
        public string title { get; set; } = string.Empty;
        public string contents { get; set; } = string.Empty;
        public string reply { get; set; } = string.Empty;
        public string reply_date { get; set; } = string.Empty;
        public string user_idx { get; set; } = string.Empty;
        public string user_name { get; set; } = string.Empty;
        public string regdate { get; set; } = string.Empty;
        public string num { get; set; } = string.Empty;

        private bool _IsAnswer = false;
        private string _DisplayTitle = "";
        private string _DisplayContent = "";

        #endregion


        #region

        /// <summary>
        /// Initialize rewrites regdate, reply_date and reply in place. A second call sees the
        /// placeholder text in reply as a non-empty reply and sets IsAnswer to true.
        /// </summary>
        public void Initialize()
        {
            System.DateTime serverTime = System.DateTime.Now;

            this.DisplayTitle  = this.title ;
            this.DisplayContent = this.contents;

            // A date that parses under the current culture becomes a yyyy.MM.dd string and loses
            // its time part. Text that does not parse, including empty text, is left unchanged.
            if (System.DateTime.TryParse(this.regdate, out serverTime))
            {
                this.regdate = serverTime.ToString("yyyy.MM.dd");
            }

            serverTime = System.DateTime.Now;

            if (System.DateTime.TryParse(this.reply_date, out serverTime))
            {
                this.reply_date = serverTime.ToString("yyyy.MM.dd");
            }

            // reply must not be null here, because Trim is called on it. A reply that is empty or
            // only whitespace is replaced with a fixed placeholder message, and IsAnswer stays
            // false.
            if (string.IsNullOrEmpty(this.reply.Trim()))
            {
                this.reply = "대기중인 문의입니다.";
            }
            else
            {
                this.IsAnswer = true;
            }
        }


        #endregion


    }
}
