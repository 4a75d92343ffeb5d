// Stand-in for UpdateModule.exe, the updater that the client starts from its own folder
// (Module_Main.UpdateApplication) with the arguments Method Host ProductName UpdatePath. The
// program is not part of the project and no registry serves it. It downloads the new version,
// waits for the client to end and starts what it downloaded.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;

public static class UpdateModule
{
    public static int Main(string[] args)
    {
        if (args.Length != 4)
        {
            Console.Error.WriteLine("Usage: UpdateModule.exe Method Host ProductName UpdatePath");
            return 2;
        }
        string method = args[0], host = args[1], productName = args[2], updatePath = args[3];
        // UpdatePath is a path on the service's host, unless it is already a whole address.
        string url = updatePath.Contains("://") ? updatePath : method + host + (updatePath.StartsWith("/") ? "" : "/") + updatePath;
        string target = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).AbsolutePath));
        try
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            using (WebClient client = new WebClient())
                client.DownloadFile(url, target);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("The update could not be downloaded from " + url + ": " + ex.Message);
            return 1;
        }
        while (Process.GetProcessesByName(productName).Length > 0)
            Thread.Sleep(500);
        Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
        return 0;
    }
}
