/*
 * Tracks one stats-building run over hands: it counts processed hands and errors under a shared
 * lock, times the run with a stopwatch, and derives speed, percentage and a progress line from
 * those counters. Lifecycle callbacks set the working flags and raise events: preview-start raises
 * Started, start runs the clock and speed timer, and stop or complete halts both, raises
 * Completed, then logs and sends telemetry. Saving the players cache pauses the main clock and
 * times the save separately, so it must begin with OnPreviewSavePlayersCache. Once any tournament
 * summary is counted, the progress line reports summaries instead of hands.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Properties;
using ZenreVex.Telemetry;
using Timer = System.Timers.Timer;

namespace ZenreVex.Import
{
    public partial class BuildStatsWorkerObserver : IBuildStatsWorkerObserver, IEnumerationWorkerObserver<Hand>, IWorkerObserver, IProgressProvider, IDisposable, ITournamentSummariesImportObserver
    {
        /// <summary>
        /// Guards the first-item flag, the hand counter and the error counter, which worker threads
        /// can update at the same time.
        /// </summary>
        private readonly object _sync = new object();
        private bool _firstItemWasHandled;

        public double Speed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Hands per second, rounded; for example 1200 hands over 8 seconds gives 150. The
                // zero check avoids dividing by zero elapsed time, which would yield NaN or
                // infinity.
                return Clock.Elapsed.TotalSeconds <= 0 ? 0 : (Math.Round((HandsProcessedCount) / Clock.Elapsed.TotalSeconds));
            }
        }

        public double ProgressPercents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The cast forces floating-point division, so 250 of 1000 gives 25 rather than 0;
                // a zero total reports 0 instead of dividing by zero.
                return HandsCountToImport == 0 ? 0 : (HandsProcessedCount / (double)HandsCountToImport) * 100;
            }
        }

        public int HandsProcessedCount;
        public int HandsCountToImport;
        public Stopwatch Clock = new Stopwatch();

        public bool IsWorking;
        public bool IsStopping;
        public bool IsSavingPlayers;

        public event Action FirstItemHandled;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnItemHandled(Hand item)
        {
            var lockTaken = false;
            try
            {
                // lockTaken makes the finally block release the monitor only if it was really
                // acquired.
                Monitor.Enter(_sync, ref lockTaken);
                // The flag is tested and set under the lock, so the event and clock restart happen
                // once even with concurrent callers; handlers run while the lock is held and delay
                // every other count.
                if (!_firstItemWasHandled)
                {
                    _firstItemWasHandled = true;
                    FirstItemHandled?.Invoke();
                    // Restarting drops the time between OnStarted and the first hand, so Speed
                    // measures only the time spent processing hands.
                    Clock.Restart();
                }
                HandsProcessedCount++;
            }
            finally
            {
                if(lockTaken)Monitor.Exit(_sync);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPreviewStarted()
        {
            IsWorking = true;
            Started?.Invoke();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnStarted()
        {
            Clock.Start();
            _logSpeedTimer.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPreviewStopped()
        {
            LogSessions.Import.LogMessage("STOPPING building stats");
            IsStopping = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnStopped()
        {
            // Stopping first fixes Clock.Elapsed, so the logged time, Speed and telemetry all read
            // the same final value.
            Clock.Stop();
            _logSpeedTimer.Stop();
            IsWorking = false;
            IsStopping = false;
            Completed?.Invoke();

            LogSessions.Import.LogMessage(
                $"Building stats STOPPED. \nTime={Clock.Elapsed}, \nHandsCount = {HandsProcessedCount}/{HandsCountToImport}({ProgressPercents.Rounded()}%), \nErrors = {ErrorsCount}, \nSpeed = {Speed.Rounded()} h/s");
    
            Telemetric.TrackEvent(TeleEvents.BuildStatsStopped,TeleMetrics.HandsPerSecond, Speed, TeleMetrics.TotalHands, HandsProcessedCount, TeleMetrics.ErrorsCount, ErrorsCount);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCompleted()
        {
            Clock.Stop();
            _logSpeedTimer.Stop();
            IsWorking = false;
            IsStopping = false;
            Completed?.Invoke();

            LogSessions.Import.LogMessage(
                $"Building stats COMPLETED \nTime={Clock.Elapsed}, \nHandsCount = {HandsProcessedCount}/{HandsCountToImport}({ProgressPercents.Rounded()}%), \nErrors = {ErrorsCount}, \nSpeed = {Speed.Rounded()} h/s");

            Telemetric.TrackEvent(TeleEvents.BuildStatsCompleted,TeleMetrics.HandsPerSecond, Speed, TeleMetrics.TotalHands, HandsProcessedCount, TeleMetrics.ErrorsCount, ErrorsCount);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPreviewSavePlayersCache()
        {
            // Pausing the main clock freezes Speed and ElapsedTime while the save runs, so save
            // time does not lower the hand rate.
            Clock.Stop();
            SavingPlayersClock = Stopwatch.StartNew();

            IsSavingPlayers = true;
            PerformingProgresslessOperation = true;
            // The progressless flag and this description stay set after the save, because
            // OnPlayersCacheSaved only clears IsSavingPlayers.
            CurrentOperationDescription = MainWindow.SavingStatsIntoDatabase;
            CurrentOperationChanged?.Invoke();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPlayersCacheSaved()
        {
            // SavingPlayersClock is assigned only in OnPreviewSavePlayersCache, so this method
            // must follow it.
            SavingPlayersClock.Stop();
            IsSavingPlayers = false;
            LogSessions.Import.LogMessage("Players cache SAVED. TimeToSave= " + SavingPlayersClock.Elapsed);
        }

        public int ErrorsCount;
        public Stopwatch SavingPlayersClock;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnErrorInHand(Hand hand)
        {
            var lockTaken = false;
            try
            {
                Monitor.Enter(_sync, ref lockTaken);
                // Uses the same lock as hand counting, so the error count stays consistent with
                // HandsProcessedCount when logged.
                ErrorsCount++;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(_sync);
            }
        }

        public string ProgressDetails
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Any summary count takes precedence over hand progress.
                if (TournamentSummariesBuilt > 0)
                {
                    return $"{TournamentSummariesBuilt} {MainWindow.TournamentSummariesProcessed}";
                }

                // Returns null until at least one hand has been counted.
                return HandsProcessedCount > 0 ? $"{(HandsProcessedCount)}/{((this.HandsCountToImport))} {(MainWindow.Hands)}, {(Speed.Rounded())} {MainWindow.HandsPerSecond}" : null;
            }
        }

        private string _currentOperationDescription;
        public string CurrentOperationDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _currentOperationDescription;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _currentOperationDescription = value;
        }

        public TimeSpan ElapsedTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Clock.Elapsed;
        }

        private bool _performingProgresslessOperation;
        public bool PerformingProgresslessOperation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _performingProgresslessOperation;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _performingProgresslessOperation = value;
        }

        public event Action CurrentOperationChanged;

        public event Action Started;

        public event Action Completed;

        public event Action Changed;

        public Timer _logSpeedTimer;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // The timer is not created in this class, so the null check lets Dispose run when it
            // was never assigned.
            _logSpeedTimer?.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogSpeedTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Publishes the current rate on each tick while the timer runs between OnStarted and
            // the stop or completion callbacks.
            LogSessions.Import.WatchDouble("Build stats speed", Speed);
        }

        public int TournamentSummariesBuilt;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSummaryImported()
        {
            // A single nonzero value switches ProgressDetails to the summaries text.
            TournamentSummariesBuilt++;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSummariesImportCompleted()
        {
        }
}
}
