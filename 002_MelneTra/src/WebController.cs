/*
 * Static HTTP helpers built on HttpWebRequest: synchronous and async GET and POST calls that
 * return the response text, a file download, a multipart upload, and local and public IP lookups.
 * Each request helper builds a request, attaches the caller's CookieContainer so that cookies set
 * by responses carry over to later calls sharing it, copies a header dictionary onto typed
 * properties or the header collection, then decodes the body. Most failures are caught and become
 * an empty string or false, logged to Debug output or, in POST and POST2, to a file. Several
 * helpers change process-wide ServicePointManager settings, which affect every later request in
 * the process.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

/// <summary>
/// WebController의 요약 설명입니다.
/// </summary>
public class WebController
{
    public WebController()
    {
    }

    /// <summary>
    /// Streams the response body into fileName and returns true, or returns false on a non-accepted
    /// status or any exception. File.Create replaces an existing file of that name.
    /// </summary>
    public static bool DownloadRemoteFile(string uri, string fileName)
    {
        try
        {
            System.Net.HttpWebRequest myRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
            // At most four redirects are followed, and response headers are limited to 4 KB, since
            // this property is measured in kilobytes.
            myRequest.MaximumAutomaticRedirections = 4;
            myRequest.MaximumResponseHeadersLength = 4;
            myRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;

            System.Net.HttpWebResponse myResponse = (System.Net.HttpWebResponse)myRequest.GetResponse();

            // HTTP error statuses such as 404 or 500 make GetResponse throw a WebException, so
            // they end in the catch below; 301 and 302 responses are accepted here along with 200.
            if (myResponse.StatusCode == System.Net.HttpStatusCode.OK || myResponse.StatusCode == System.Net.HttpStatusCode.MovedPermanently || myResponse.StatusCode == System.Net.HttpStatusCode.Found)
            {
                using (System.IO.Stream input = myResponse.GetResponseStream())
                {
                    using (System.IO.Stream output = System.IO.File.Create(fileName))
                    {
                        byte[] buffer = new byte[4096];

                        int bytesRead;
                        // The do-while loop also performs the final zero-length write after the
                        // end of the stream is reached, which leaves the file unchanged.
                        do
                        {
                            bytesRead = input.Read(buffer, 0, buffer.Length);
                            output.Write(buffer, 0, bytesRead);
                        } while (bytesRead != 0);
                    }
                }

                return true;
            }

            return false;
        }
        catch (Exception ex)
        {
            // Any failure, including a failed file create, is reduced to false, with the details
            // written only to Debug output.
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return false;
        }



    }

    /// <summary>
    /// Sends a GET request and returns the decoded body. On any failure or cancellation it returns
    /// an empty string, so callers cannot tell an empty body from an error. The encoding defaults
    /// to UTF-8.
    /// </summary>
    public async static Task<string> ReqeustGetAsync(string ServiceUrl, System.Net.CookieContainer cookies = null, Encoding enCoding = null, Dictionary<string, string> HeaderDatas = null, CancellationToken cts = default)
    {
        string ReturnData = string.Empty;
        enCoding = enCoding ?? Encoding.UTF8;

        try
        {
            System.Net.HttpWebRequest Request = null;


            Request = System.Net.WebRequest.Create(ServiceUrl) as System.Net.HttpWebRequest;
            Request.Method = "GET";

            Request.ContentType = "application/x-www-form-urlencoded";
            if (cookies != null)
            {
                Request.CookieContainer = cookies;
            }

            // Host, User-Agent, Accept and Content-Type are restricted headers that HttpWebRequest
            // only accepts through its properties, so they are routed there; every other key goes
            // to Headers.Add, which throws for any other restricted name, and that exception ends
            // in the catch below with an empty result.
            if (HeaderDatas != null)
            {
                foreach (KeyValuePair<string, string> header in HeaderDatas)
                {
                    if (header.Key.Equals("Host")) Request.Host = HeaderDatas["Host"];
                    else if (header.Key.Equals("User-Agent")) Request.UserAgent = HeaderDatas["User-Agent"];
                    else if (header.Key.Equals("Accept")) Request.Accept = HeaderDatas["Accept"];
                    else if (header.Key.Equals("Content-Type")) Request.ContentType = HeaderDatas["Content-Type"];
                    else Request.Headers.Add(header.Key, header.Value);
                }

            }


            // Cancelling the token aborts the request, which makes the pending GetResponseAsync or
            // body read throw; that exception is caught below. The registration is disposed once
            // the body has been read, so a later cancel has no effect.
            using (cts.Register(() => Request.Abort(), useSynchronizationContext: false))
            {
                using (var response = await Request.GetResponseAsync() as System.Net.HttpWebResponse)
                {
                    using (var responseStream = response.GetResponseStream())
                    {
                        // Passing true lets a byte order mark in the response override enCoding.
                        using (var reader = new StreamReader(responseStream, enCoding, true))
                        {
                            ReturnData = await reader.ReadToEndAsync();
                            return ReturnData;
                        }
                    }
                }
            }

        }
        catch (ThreadAbortException)
        {
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ServiceUrl + " | " + ex.ToString());
        }


        // Reached only after an exception, so ReturnData is still the empty string.
        return ReturnData;
    }

    /// <summary>
    /// Sends PostData as a POST body and returns the decoded response, or an empty string on
    /// failure or cancellation. A Dictionary becomes form fields, while a JObject or a string is
    /// sent as its ToString text; any other type gives an empty body.
    /// </summary>
    public async static Task<string> ReqeustPostAsync(Object PostData, string ServiceUrl, System.Net.CookieContainer cookies = null, Encoding enCoding = null, Dictionary<string, string> HeaderDatas = null, CancellationToken cts = default)
    {
        // This is process-wide and raises the per-host connection limit for ServicePoints created
        // after this call.
        ServicePointManager.DefaultConnectionLimit = 600000;
        enCoding = enCoding ?? Encoding.UTF8;

        string ReturnData = string.Empty;
        try
        {
            string ContentsBody = string.Empty;
            if (PostData is Dictionary<string, string>)
            {
                // Keys and values are concatenated without URL encoding, and a trailing '&' is
                // kept: {a:"1", b:"2"} becomes "a=1&b=2&".
                foreach (string key in (PostData as Dictionary<string, string>).Keys) ContentsBody += key + "=" + (PostData as Dictionary<string, string>)[key] + "&";
            }
            else if (PostData is JObject)
            {
                ContentsBody = PostData.ToString();
            }
            else if (PostData is string)
            {
                ContentsBody = PostData.ToString();
            }

            System.Net.HttpWebRequest Request = System.Net.WebRequest.Create(ServiceUrl) as System.Net.HttpWebRequest;
            // The body is always UTF-8; enCoding only controls how the response is decoded.
            // ContentLength must equal these bytes, so it is set from data.Length.
            byte[] data = Encoding.UTF8.GetBytes(ContentsBody);

            Request.Method = "POST";
            Request.ContentLength = data.Length;
            Request.ContentType = "application/x-www-form-urlencoded";
            if (cookies != null)
                Request.CookieContainer = cookies;

            if (HeaderDatas != null)
            {
                foreach (KeyValuePair<string, string> header in HeaderDatas)
                {
                    if (header.Key.Equals("Host")) Request.Host = HeaderDatas["Host"];
                    else if (header.Key.Equals("User-Agent")) Request.UserAgent = HeaderDatas["User-Agent"];
                    else if (header.Key.Equals("Accept")) Request.Accept = HeaderDatas["Accept"];
                    else if (header.Key.Equals("Content-Type")) Request.ContentType = HeaderDatas["Content-Type"];
                    else Request.Headers.Add(header.Key, header.Value);
                }

            }

            // GetRequestStream and the write run synchronously, so this registration lets a cancel
            // abort a blocked connect or upload.
            using (cts.Register(() => Request.Abort(), useSynchronizationContext: false))
            {
                using (var stream = Request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }

            using (cts.Register(() => Request.Abort(), useSynchronizationContext: false))
            {
                using (var response = await Request.GetResponseAsync() as System.Net.HttpWebResponse)
                {
                    using (var responseStream = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(responseStream, enCoding, true))
                        {
                            ReturnData = await reader.ReadToEndAsync();
                            return ReturnData;
                        }
                    }
                }
            }

        }
        catch (ThreadAbortException)
        {
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ServiceUrl + " | " + ex.ToString());
        }


        return ReturnData;
    }
    /// <summary>
    /// Async GET that returns the body, or an empty string on failure or cancellation. Unlike
    /// ReqeustGetAsync there are no defaults: enCoding must be non-null because StreamReader
    /// rejects null, and that exception would end in an empty result.
    /// </summary>
    public async static Task<string> ReqeustForGet(string ServiceUrl, System.Net.CookieContainer Cookies, Encoding enCoding, Dictionary<string, string> HeaderDatas, CancellationToken cancellationToken)
    {
        ServicePointManager.DefaultConnectionLimit = 600000;

        string ReturnData = string.Empty;
        try
        {

            System.Net.HttpWebRequest Request = System.Net.WebRequest.Create(ServiceUrl) as System.Net.HttpWebRequest;

            Request.Method = "GET";
            Request.ContentType = "application/x-www-form-urlencoded";
            if (Cookies != null)
                Request.CookieContainer = Cookies;

            if (HeaderDatas != null)
            {
                foreach (KeyValuePair<string, string> header in HeaderDatas)
                {
                    if (header.Key.Equals("Host")) Request.Host = HeaderDatas["Host"];
                    else if (header.Key.Equals("User-Agent")) Request.UserAgent = HeaderDatas["User-Agent"];
                    else if (header.Key.Equals("Accept")) Request.Accept = HeaderDatas["Accept"];
                    else if (header.Key.Equals("Content-Type")) Request.ContentType = HeaderDatas["Content-Type"];
                    else Request.Headers.Add(header.Key, header.Value);
                }

            }

            // Only this await is asynchronous; the body below is read with blocking Read calls.
            using (var response = await Request.GetResponseAsync() as System.Net.HttpWebResponse)
            {
                using (var stream = response.GetResponseStream())
                {
                    int bytesRead;
                    byte[] buffer = new byte[4096];
                    var content = new MemoryStream();
                    // Cancellation is checked once per 4 KB chunk and only after the response has
                    // started arriving. A cancel then returns "" and discards what was read; a
                    // cancel while waiting for the response has no effect.
                    while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            Console.WriteLine("Cancellation requested.");
                            return "";
                        }
                        content.Write(buffer, 0, bytesRead);
                    }
                    // The whole body is buffered first, so the position must be rewound to 0, or
                    // ReadToEnd would start at the end and return nothing.
                    content.Position = 0;
                    var reader = new StreamReader(content, enCoding, true);
                    ReturnData = reader.ReadToEnd();
                }
            }


        }
        catch (ThreadAbortException)
        {
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ServiceUrl + " | " + ex.ToString());
        }


        return ReturnData;
    }


    /// <summary>
    /// Synchronous GET returning the decoded body, or an empty string on any failure. The timeout
    /// defaults to 600000 ms, which is ten minutes.
    /// </summary>
    public static string GET(string url, System.Net.CookieContainer cookies = null, Encoding en_type = null, string Referer = null, Dictionary<string, string> headers = null, int timeout = 600000)
    {
        en_type = en_type ?? Encoding.UTF8;
        try
        {
            System.Net.HttpWebRequest Request = null;
            System.Net.WebResponse rep = null;

            Request = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
            Request.Method = "GET";
            Request.ContentType = "application/x-www-form-urlencoded";
            Request.Timeout = timeout;
            if (cookies != null)
                Request.CookieContainer = cookies;
            if (Referer != null)
                Request.Referer = Referer;

            if (headers != null)
            {
                // Unlike the other helpers, this version only recognises a fixed list of header
                // names; keys outside the list are silently ignored rather than added.
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (header.Key.Equals("Host")) Request.Host = headers["Host"];
                    if (header.Key.Equals("User-Agent")) Request.UserAgent = headers["User-Agent"];
                    if (header.Key.Equals("Accept")) Request.Accept = headers["Accept"];
                    if (header.Key.Equals("Content-Type")) Request.ContentType = headers["Content-Type"];
                    if (header.Key.Equals("X-Requested-With")) Request.Headers.Add("X-Requested-With", headers["X-Requested-With"]);
                    if (header.Key.Equals("X-CSRFToken")) Request.Headers.Add("X-CSRFToken", headers["X-CSRFToken"]);
                    if (header.Key.Equals("X-Instagram-AJAX")) Request.Headers.Add("X-Instagram-AJAX", headers["X-Instagram-AJAX"]);
                    if (header.Key.Equals("X-IG-App-ID")) Request.Headers.Add("X-IG-App-ID", headers["X-IG-App-ID"]);
                    if (header.Key.Equals("Accept-Encoding")) Request.Headers.Add("Accept-Encoding", headers["Accept-Encoding"]);
                    if (header.Key.Equals("Accept-Language")) Request.Headers.Add("Accept-Language", headers["Accept-Language"]);
                    if (header.Key.Equals("Authorization")) Request.Headers.Add("Authorization", headers["Authorization"]);
                }

            }



            rep = Request.GetResponse();

            WebHeaderCollection repHeaders = rep.Headers;

            // Only for this exact URL, every response header value is scanned for wp_api and
            // wp_api_sec tokens, which are added as cookies for public-api.wordpress.com. cookies
            // must be non-null here, or the Add call throws and the method returns an empty
            // string.
            if (url.Equals("https://public-api.wordpress.com/wp-admin/rest-proxy/?v=2.0"))
            {
                foreach (string headerKey in repHeaders.AllKeys)
                {
                    string headerData = string.Empty;
                    foreach (string headerValue in repHeaders.GetValues(headerKey))
                    {
                        // The "wp_api=" test does not match "wp_api_sec=", because "_sec" follows
                        // "wp_api" there instead of "=", so each token fills only its own cookie.
                        // The value is element [1] of strSplit on the marker, trimmed and cut at
                        // the first ';'.
                        if (headerValue.Contains("wp_api="))
                            cookies.Add(new Uri("https://public-api.wordpress.com"), new Cookie("wp_api", headerValue.strSplit("wp_api=")[1].Trim().Split(';')[0]));

                        if (headerValue.Contains("wp_api_sec="))
                            cookies.Add(new Uri("https://public-api.wordpress.com"), new Cookie("wp_api_sec", headerValue.strSplit("wp_api_sec=")[1].Trim().Split(';')[0]));
                    }
                }
            }

            System.IO.Stream responseStream = rep.GetResponseStream();
            using (System.IO.StreamReader reader = new System.IO.StreamReader(responseStream, en_type, true))
                return reader.ReadToEnd();

        }
        catch (ThreadAbortException)
        {
            return string.Empty;
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(url + " | " + ex.ToString());
            return string.Empty;
        }
    }



    /// <summary>
    /// Returns the first IPv4 address that DNS lists for this machine's host name, or an empty
    /// string when there is none. On hosts with several adapters, the result depends on the order
    /// DNS returns. DNS exceptions are not caught here.
    /// </summary>
    public static string GetLocalIP()
    {
        string localIP = string.Empty;
        IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
        foreach (IPAddress ip in host.AddressList)
        {
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                localIP = ip.ToString();
                break;
            }
        }

        return localIP;
    }

    /// <summary>
    /// Same lookup as GetLocalIP, but returns the IPAddress itself, or null when no IPv4 address is
    /// listed.
    /// </summary>
    public static IPAddress GetLocalIPAddress()
    {
        IPAddress localIP = null;
        IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
        foreach (IPAddress ip in host.AddressList)
        {
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                return ip;
            }
        }

        return localIP;
    }




    /// <summary>
    /// Finds the public IPv4 address by running nslookup through a hidden cmd process and parsing
    /// its text output. It returns an empty string if any parsing step fails or an exception
    /// occurs. There is no await, so the whole call runs synchronously on the caller's thread.
    /// </summary>
    public async static Task<string> GetPublicIP(CancellationTokenSource cts)
    {
        try
        {

            string Command = "nslookup myip.opendns.com resolver1.opendns.com";
            ProcessStartInfo cmd = new ProcessStartInfo();
            cmd.FileName = "cmd";
            cmd.Verb = "runas";
            cmd.WindowStyle = ProcessWindowStyle.Hidden;
            cmd.CreateNoWindow = true;
            cmd.UseShellExecute = false;
            cmd.RedirectStandardOutput = true;
            cmd.RedirectStandardInput = true;
            cmd.RedirectStandardError = true;

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.EnableRaisingEvents = false;
            process.StartInfo = cmd;
            process.Start();

            // Closing standard input after the command makes cmd reach end of input and exit,
            // which lets the following ReadToEnd and WaitForExit return.
            process.StandardInput.WriteLine(Command + System.Environment.NewLine);
            process.StandardInput.Close();
            string resultValue = process.StandardOutput.ReadToEnd().Trim();
            process.WaitForExit();
            process.Close();
            // The echoed command line also contains myip.opendns.com, so it is removed first;
            // otherwise the split below would land on the echo instead of the answer.
            resultValue = resultValue.Replace(Command, "").Trim();

            Debug.WriteLine("0 resultValue::" + resultValue);

            // Each step keeps only the text after a marker, or becomes "" so that every later step
            // also yields "": the text after the queried name, then after its "Address:" label,
            // then up to the first carriage return. If no "\r" follows the address, the result is
            // empty.
            resultValue = resultValue.Contains("myip.opendns.com") ? resultValue.strSplit("myip.opendns.com")[1].Trim() : "";
            Debug.WriteLine("1 resultValue::" + resultValue);
            resultValue = resultValue.Contains("Address:") ? resultValue.strSplit("Address:")[1].Trim() : "";
            Debug.WriteLine("2 resultValue::" + resultValue);
            resultValue = resultValue.Contains("\r") ? resultValue.strSplit("\r")[0].Trim() : "";
            Debug.WriteLine("3 resultValue::" + resultValue);

            return resultValue;
        }
        catch (ThreadAbortException)
        {
            return string.Empty;
        }
        catch (Exception ex)
        {
            return string.Empty;
        }


    }

    /// <summary>
    /// Posts a multipart/form-data body and returns the response text. The in-memory images come
    /// first, each named photo.jpg with an octet-stream type, then the files read from disk, then
    /// the plain fields. A 400 response still returns its body; other failures show message boxes
    /// and return "".
    /// </summary>
    public static string IMGUploader(string url, Dictionary<string, string> values, System.Net.CookieContainer cookies, Dictionary<string, string> headers, Dictionary<string, byte[]> img = null, Dictionary<string, string> files = null)
    {
        string resultValue = "";
        try
        {
            // The boundary comes from the current tick count in hex, so it changes between calls.
            // Each part starts with startBoundary, whose leading CRLF also ends the previous
            // part's content. endBoundary adds the closing "--".
            string boundary = "----WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");
            byte[] startBoundary = Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
            byte[] endBoundary = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            byte[] prefix = Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);

            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Method = "POST";
            request.KeepAlive = true;
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;

            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    // Content-Type is not mapped here because it is set above with the boundary
                    // that frames every part written below.
                    if (header.Key.Equals("Host")) request.Host = headers["Host"];
                    else if (header.Key.Equals("User-Agent")) request.UserAgent = headers["User-Agent"];
                    else if (header.Key.Equals("Accept")) request.Accept = headers["Accept"];
                    else if (header.Key.Equals("Referer")) request.Referer = headers["Referer"];
                    else request.Headers.Add(header.Key, header.Value);
                }
            }


            if (cookies != null)
                request.CookieContainer = cookies;


            // Stream to which the body of the request is written
            Stream requestStream = request.GetRequestStream();


            if (img != null)
            {
                foreach (string keyName in img.Keys)
                {

                    string formItem = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n", keyName, "photo.jpg");
                    var formItemBytes = Encoding.UTF8.GetBytes(formItem);


                    requestStream.Write(startBoundary, 0, startBoundary.Length);
                    requestStream.Write(formItemBytes, 0, formItemBytes.Length);
                    requestStream.Write(img[keyName], 0, img[keyName].Length);
                }

            }

            if (files != null)
            {
                foreach (string keyName in files.Keys)
                {
                    // Paths that do not exist are skipped without error, so the upload goes ahead
                    // without them.
                    if (System.IO.File.Exists(files[keyName]))
                    {

                        int readWroteCount = -1;
                        byte[] buffer = new byte[1024];



                        string fileName = System.IO.Path.GetFileName(files[keyName]);
                        fileName = fileName.Substring(fileName.LastIndexOf('\\') + 1);

                        // The part's MIME type is looked up from the file name's extension through
                        // System.Web.MimeMapping.
                        string formItem = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: " + System.Web.MimeMapping.GetMimeMapping(fileName) + "\r\n\r\n", keyName, fileName);
                        var formItemBytes = Encoding.UTF8.GetBytes(formItem);


                        requestStream.Write(startBoundary, 0, startBoundary.Length);
                        requestStream.Write(formItemBytes, 0, formItemBytes.Length);
                        using (System.IO.FileStream fileStream = new System.IO.FileStream(files[keyName], System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            while ((readWroteCount = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                // write the file data to the Request Stream
                                requestStream.Write(buffer, 0, readWroteCount);
                            }
                            fileStream.Close();
                        }
                    }

                }

            }


            if (values != null)
            {
                foreach (string keyName in values.Keys)
                {
                    // Values are written raw after the header block, with no encoding beyond
                    // UTF-8.
                    string formItem = string.Format("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}", keyName, values[keyName]);
                    var formItemBytes = Encoding.UTF8.GetBytes(formItem);
                    requestStream.Write(startBoundary, 0, startBoundary.Length);
                    requestStream.Write(formItemBytes, 0, formItemBytes.Length);
                }
            }

            // The closing boundary must come last, and the stream must be closed before
            // GetResponse, or the request body is left incomplete.
            requestStream.Write(endBoundary, 0, endBoundary.Length);
            requestStream.Close();

            try
            {
                using (StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8, true))
                {
                    resultValue = reader.ReadToEnd();
                }
            }
            catch (System.Net.WebException ex)
            {
                System.Net.HttpWebResponse httpResponse = (System.Net.HttpWebResponse)ex.Response;
                // The body of a 400 response is returned as the result, so callers can read the
                // server's error text; other error statuses leave the result empty.
                if (httpResponse.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    Stream responseStream = httpResponse.GetResponseStream();

                    StreamReader reader = new StreamReader(responseStream, Encoding.UTF8, true);
                    resultValue = reader.ReadToEnd();
                }
            }

        }
        catch (Exception ex)
        {
            // Both boxes show the full exception text and then a fixed user-facing message.
            MessageBox.Show(ex.ToString());


            MessageBox.Show("이미지파일 업로드에 실패하였습니다. 잠시 후 다시 시도해주세요.");
        }

        return resultValue;
    }


    /// <summary>
    /// Synchronous POST with the same body rules as ReqeustPostAsync, returning the decoded body.
    /// encoding must be non-null. It also sets process-wide connection and TLS settings on every
    /// call.
    /// </summary>
    public static string RequestForPost(object PostData, string ServiceUrl, System.Net.CookieContainer Cookies, Encoding encoding, Dictionary<string, string> HeaderDatas, CancellationToken cancellationToken)
    {
        ServicePointManager.DefaultConnectionLimit = 600000;

        // Sets the allowed protocols for the whole process to TLS 1.0, 1.1 and 1.2, replacing any
        // earlier setting.
        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls |
                System.Net.SecurityProtocolType.Tls11 |
                System.Net.SecurityProtocolType.Tls12;
        string ReturnData = string.Empty;
        try
        {

            string PostDataString = string.Empty;
            if (PostData is Dictionary<string, string>)
            {
                foreach (string key in (PostData as Dictionary<string, string>).Keys) PostDataString += key + "=" + (PostData as Dictionary<string, string>)[key] + "&";
            }
            else if (PostData is JObject)
            {
                PostDataString = PostData.ToString();
            }
            else if (PostData is string)
            {
                PostDataString = PostData.ToString();
            }
            System.Net.HttpWebRequest Request = System.Net.WebRequest.Create(ServiceUrl) as System.Net.HttpWebRequest;
            byte[] data = Encoding.UTF8.GetBytes(PostDataString);

            Request.Method = "POST";
            Request.ContentLength = data.Length;
            Request.ContentType = "application/x-www-form-urlencoded";
            if (Cookies != null)
                Request.CookieContainer = Cookies;

            if (HeaderDatas != null)
            {
                foreach (KeyValuePair<string, string> header in HeaderDatas)
                {
                    if (header.Key.Equals("Host")) Request.Host = HeaderDatas["Host"];
                    else if (header.Key.Equals("User-Agent")) Request.UserAgent = HeaderDatas["User-Agent"];
                    else if (header.Key.Equals("Accept")) Request.Accept = HeaderDatas["Accept"];
                    else if (header.Key.Equals("Content-Type")) Request.ContentType = HeaderDatas["Content-Type"];
                    else Request.Headers.Add(header.Key, header.Value);
                }

            }

            using (var stream = Request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }

            using (System.Net.WebResponse response = Request.GetResponse())
            {
                // Get the stream that is used to read the body of the response.
                using (Stream responseStream = response.GetResponseStream())
                {
                    int bytesRead;
                    byte[] buffer = new byte[4096];
                    var content = new MemoryStream();
                    while ((bytesRead = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // A cancel is noticed only between 4 KB chunks of the response. It returns
                        // ReturnData, which is still empty at that point, so partial data is
                        // dropped.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            Console.WriteLine("Cancellation requested.");
                            return ReturnData;
                        }
                        content.Write(buffer, 0, bytesRead);
                    }
                    content.Position = 0;
                    var reader = new StreamReader(content, encoding, true);
                    ReturnData = reader.ReadToEnd();
                }
            }



        }
        catch (ThreadAbortException)
        {
        }
        catch (System.Net.WebException ex)
        {
            // Every WebException, including HTTP error statuses and aborted connections, yields an
            // empty string without any logging.
            if (cancellationToken.IsCancellationRequested)
            {
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ServiceUrl + " | " + ex.ToString());
        }


        return ReturnData;
    }


    /// <summary>
    /// Synchronous POST with optional Referer, cookies, encoding (UTF-8 by default) and a timeout
    /// of 600000 ms. Success returns the trimmed body. An HTTP error returns the server's untrimmed
    /// error body, and other failures return "".
    /// </summary>
    public static string POST(object POSTDATA, string url, string Referer = null, System.Net.CookieContainer cookies = null, Encoding encoding = null, Dictionary<string, string> headers = null, int Timeout = 600000)
    {
        encoding = encoding ?? Encoding.UTF8;
        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls |
                System.Net.SecurityProtocolType.Tls11 |
                System.Net.SecurityProtocolType.Tls12;

        string ResultValue = string.Empty;

        try
        {
            string PostData = string.Empty;
            if (POSTDATA is Dictionary<string, string>)
            {
                foreach (string key in (POSTDATA as Dictionary<string, string>).Keys) PostData += key + "=" + (POSTDATA as Dictionary<string, string>)[key] + "&";
            }
            else if (POSTDATA is JObject)
            {
                PostData = POSTDATA.ToString();
            }
            else if (POSTDATA is string)
            {
                PostData = POSTDATA.ToString();
            }

            System.Net.HttpWebRequest request = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
            System.Net.WebResponse response = null;
            byte[] buffer = Encoding.UTF8.GetBytes(PostData);

            request.Timeout = Timeout;

            request.Method = "POST";
            if (Referer != null)
                request.Referer = Referer;

            request.ContentLength = buffer.Length;
            request.ContentType = "application/x-www-form-urlencoded";
            if (cookies != null)
                request.CookieContainer = cookies;


            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (header.Key.Equals("Host")) request.Host = headers["Host"];
                    else if (header.Key.Equals("User-Agent")) request.UserAgent = headers["User-Agent"];
                    else if (header.Key.Equals("Accept")) request.Accept = headers["Accept"];
                    else if (header.Key.Equals("Content-Type")) request.ContentType = headers["Content-Type"];
                    else request.Headers.Add(header.Key, header.Value);
                }

            }


            using (var stream = request.GetRequestStream())
            {
                stream.Write(buffer, 0, buffer.Length);
            }

            response = request.GetResponse();

            Stream responseStream = response.GetResponseStream();
            using (StreamReader reader = new StreamReader(responseStream, encoding, true))
                ResultValue = reader.ReadToEnd().Trim();


        }
        catch (ThreadAbortException)
        {
            ResultValue = string.Empty;
        }
        catch (WebException webException)
        {
            // Failures are logged to StartupPath\Exception with a file named to the second, so two
            // failures in the same second share a file and the later one overwrites it. The
            // Exception folder must already exist; otherwise WriteAllText throws out of this catch
            // block.
            File.WriteAllText(System.Windows.Forms.Application.StartupPath + @"\Exception\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", "CONNECT::" + webException.ToString());

            // Response is null when no HTTP response arrived, for example on DNS or connect
            // failures, so only real HTTP errors return a body.
            HttpWebResponse response = (HttpWebResponse)webException.Response;

            if (response != null)
            {
                Stream responseStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(responseStream, encoding, true);
                ResultValue = reader.ReadToEnd();
            }
            else
                ResultValue = string.Empty;
        }
        catch (Exception ex)
        {
            File.WriteAllText(System.Windows.Forms.Application.StartupPath + @"\Exception\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", "CONNECTEX::" + ex.ToString());
            ResultValue = string.Empty;
        }

        return ResultValue;
    }

    /// <summary>
    /// Works like POST, but encoding has no default and must be non-null, the timeout is fixed at
    /// 600000 ms, and the TLS setting differs.
    /// </summary>
    public static string POST2(object POSTDATA, string url, string Referer, System.Net.CookieContainer cookieContainer, Encoding encoding, Dictionary<string, string> headers)
    {
        string ResultValue = "";

        try
        {
            string PostData = string.Empty;
            if (POSTDATA is Dictionary<string, string>)
            {
                foreach (string key in (POSTDATA as Dictionary<string, string>).Keys) PostData += key + "=" + (POSTDATA as Dictionary<string, string>)[key] + "&";
            }
            else if (POSTDATA is JObject)
            {
                PostData = POSTDATA.ToString();
            }
            else if (POSTDATA is string)
            {
                PostData = POSTDATA.ToString();
            }



            // Sets the process-wide protocol list to TLS 1.1 and 1.2 only. TLS 1.0 is then
            // disabled for every later request in the process, including those from helpers that
            // do not set it themselves.
            System.Net.ServicePointManager.SecurityProtocol =
    SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;


            System.Net.HttpWebRequest request = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
            System.Net.WebResponse response = null;
            byte[] buffer = Encoding.UTF8.GetBytes(PostData);


            request.Timeout = 600000;

            request.Method = "POST";
            if (Referer != null)
                request.Referer = Referer;

            request.ContentLength = buffer.Length;
            request.ContentType = "application/x-www-form-urlencoded";
            if (cookieContainer != null)
                request.CookieContainer = cookieContainer;


            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (header.Key.Equals("Host")) request.Host = headers["Host"];
                    else if (header.Key.Equals("User-Agent")) request.UserAgent = headers["User-Agent"];
                    else if (header.Key.Equals("Accept")) request.Accept = headers["Accept"];
                    else if (header.Key.Equals("Content-Type")) request.ContentType = headers["Content-Type"];
                    else request.Headers.Add(header.Key, header.Value);
                }

            }


            using (var stream = request.GetRequestStream())
            {
                stream.Write(buffer, 0, buffer.Length);
            }

            response = request.GetResponse();

            Stream responseStream = response.GetResponseStream();
            using (StreamReader reader = new StreamReader(responseStream, encoding, true))
                ResultValue = reader.ReadToEnd().Trim();


        }
        catch (ThreadAbortException)
        {
            ResultValue = string.Empty;
        }
        catch (WebException webException)
        {
            File.WriteAllText(System.Windows.Forms.Application.StartupPath + @"\Exception\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", "CONNECT::" + webException.ToString());

            HttpWebResponse response = (HttpWebResponse)webException.Response;

            if (response != null)
            {
                Stream responseStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(responseStream, encoding, true);
                ResultValue = reader.ReadToEnd();
            }
            else
                ResultValue = string.Empty;
        }
        catch (Exception ex)
        {
            File.WriteAllText(System.Windows.Forms.Application.StartupPath + @"\Exception\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", "CONNECTEX::" + ex.ToString());
            ResultValue = string.Empty;
        }

        return ResultValue;
    }

}
