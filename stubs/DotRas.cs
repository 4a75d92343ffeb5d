// Stand-in for DotRas, the Windows Remote Access Service (RAS) library, which no registry serves.
// It holds only the members that Module_Main.doKillProcess calls. It stands for the RAS device
// itself, so no connection is ever active and hanging up has nothing to do.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace DotRas
{
    public enum RasPhoneBookType
    {
        User,
        AllUsers
    }

    public class RasEntryCollection
    {
        private readonly List<string> _names = new List<string>();

        public bool Remove(string name)
        {
            return _names.Remove(name);
        }
    }

    public class RasPhoneBook : IDisposable
    {
        public string Path { get; private set; }
        public RasEntryCollection Entries { get; } = new RasEntryCollection();

        public static string GetPhoneBookPath(RasPhoneBookType phoneBookType)
        {
            Environment.SpecialFolder folder = phoneBookType == RasPhoneBookType.User
                ? Environment.SpecialFolder.ApplicationData
                : Environment.SpecialFolder.CommonApplicationData;
            return System.IO.Path.Combine(Environment.GetFolderPath(folder), @"Microsoft\Network\Connections\Pbk\rasphone.pbk");
        }

        public void Open(string phoneBookPath)
        {
            Path = phoneBookPath;
        }

        public void Dispose()
        {
        }
    }

    public class RasConnection
    {
        public string EntryName { get; private set; } = string.Empty;

        public static ReadOnlyCollection<RasConnection> GetActiveConnections()
        {
            return new ReadOnlyCollection<RasConnection>(new List<RasConnection>());
        }

        public static RasConnection GetActiveConnectionByName(string entryName, string phoneBookPath)
        {
            return GetActiveConnections().FirstOrDefault(x => x.EntryName == entryName);
        }

        public void HangUp()
        {
        }
    }
}
