/*
 * Tests the client's WebController against a local HttpListener on a free loopback port. Exchange
 * starts a background task that serves one request, records its method, query, body and TOKEN_ID
 * cookie, and answers with a fixed JSON reply. Meanwhile the request under test runs on the
 * calling thread, and each test compares both the returned text and what the server saw.
 */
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
                // Fields are joined by single spaces, so an empty query or body shows as two
                // spaces in a row.
                string seen = context.Request.HttpMethod + " " + context.Request.Url.Query + " " + body + " cookie:" + (token == null ? "" : token.Value);
                byte[] reply = Encoding.UTF8.GetBytes(Reply);
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
                return seen;
            });
            // The call runs on this thread while the task waits in GetContext; the 20-second wait
            // keeps a request that never arrives from hanging the test.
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
        // The form is sent as key=value pairs in insertion order, each followed by &, with an
        // empty query.
        Assert.Equal("POST  LANG=KR&uniq=dev-1& cookie:abc123", post[1]);

        string[] get = Exchange(url => WebController.GET(url + "?LANG=KR", cookies: Session(url)));
        Assert.Equal(Reply, get[0]);
        Assert.Equal("GET ?LANG=KR  cookie:abc123", get[1]);

        string[] text = Exchange(url => WebController.POST("id=a&conn=PC", url));
        // Without a cookie container no TOKEN_ID is sent, leaving cookie: empty.
        Assert.Equal("POST  id=a&conn=PC cookie:", text[1]);

        string[] session = Exchange(url => WebController.ReqeustForGet(url + "?LANG=KR", Session(url), Encoding.UTF8, null, CancellationToken.None).Result);
        Assert.Equal(Reply, session[0]);
        Assert.Equal("GET ?LANG=KR  cookie:abc123", session[1]);
    }

    [Fact]
    public void PostGivesUpAfterItsTimeout()
    {
        // A failed POST is logged in the Exception folder that the client makes at its start.
        string folder = System.Windows.Forms.Application.StartupPath + @"\Exception";
        // The folder is removed afterwards only if this test created it.
        bool made = !Directory.Exists(folder);
        Directory.CreateDirectory(folder);
        int port = FreePort();
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            // Nothing ever reads or answers the request, so the 1000 ms timeout must end the POST,
            // which then returns empty text.
            listener.Start();
            Task<string> post = Task.Run(() => WebController.POST(Form(), "http://127.0.0.1:" + port + "/api", Timeout: 1000));
            bool ended = post.Wait(TimeSpan.FromSeconds(20));
            if (made) Directory.Delete(folder, true);
            Assert.True(ended);
            Assert.Equal("", post.Result);
        }
    }

    [Fact]
    public void DownloadReplacesALongerFile()
    {
        string path = Path.GetTempFileName();
        // The file starts twice as long as the reply, so matching the reply exactly afterwards
        // shows the old content was cut off, not overwritten in place.
        File.WriteAllText(path, new string('x', Reply.Length * 2));
        Assert.Equal("True", Exchange(url => WebController.DownloadRemoteFile(url, path).ToString())[0]);
        Assert.Equal(Reply, File.ReadAllText(path));
        File.Delete(path);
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
        // FreePort's probe has already released the port, so nothing listens there and the failed
        // connection yields empty text instead of an exception.
        Assert.Equal("", WebController.ReqeustGetAsync("http://127.0.0.1:" + FreePort() + "/versionchk", cts: cts.Token).Result);
    }

    public static int FreePort()
    {
        // Binding to port 0 lets the system choose an unused port, which is read back and then
        // released for the caller.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static CookieContainer Session(string url)
    {
        CookieContainer cookies = new CookieContainer();
        // The cookie is tied to the request URL so the container sends it with requests to that
        // host.
        cookies.Add(new Uri(url), new Cookie("TOKEN_ID", "abc123"));
        return cookies;
    }

    static Dictionary<string, string> Form()
    {
        return new Dictionary<string, string> { { "LANG", "KR" }, { "uniq", "dev-1" } };
    }
}
