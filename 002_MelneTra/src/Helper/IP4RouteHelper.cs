/*
 * Reads the machine's IPv4 route table through GetIpForwardTable. A first call with no buffer
 * learns the size; the buffer is then allocated and the call retried while Windows reports it too
 * small. The rows behind the leading count become Ip4RouteEntry objects. Any first result other
 * than ERROR_INSUFFICIENT_BUFFER gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;

namespace MelneTra.Helper
{
    public static class IP4Route
    {
        /// <summary>
        /// One IPv4 route of the machine's table.
        /// </summary>
        public class Ip4RouteEntry
        {
            public IPAddress DestinationIP { get; set; }
            public IPAddress SubnetMask { get; set; }
            public IPAddress GatewayIP { get; set; }
            public int InterfaceIndex { get; set; }
            public int Metric { get; set; }
        }
    }

    public static class IP4RouteHelper
    {
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_IPFORWARDROW
        {
            public uint dwForwardDest;
            public uint dwForwardMask;
            public uint dwForwardPolicy;
            public uint dwForwardNextHop;
            public int dwForwardIfIndex;
            public int dwForwardType;
            public int dwForwardProto;
            public int dwForwardAge;
            public int dwForwardNextHopAS;
            public int dwForwardMetric1;
            public int dwForwardMetric2;
            public int dwForwardMetric3;
            public int dwForwardMetric4;
            public int dwForwardMetric5;
        }

        [DllImport("iphlpapi.dll", SetLastError = true)]
        private static extern int GetIpForwardTable(IntPtr pIpForwardTable, ref int pdwSize, bool bOrder);

        /// <summary>
        /// The machine's IPv4 route table.
        /// </summary>
        public static List<IP4Route.Ip4RouteEntry> GetRouteTable()
        {
            List<IP4Route.Ip4RouteEntry> entries = new List<IP4Route.Ip4RouteEntry>();
            int size = 0;
            // Size 0 with a null buffer makes the call report 122 and write the needed byte count
            // into size.
            int result = GetIpForwardTable(IntPtr.Zero, ref size, true);
            while (result == ERROR_INSUFFICIENT_BUFFER)
            {
                IntPtr table = Marshal.AllocHGlobal(size);
                try
                {
                    result = GetIpForwardTable(table, ref size, true);
                    // A nonzero result jumps to the loop test after finally frees the buffer: 122
                    // again, when the table grew, retries with the new size, and any other error
                    // ends with an empty list.
                    if (result != 0) continue;
                    int count = Marshal.ReadInt32(table);
                    IntPtr rowPtr = IntPtr.Add(table, 4);
                    // Fourteen 4-byte fields give 56 bytes per row, and the rows follow the 4-byte
                    // count back to back.
                    int rowSize = Marshal.SizeOf(typeof(MIB_IPFORWARDROW));
                    for (int i = 0; i < count; i++)
                    {
                        MIB_IPFORWARDROW row = (MIB_IPFORWARDROW)Marshal.PtrToStructure(rowPtr, typeof(MIB_IPFORWARDROW));
                        entries.Add(new IP4Route.Ip4RouteEntry
                        {
                            DestinationIP = new IPAddress(row.dwForwardDest),
                            SubnetMask = new IPAddress(row.dwForwardMask),
                            GatewayIP = new IPAddress(row.dwForwardNextHop),
                            InterfaceIndex = row.dwForwardIfIndex,
                            Metric = row.dwForwardMetric1
                        });
                        rowPtr = IntPtr.Add(rowPtr, rowSize);
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(table);
                }
            }
            return entries;
        }
    }
}
