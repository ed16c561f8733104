using System.Timers;

namespace ZenreVex.Import
{
    public partial class BuildStatsWorkerObserver
    {
        /// <summary>
        /// The observer of the building of stats: while it runs, its speed goes to the import's log every second.
        /// </summary>
        public BuildStatsWorkerObserver()
        {
            // Fires every 1000 ms, but only between OnStarted and the stop or completion.
            _logSpeedTimer = new Timer(1000);
            _logSpeedTimer.Elapsed += LogSpeedTimer_Elapsed;
        }
    }
}
