/*
 * After installation, builds the client executable's path from the installed assembly's folder,
 * writes an empty flag file and deletes cached server JSON files in its temp subfolder, then
 * starts the client elevated and exits; any exception is shown in a message box.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace InstallAddon {

    [System.ComponentModel.RunInstaller(true)]
    public class InstallAddon : System.Configuration.Install.Installer {
        public InstallAddon() {
        }
        protected override void OnAfterInstall(System.Collections.IDictionary savedState) {
            // The base call comes first so any AfterInstall event handlers still run.
            base.OnAfterInstall(savedState);
            try {
                string MELNETRA = Context.Parameters["assemblypath"];
                // Swap the installer assembly's file name for the client's. For example,
                // C:\App\InstallAddon.dll becomes C:\App\MelneTra.exe.
                MELNETRA = MELNETRA.Substring(0, MELNETRA.LastIndexOf('\\') + 1) + "MelneTra.exe";
                // If the temp folder does not exist, this throws and the deletions and launch are
                // skipped.
                File.WriteAllText(MELNETRA.Substring(0, MELNETRA.LastIndexOf('\\') + 1) + "temp\\FlagFILE.txt", "");
                string[] jsons = { MELNETRA.Substring(0, MELNETRA.LastIndexOf('\\') + 1) + "temp\\IKEVServerDatas.json",
                                   MELNETRA.Substring(0, MELNETRA.LastIndexOf('\\') + 1) + "temp\\SSRServerDatas.json",
                                   MELNETRA.Substring(0, MELNETRA.LastIndexOf('\\') + 1) + "temp\\STEALTHServerDatas.json",
                                   MELNETRA.Substring(0, MELNETRA.LastIndexOf('\\') + 1) + "temp\\WGServerDatas.json"};
                foreach (string path in jsons) {
                    if (File.Exists(path))
                        File.Delete(path);
                }
                Process p = new Process();
                // The runas verb makes Windows ask for elevation through the shell.
                p.StartInfo.Verb = "runas";
                p.StartInfo.FileName = MELNETRA;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                p.Dispose();
                System.Windows.Forms.Application.Exit();
            } catch (Exception ex) { 
                // The exception is not rethrown, so the install is not rolled back.
                System.Windows.Forms.MessageBox.Show(ex.ToString()); 
            }
        }
    }
}
