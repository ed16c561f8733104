/*
 * Samples the machine's free physical memory and this process's private memory on a repeating
 * timer, in megabytes. It asks the policy whether the pair is out of limit, and when it is, it
 * logs a warning and raises MemoryLimitReached. The policy is asked a second time with zero use,
 * to tell whether the process's own use or the machine alone caused it. Nothing is checked until
 * Start; Stop pauses the checks and Dispose ends them.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Timers;
using Gurock.SmartInspect;

namespace Common
{
    /// <summary>Whether the program uses too much memory for what the machine has left.</summary>
    public interface IMemoryLimitReachedPolicy
    {
        /// <summary>
        /// Both values are in megabytes. Available can be float.MaxValue when Windows does not
        /// report it.
        /// </summary>
        bool IsOutOfMemoryLimit(float availableMemoryMb, float usedMemoryMb);
    }

    public class MemoryEventArgs
    {
        public float AvailableMemoryMb;
        public float UsedMemoryMb;

        /// <summary>True when the program's own use passed the limit; false when the machine alone is out of memory.</summary>
        public bool OverpassMemoryLimit;

        public override string ToString()
        {
            return $"available {AvailableMemoryMb:0} MB, used {UsedMemoryMb:0} MB";
        }
    }

    /// <summary>
    /// Looks at the memory every interval and raises MemoryLimitReached when the policy finds it out of its limit.
    /// </summary>
    public class MemoryMonitor : IDisposable
    {
        private readonly IMemoryLimitReachedPolicy policy;
        private readonly Session log;
        private readonly Timer timer;

        public event Action<MemoryEventArgs> MemoryLimitReached;

        public MemoryMonitor(IMemoryLimitReachedPolicy policy, int checkIntervalMs, Session log)
        {
            this.policy = policy ?? throw new ArgumentNullException(nameof(policy));
            this.log = log;
            // AutoReset is true, so the check repeats every interval until Stop. Elapsed runs on a
            // thread-pool thread, so MemoryLimitReached handlers run off the UI thread.
            timer = new Timer(checkIntervalMs) { AutoReset = true };
            timer.Elapsed += (s, e) => Check();
        }

        /// <summary>
        /// Returns the monitor itself, so it can be built and started in one expression.
        /// </summary>
        public MemoryMonitor Start()
        {
            timer.Start();
            return this;
        }

        public void Stop()
        {
            timer.Stop();
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        private void Check()
        {
            float available = GetAvailableMemoryMb();
            float used;
            // Private bytes converted to MB: 524,288,000 bytes / 1,048,576 gives 500 MB.
            using (var process = Process.GetCurrentProcess())
                used = process.PrivateMemorySize64 / (1024f * 1024f);

            if (!policy.IsOutOfMemoryLimit(available, used))
                return;

            // OverpassMemoryLimit asks the policy again with zero use. If the machine is still out
            // of limit with zero use, the shortage is the machine's alone (false); otherwise this
            // process's use tipped it over (true).
            var args = new MemoryEventArgs
            {
                AvailableMemoryMb = available,
                UsedMemoryMb = used,
                OverpassMemoryLimit = !policy.IsOutOfMemoryLimit(available, 0)
            };
            log?.LogWarning($"Memory limit reached: {args}");
            MemoryLimitReached?.Invoke(args);
        }

        /// <summary>The machine's free physical memory; as good as unlimited where Windows does not say it.</summary>
        private static float GetAvailableMemoryMb()
        {
            try
            {
                // GlobalMemoryStatusEx requires dwLength to hold the structure's size before the
                // call.
                var status = new MEMORYSTATUSEX { dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX)) };
                if (GlobalMemoryStatusEx(ref status))
                    return status.ullAvailPhys / (1024f * 1024f);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
            }
            // A huge value makes any sane policy see plenty of free memory, so only the process's
            // own use can trigger the event.
            return float.MaxValue;
        }

        /// <summary>
        /// Fields and their order must match the native MEMORYSTATUSEX exactly, since it is
        /// marshalled by position.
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
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX buffer);
    }
}
