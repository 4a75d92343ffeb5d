/*
 * Runs the installer add-on's after-install step against a throwaway folder that holds a temp
 * subfolder of cached JSON lists and a copy of the client assembly. It then checks which files the
 * step removes, which it keeps and which it creates.
 */
using System.Collections;
using System.Configuration.Install;
using System.IO;
using Xunit;

public class InstallAddonTests
{
    // Calls the add-on as the installer host does once the files are in place.
    class HostedAddon : InstallAddon.InstallAddon
    {
        /// <summary>
        /// Sets the Context the base class reads and passes the path under the "assemblypath" key,
        /// with forward slashes turned into backslashes as in a Windows path; the empty Hashtable
        /// is the saved state.
        /// </summary>
        public void AfterInstall(string assemblyPath)
        {
            Context = new InstallContext();
            Context.Parameters["assemblypath"] = assemblyPath.Replace('/', '\\');
            OnAfterInstall(new Hashtable());
        }
    }

    [Fact]
    public void AfterInstallClearsCachedServerListsLeavesFlagAndKeepsOtherFiles()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string temp = Path.Combine(folder, "temp");
        Directory.CreateDirectory(temp);
        string[] lists = { "IKEVServerDatas.json", "SSRServerDatas.json", "STEALTHServerDatas.json", "WGServerDatas.json" };
        foreach (string list in lists) File.WriteAllText(Path.Combine(temp, list), "[]");
        File.WriteAllText(Path.Combine(temp, "AppDatas.json"), "[]");
        File.Copy(typeof(MelneTra.APIHelper).Assembly.Location, Path.Combine(folder, "MelneTra.exe"));

        new HostedAddon().AfterInstall(Path.Combine(folder, "InstallAddon.dll"));

        foreach (string list in lists) Assert.False(File.Exists(Path.Combine(temp, list)), list);
        Assert.True(File.Exists(Path.Combine(temp, "AppDatas.json")));
        Assert.True(File.Exists(Path.Combine(temp, "FlagFILE.txt")));
    }
}
