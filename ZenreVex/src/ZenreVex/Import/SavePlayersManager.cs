/*
 * Flushes every thread's PsdCache, triggered either by a timer or by a MemoryMonitor that reports
 * a limit under an ImportMemoryLimitPolicy. Both triggers run SavePlayers on a pool task and block
 * until it ends. The shared locker serializes saves with each other and with Dispose. During a
 * flush the memory monitor is stopped, and it restarts only after a 1.5 s delay and a forced
 * collection. Callers can block on a trigger-launched save through WaitUntillSavePlayersFininshed.
 */
using System;
using System.Linq;
using System.Threading;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Database.Services;
using System.Diagnostics;
using System.Threading.Tasks;
using Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public class SavePlayersManager : IDisposable
    {
        /// <summary>
        /// Reading Values returns the helper created on each thread, which requires the ThreadLocal
        /// to have been built with trackAllValues; otherwise Values throws.
        /// </summary>
        private readonly ThreadLocal<BuildStatsHelper> buildStatsHelper;

        private readonly MemoryMonitor memoryMonitor;
        private readonly System.Timers.Timer timer;
        
        /// <summary>
        /// True while SavePlayers runs; both triggers return early when they see it, so a tick or
        /// limit event during a save does not start another.
        /// </summary>
        public bool IsSavingPlayers;

        private readonly object locker = new object();

        private bool isDisposed;
        /// <summary>
        /// Switched on only when a limit event arrives with OverpassMemoryLimit false; nothing here
        /// switches it off again.
        /// </summary>
        public bool CriticalMemoryMode;

        /// <summary>
        /// Lets WaitUntillSavePlayersFininshed join a save started by either trigger; it is null
        /// again once the trigger's own wait returns.
        /// </summary>
        private Task savePlayersTask;



        public SavePlayersManager(
            ThreadLocal<BuildStatsHelper> buildStatsHelper
        )
        {
            this.buildStatsHelper = buildStatsHelper;

            memoryMonitor = new MemoryMonitor(new ImportMemoryLimitPolicy(8000), 3000, LogSessions.Import);
            memoryMonitor.MemoryLimitReached += OnMemoryLimited;

            timer = new System.Timers.Timer
            {
                Interval = ConfigImport.SavePlayersCacheIntervalSec * 1000
            };
            timer.Elapsed += OnTimerTick;

            memoryMonitor.Start();
            timer.Start();
        }

        public void WaitUntillSavePlayersFininshed()
        {
            // Returns at once when no trigger-launched save is running; a direct SavePlayers call
            // is not tracked here.
            savePlayersTask?.Wait();
        }

        public void SavePlayers()
        {
            bool lockTaken = false;
            try
            {
                // A second caller blocks here until the current flush, including its delay and
                // collection, has finished.
                Monitor.Enter(locker, ref lockTaken);

                LogSessions.Import.EnterMethod("SavePlayersManager.SavePlayers");
                IsSavingPlayers = true;
                var sw = Stopwatch.StartNew();

                // When every thread's cache is empty there is nothing to flush, and the memory
                // monitor is left running.
                if (buildStatsHelper.Values.All(x => x.PsdCache.IsEmpty))
                {
                    LogSessions.Import.LogWarning("Skipping SavePlayers because PsdCaches are empty");
                }
                else
                {
                    // Paused so memory growth caused by the flush itself cannot fire
                    // OnMemoryLimited again.
                    memoryMonitor.Stop();
                    try
                    {
                        buildStatsHelper.Values.ForEach(x => x.PsdCache.FlushAllItems());
                    }
                    catch
                    {
                        // Restores monitoring before rethrowing, so a failed flush does not leave
                        // memory unwatched.
                        memoryMonitor.Start();
                        throw;
                    }
                    // Waits 1.5 s, forces a collection, then restarts the monitor, blocking on all
                    // three so the lock is held throughout.
                    Task.Delay(1500)
                        .ContinueWith(a => GCHelper.CollectAndLog())
                        .ContinueWith(a => memoryMonitor.Start())
                        .Wait();
                }
                sw.Stop();
                LogSessions.Import.LeaveMethod($"SavePlayersManager.SavePlayers, {sw.ElapsedMilliseconds}ms");
            }
            finally
            {
                IsSavingPlayers = false;
                if ( lockTaken )
                {
                    Monitor.Exit(locker);
                }
            }

        }

        private void OnTimerTick(Object source, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed again even if an earlier handler is still
            // running, so this check drops ticks that arrive during a save.
            if ( IsSavingPlayers )
            {
                return;
            }

            if ( isDisposed )
            {
                return;
            }

            LogSessions.Import.LogMessage("Going to save players by timer tick");
            savePlayersTask = Task.Run(() => SavePlayers());
            savePlayersTask.Wait();
            savePlayersTask = null;
        }

        private void OnMemoryLimited(MemoryEventArgs args)
        {
            if ( args.OverpassMemoryLimit == false )
            {
                LogSessions.Import.LogWarning($"Memory limit reached WITHOUR OVERPASS LIMITS: {args}");
            }
            else
            {
                LogSessions.Import.LogWarning($"Memory limit reached: {args}");
            }

            if ( IsSavingPlayers )
            {
                return;
            }

            if ( isDisposed )
            {
                return;
            }

            // Only the case without an overpass turns on CriticalMemoryMode; both cases still
            // save.
            if ( !args.OverpassMemoryLimit )
            {
                CriticalMemoryMode = true;
            }

            LogSessions.Import.LogMessage("Going to save players because memory limit reached");
            savePlayersTask = Task.Run(() => SavePlayers());
            savePlayersTask.Wait();
            savePlayersTask = null;
        }

        public void Dispose()
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(locker, ref lockTaken);
                // Set under the lock, so any save in progress finishes before the monitor and
                // timer are disposed, and any later trigger returns early.
                isDisposed = true;
                memoryMonitor?.Dispose();
                timer?.Dispose();
            }
            finally
            {
                if ( lockTaken )
                {
                    Monitor.Exit(locker);
                }
            }
        }
    }
}
