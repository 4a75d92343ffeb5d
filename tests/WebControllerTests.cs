using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class WebControllerTests
{
    const string Reply = "{\"result\":\"Y\",\"message\":\"완료\"}";

    // Answers one request on 127.0.0.1 with Reply; gives back the call's answer and what arrived.
    static string[] Exchange(Func<string, string> call)
    {
        int port = FreePort();
        string url = "http://127.0.0.1:" + port + "/api";
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task<string> received = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                Cookie token = context.Request.Cookies["TOKEN_ID"];
                string seen = context.Request.HttpMethod + " " + context.Request.Url.Query + " " + body + " cookie:" + (token == null ? "" : token.Value);
                byte[] reply = Encoding.UTF8.GetBytes(Reply);
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
                return seen;
            });
            string answer = call(url);
            Assert.True(received.Wait(TimeSpan.FromSeconds(20)));
            return new[] { answer, received.Result };
        }
    }

    [Fact]
    public void PostAndGetSendFormAndSessionCookieAndReturnReply()
    {
        string[] post = Exchange(url => WebController.POST(Form(), url, cookies: Session(url)));
        Assert.Equal(Reply, post[0]);
        Assert.Equal("POST  LANG=KR&uniq=dev-1& cookie:abc123", post[1]);

        string[] get = Exchange(url => WebController.GET(url + "?LANG=KR", cookies: Session(url)));
        Assert.Equal(Reply, get[0]);
        Assert.Equal("GET ?LANG=KR  cookie:abc123", get[1]);
    }

    [Fact]
    public void AsyncRequestsSendFormAndSessionCookieAndReturnReply()
    {
        CancellationTokenSource cts = new CancellationTokenSource();
        string[] post = Exchange(url => WebController.ReqeustPostAsync(Form(), url, cookies: Session(url), cts: cts.Token).Result);
        Assert.Equal(Reply, post[0]);
        Assert.Equal("POST  LANG=KR&uniq=dev-1& cookie:abc123", post[1]);

        string[] get = Exchange(url => WebController.ReqeustGetAsync(url + "?type=WG", cookies: Session(url), cts: cts.Token).Result);
        Assert.Equal(Reply, get[0]);
        Assert.Equal("GET ?type=WG  cookie:abc123", get[1]);
    }

    [Fact]
    public void AsyncGetToRefusingAddressGivesEmptyText()
    {
        CancellationTokenSource cts = new CancellationTokenSource();
        Assert.Equal("", WebController.ReqeustGetAsync("http://127.0.0.1:" + FreePort() + "/versionchk", cts: cts.Token).Result);
    }

    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static CookieContainer Session(string url)
    {
        CookieContainer cookies = new CookieContainer();
        cookies.Add(new Uri(url), new Cookie("TOKEN_ID", "abc123"));
        return cookies;
    }

    static Dictionary<string, string> Form()
    {
        return new Dictionary<string, string> { { "LANG", "KR" }, { "uniq", "dev-1" } };
    }
}
