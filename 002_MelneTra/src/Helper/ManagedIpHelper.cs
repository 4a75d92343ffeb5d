/*
 * Lists IPv4 TCP connections with their owning processes, and fetches a process's executable path
 * and a file's icon. GetExtendedTcpTable uses a size-query-then-retry loop: the first call learns
 * the buffer size, the retry fills it, and each row after the leading count becomes a TcpRow named
 * through Process. GetProcessPath closes any handle it opens. GetFilenameIconBitmapImage turns the
 * associated icon into a frozen WPF image.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace MelneTra.Helper
{
    /// <summary>
    /// One IPv4 TCP connection with the process that owns it.
    /// </summary>
    public class TcpRow
    {
        public IPEndPoint LocalEndPoint { get; set; }
        public IPEndPoint RemoteEndPoint { get; set; }
        public int State { get; set; }
        public int ProcessId { get; set; }
        public string ProcessName { get; set; } = string.Empty;
    }

    public static class ManagedIpHelper
    {
        private const int AF_INET = 2;
        /// <summary>
        /// Table class 5 asks for every connection, listening ones included, each with its owning
        /// process id.
        /// </summary>
        private const int TCP_TABLE_OWNER_PID_ALL = 5;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private const int PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;

        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_TCPROW_OWNER_PID
        {
            public uint state;
            public uint localAddr;
            public uint localPort;
            public uint remoteAddr;
            public uint remotePort;
            public uint owningPid;
        }

        [DllImport("iphlpapi.dll", SetLastError = true)]
        private static extern uint GetExtendedTcpTable(IntPtr pTcpTable, ref int dwOutBufLen, bool sort, int ipVersion, int tblClass, uint reserved);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(int dwDesiredAccess, bool bInheritHandle, int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool QueryFullProcessImageName(IntPtr hProcess, int dwFlags, System.Text.StringBuilder lpExeName, ref int lpdwSize);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// The machine's IPv4 TCP connections, each with its owning process.
        /// </summary>
        public static List<TcpRow> GetExtendedTcpTable(bool sorted)
        {
            List<TcpRow> rows = new List<TcpRow>();
            int size = 0;
            uint result = GetExtendedTcpTable(IntPtr.Zero, ref size, sorted, AF_INET, TCP_TABLE_OWNER_PID_ALL, 0);
            while (result == ERROR_INSUFFICIENT_BUFFER)
            {
                IntPtr table = Marshal.AllocHGlobal(size);
                try
                {
                    result = GetExtendedTcpTable(table, ref size, sorted, AF_INET, TCP_TABLE_OWNER_PID_ALL, 0);
                    // A nonzero result returns to the loop test once finally has freed the buffer;
                    // 122 retries with the updated size, and any other error leaves the list
                    // empty.
                    if (result != 0) continue;
                    int count = Marshal.ReadInt32(table);
                    IntPtr rowPtr = IntPtr.Add(table, 4);
                    // Six 4-byte fields give 24 bytes per row after the 4-byte count.
                    int rowSize = Marshal.SizeOf(typeof(MIB_TCPROW_OWNER_PID));
                    for (int i = 0; i < count; i++)
                    {
                        MIB_TCPROW_OWNER_PID row = (MIB_TCPROW_OWNER_PID)Marshal.PtrToStructure(rowPtr, typeof(MIB_TCPROW_OWNER_PID));
                        rows.Add(new TcpRow
                        {
                            LocalEndPoint = new IPEndPoint(row.localAddr, PortOf(row.localPort)),
                            RemoteEndPoint = new IPEndPoint(row.remoteAddr, PortOf(row.remotePort)),
                            State = (int)row.state,
                            ProcessId = (int)row.owningPid,
                            ProcessName = GetProcessName((int)row.owningPid)
                        });
                        rowPtr = IntPtr.Add(rowPtr, rowSize);
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(table);
                }
            }
            return rows;
        }

        // The port is kept in network byte order in the low 16 bits.
        private static int PortOf(uint port)
        {
            // Worked example: port 443 arrives as bytes 01 BB, read as 0xBB01; (0x01 << 8) | 0xBB
            // gives 0x01BB, which is 443. The upper 16 bits are dropped.
            return (int)(((port & 0xFF) << 8) | ((port >> 8) & 0xFF));
        }

        private static string GetProcessName(int processId)
        {
            try
            {
                return Process.GetProcessById(processId).ProcessName;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The executable's full path, or "" when it can't be read.
        /// </summary>
        public static string GetProcessPath(int processId)
        {
            IntPtr handle = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, processId);
            // No handle, as for a process that has exited or can't be opened, gives an empty path
            // without a CloseHandle.
            if (handle == IntPtr.Zero) return string.Empty;
            try
            {
                System.Text.StringBuilder path = new System.Text.StringBuilder(1024);
                // Size goes in as the capacity in characters, 1024; a longer path makes the call
                // fail and the result is empty.
                int size = path.Capacity;
                return QueryFullProcessImageName(handle, 0, path, ref size) ? path.ToString() : string.Empty;
            }
            finally
            {
                CloseHandle(handle);
            }
        }

        /// <summary>
        /// The file's associated icon as an image, or null when it has none.
        /// </summary>
        public static BitmapImage GetFilenameIconBitmapImage(string path)
        {
            try
            {
                // A missing or empty path returns null before any icon is extracted.
                if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
                using (Icon icon = Icon.ExtractAssociatedIcon(path))
                using (Bitmap bitmap = icon.ToBitmap())
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    // Saving leaves the stream at its end; it is rewound so BitmapImage reads the
                    // PNG from the start.
                    stream.Position = 0;
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad makes EndInit read the whole stream, so the image outlives the using
                    // block that disposes the stream; Freeze lets other threads use it.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();
                    return image;
                }
            }
            catch (Exception ex)
            {
                // Any failure is written to the debug output and gives null, the same as a file
                // with no icon.
                Debug.WriteLine(ex.ToString());
                return null;
            }
        }
    }
}
