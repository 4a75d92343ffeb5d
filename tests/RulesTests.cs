/*
 * Checks how model and helper classes derive shown values: registry defaults, string splitting,
 * server capacity, account days and devices, language-dependent names and prices, and board text
 * cleanup. Tests that set the static APIHelper.ParamLANG restore it in finally, since other tests
 * share it.
 */
using System;
using MelneTra;
using MelneTra.Model;
using Xunit;

public class RulesTests
{
    [Fact]
    public void RegistryGivesDefaultUntilWrittenThenStoredValue()
    {
        // A fresh GUID key per run means the first read finds nothing and returns the default.
        string path = @"Software\MelneTra\Tests\" + Guid.NewGuid().ToString("N");
        Assert.Equal("168.126.63.1", Module_Registry.ReadRegKey(path, "DNS", "168.126.63.1").ToString());
        Module_Registry.WriteRegKey(path, "DNS", "1.1.1.1");
        Module_Registry.WriteRegKey(path, "AutoLogin", false);
        Assert.Equal("1.1.1.1", Module_Registry.ReadRegKey(path, "DNS", "168.126.63.1").ToString());
        // ReadRegKey returns an object, so the stored bool is checked through ToString and
        // Boolean.Parse.
        Assert.False(Boolean.Parse(Module_Registry.ReadRegKey(path, "AutoLogin", true).ToString()));
    }

    [Fact]
    public void StrSplitSplitsOnTheWholeSeparator()
    {
        // The colon in "a:b" survives, so only the whole "://" splits.
        Assert.Equal(new[] { "https", "vpn.example/a:b" }, "https://vpn.example/a:b".strSplit("://"));
        Assert.Equal(new[] { "no separator" }, "no separator".strSplit("://"));
    }

    [Fact]
    public void ServerRemainingCapacityIsPercentLeftAndZeroWithoutLimit()
    {
        ServerData server = new ServerData() { con_cnt = "30", connect_limit = "120" };
        // 30 of 120 in use leaves 90, which is 75 percent; a non-numeric limit gives 0.
        Assert.Equal(75, server.ProgressValue);
        server.connect_limit = "none";
        Assert.Equal(0, server.ProgressValue);
        server.SetValues(new ServerData() { connect_limit = "120", con_cnt = "60" });
        Assert.Equal(50, server.ProgressValue);
    }

    [Fact]
    public void MyInfoCountsDaysLeftAndDevices()
    {
        MyInfoType info = new MyInfoType() { device_max_cnt = "3", device_cnt = "x" };
        info.m_expire_datetime = DateTime.Now.AddDays(2.5).ToString("yyyy-MM-dd HH:mm:ss");
        // An expiry 2.5 days ahead reads "3", so a part day counts as a whole.
        Assert.Equal("3", info.RemainingDT);
        info.m_expire_datetime = "0000-00-00 00:00:00";
        Assert.Equal("3", info.RemainingDT);
        Assert.Equal(3, info.GetDeviceMaxCnt());
        // Non-numeric or empty counts come back as 0.
        Assert.Equal(0, info.GetDeviceCnt());
        info.device_max_cnt = "";
        Assert.Equal(0, info.GetDeviceMaxCnt());
    }

    [Fact]
    public void PlansAndPaymentsShowTheNameAndPriceOfTheLanguage()
    {
        string lang = APIHelper.ParamLANG;
        try
        {
            ChargeData plan = new ChargeData() { name = "한달", name_en = "Month", price_kr = "9900", price_en = "9" };
            PaymentInfoData payment = new PaymentInfoData() { name = "한달", name_jp = "一か月", price_kr = "9900", price_jp = "abc" };
            APIHelper.ParamLANG = "US";
            plan.SetDisplayName();
            plan.SetDisplayPrice();
            Assert.Equal("Month", plan.DisplayName);
            Assert.Equal(9, plan.DisplayPrice);

            APIHelper.ParamLANG = "JP";
            payment.SetDisplayParams();
            Assert.Equal("一か月", payment.DisplayName);
            // Under "JP" the Japanese name is picked, a non-numeric price gives 0 and the unit is
            // the yen sign.
            Assert.Equal(0, payment.DisplayPrice);
            Assert.Equal("¥", payment.DisplayPriceUnit);

            APIHelper.ParamLANG = "DE";
            plan.SetDisplayPrice();
            payment.SetDisplayParams();
            // For "DE" the plan's price is 0 and the payment still shows the Japanese name.
            Assert.Equal(0, plan.DisplayPrice);
            Assert.Equal("一か月", payment.DisplayName);
        }
        finally
        {
            APIHelper.ParamLANG = lang;
        }
    }

    [Fact]
    public void BoardEntriesKeepParagraphTextAndShortDates()
    {
        string lang = APIHelper.ParamLANG;
        try
        {
            APIHelper.ParamLANG = "KR";
            FAQData faq = new FAQData() { title = "결제", contents = "&lt;p&gt;첫 줄&lt;/p&gt;&lt;div&gt;x&lt;/div&gt;&lt;p&gt;A &amp;amp; B&lt;/p&gt;", regdate = "2020-03-05 10:00:00" };
            faq.Initialize();
            Assert.Equal("결제", faq.DisplayTitle);
            // Only p element text is kept, paragraphs joined by CRLF, and escaped markup is
            // decoded until the doubled ampersand is a single &.
            Assert.Equal("첫 줄\r\nA & B", faq.DisplayContent);
            Assert.Equal("2020.03.05", faq.regdate);

            NoticeData notice = new NoticeData() { title = "공지", contents = "<p>점검</p><img src=\"/up/a.png\">", regdate = "not a date" };
            notice.Initialize();
            Assert.Equal("점검", notice.DisplayContent);
            // DetailContent keeps the raw markup; the img src becomes ImagePath under the service
            // host.
            Assert.Equal("<p>점검</p><img src=\"/up/a.png\">", notice.DetailContent);
            Assert.True(notice.IsImage);
            Assert.Equal(APIHelper.GetServiceHost("") + "/up/a.png", notice.ImagePath);
            // An unparseable regdate is left as it was.
            Assert.Equal("not a date", notice.regdate);

            QnaData waiting = new QnaData() { title = "질문", contents = "내용", reply = " ", reply_date = "2021-01-02" };
            waiting.Initialize();
            Assert.False(waiting.IsAnswer);
            // A whitespace-only reply counts as unanswered and is replaced by a waiting message.
            Assert.Equal("대기중인 문의입니다.", waiting.reply);
            Assert.Equal("2021.01.02", waiting.reply_date);
            QnaData answered = new QnaData() { reply = "답변" };
            answered.Initialize();
            Assert.True(answered.IsAnswer);

            BoardItemData post = Newtonsoft.Json.JsonConvert.DeserializeObject<BoardItemData>("{\"m_name\":null,\"b_hits\":\"3\"}");
            // A null m_name becomes a placeholder name when deserialized.
            Assert.Equal("이름없음", post.m_name);
            Assert.Equal("3", post.b_hits);
        }
        finally
        {
            APIHelper.ParamLANG = lang;
        }
    }
}
