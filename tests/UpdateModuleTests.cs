using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.CSharp;
using Xunit;

public class UpdateModuleTests
{
    [Fact]
    public void DownloadsTheNewVersionFromTheServiceHostAndStartsIt()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        // The new version: a program that leaves a mark beside itself when it starts.
        string setup = Path.Combine(folder, "built.exe");
        CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(
            new CompilerParameters() { GenerateExecutable = true, OutputAssembly = setup },
            "class P { static void Main() { System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, \"started.txt\"), \"\"); } }");
        Assert.False(built.Errors.HasErrors);

        int port = WebControllerTests.FreePort();
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task<string> served = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] file = File.ReadAllBytes(setup);
                context.Response.OutputStream.Write(file, 0, file.Length);
                context.Response.Close();
                return context.Request.Url.AbsolutePath;
            });

            string downloads = Path.Combine(folder, "downloads");
            Directory.CreateDirectory(downloads);
            ProcessStartInfo start = new ProcessStartInfo("mono", "UpdateModule.exe http:// 127.0.0.1:" + port + " NoSuchClientRunning /update/MelneTraSetup.exe")
            {
                UseShellExecute = false,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };
            start.EnvironmentVariables["TMPDIR"] = downloads;
            using (Process updater = Process.Start(start))
                Assert.True(updater.WaitForExit(60000));

            Assert.Equal("/update/MelneTraSetup.exe", served.Result);
            string mark = Path.Combine(downloads, "started.txt");
            for (int i = 0; i < 100 && !File.Exists(mark); i++) Thread.Sleep(200);
            Assert.True(File.Exists(Path.Combine(downloads, "MelneTraSetup.exe")));
            Assert.True(File.Exists(mark));
        }
    }
}
