using System;
using System.Timers;
using Common;
using Common.CompositeEvents;
using ZenreVex.Config;

namespace ZenreVex.Import
{
    public partial class AutoImportWorker
    {
        /// <summary>
        /// The auto import: its timers tick at the intervals of ConfigAutoImport (new hands of the side tracker,
        /// saving of the players' statistics, archiving of old files, new folders to watch) once Start runs;
        /// a change of the settings restarts a running import.
        /// </summary>
        public AutoImportWorker()
        {
            _autoImportHelper = new AutoImportHelper();
            _checkHandsTimer = NewTimer(ConfigAutoImport.I.MonitorNewHandsIntervalMs, OnCheckHandsTimerEllapsed);
            _savePlayersTimer = NewTimer(ConfigAutoImport.I.SavePlayersIntervalMs, OnSavePlayersTimerEllapsed);
            _archiveHandsTimer = NewTimer(ConfigAutoImport.I.ArchiveHandsIntervalMs, OnArchiveFilesTimerEllapsed);
            // This interval is configured in seconds, so 5 becomes 5000 ms.
            _monitorNewFilesTimer = NewTimer(ConfigAutoImport.I.DirectoryCreationMonitorIntervalSec * 1000, OnMonitorNewFilesTimerTick);
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigAutoImport>>().Subscribe(x => OnConfigAutoImportChanged());
        }

        /// <summary>
        /// Timers start stopped. They repeat until stopped, and each tick runs on a thread-pool
        /// thread, so handlers guard themselves with the worker's lock.
        /// </summary>
        private static Timer NewTimer(int intervalMs, Action onElapsed)
        {
            var timer = new Timer(intervalMs);
            timer.Elapsed += (s, e) => onElapsed();
            return timer;
        }
    }
}
