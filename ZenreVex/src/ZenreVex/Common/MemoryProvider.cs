using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Memory of the program and of the machine, in megabytes, for the logs and the telemetry
    /// </summary>
    public class MemoryProvider
    {
        /// <summary>
        /// Bytes per megabyte, held as a double so the division keeps the fraction: 1,572,864 bytes
        /// gives 1.5.
        /// </summary>
        private const double Mb = 1024 * 1024;
        private readonly SessionAdvanced _log;

        /// <summary>
        /// The field order and types follow the MEMORYSTATUSEX layout that the Windows call fills
        /// in; reordering them breaks the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);

        public MemoryProvider(SessionAdvanced log = null)
        {
            _log = log;
        }

        /// <summary>
        /// Private memory of the program
        /// </summary>
        public double GetUsedMemory()
        {
            using (var process = Process.GetCurrentProcess())
                return process.PrivateMemorySize64 / Mb;
        }

        /// <summary>
        /// Physical memory still free on the machine; NaN when the system does not tell it
        /// </summary>
        public double GetAvailableMemoryMb()
        {
            try
            {
                // GlobalMemoryStatusEx requires dwLength to be set to the struct's size, or the
                // call fails.
                var status = new MEMORYSTATUSEX { dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX)) };
                if (GlobalMemoryStatusEx(ref status))
                    return status.ullAvailPhys / Mb;
                // The error code is read right after the failed call, before anything else can
                // change it.
                _log?.LogErrorUnqiue("GlobalMemoryStatusEx failed with error " + Marshal.GetLastWin32Error());
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                _log?.LogExceptionUnique("in MemoryProvider.GetAvailableMemoryMb", e);
            }
            return double.NaN;
        }
    }
}
