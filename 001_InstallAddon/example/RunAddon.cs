using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

// Does the installer host's part, as InstallUtil does on Windows: hands the add-on the full path
// of InstallAddon.dll in its Context and runs its after-install step.
// Usage: RunAddon.exe <install folder holding InstallAddon.dll, MelneTra.exe and temp\>
public static class RunAddon
{
    public static void Main(string[] args)
    {
        string assemblyPath = Path.GetFullPath(Path.Combine(args[0], "InstallAddon.dll"));
        Installer addon = new InstallAddon.InstallAddon();
        // The installer hands the path in with backslashes; MONO_IOMAP=all maps them back here.
        // Mono's InstallContext parses no command line, so the parameter is set as the host sets it.
        addon.Context = new InstallContext();
        addon.Context.Parameters["assemblypath"] = assemblyPath.Replace('/', '\\');
        typeof(Installer).GetMethod("OnAfterInstall", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(addon, new object[] { new Hashtable() });
    }
}
