/*
 * Tracks the progress of a range report build through four phases (finding players, loading their
 * data, calculating statistics and saving), and turns its counters into a percentage and a status
 * line. The builder calls the On… methods in phase order. Each Started method sets a phase flag
 * and a localized description, then raises CurrentOperationChanged; the per-item methods only bump
 * counters. One stopwatch is created when finding starts and restarted when statistics start, and
 * it feeds ElapsedTime and the hands-per-second rate. Started fires with the first phase, and
 * Completed fires when saving ends.
 */
using System;
using System.Diagnostics;
using Common;
using ZenreVex.Common;

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportBuildObserver : IRangeReportBuildObserver, IProgressProvider
    {
        private readonly int playersToFindCount;

        private string currentOperationDescription;

        public string ProgressDetails
        {
            get
            {
                // The flags are checked in the order finding, loading, calculating, and the first
                // one set wins; saving or idle yields null.
                if (IsFindingPlayers)
                {
                    return $"{FoundPlayers}/{playersToFindCount} {Properties.RangeResearch.PlayersFound}";
                }
                else if (IsLoadingData)
                {
                    return $"{LoadedPlayers}/{FoundPlayers} {Properties.RangeResearch.PlayersLoaded}";
                }
                else if (IsCalculatingStatistics)
                {
                    // With StatCases 30 and StatOpps 120 this shows 25%; with StatOpps 0 it shows
                    // 0 rather than dividing by zero. The rate covers only the statistics phase,
                    // because that phase restarts the stopwatch.
                    return
                        $"{StatCases}/{StatOpps} ({(StatOpps != 0 ? (Math.Round((StatCases*100.0)/StatOpps)) : 0)}%), {HandsProcessed}/{HandsToProcess} {Properties.RangeResearch.HandsProcessed}, {(HandsProcessed/elapsedTime.Elapsed.TotalSeconds).Rounded(0)} {Properties.MainWindow.HandsPerSecond}";
                }

                return null;
            }
        }

        public string CurrentOperationDescription
        {
            get { return currentOperationDescription; }
            private set { currentOperationDescription = value; }
        }

        public TimeSpan ElapsedTime => elapsedTime.Elapsed;

        public double ProgressPercents
        {
            get
            {
                if (IsFindingPlayers)
                {
                    return (double) PlayersProcessedWhileFinding/playersToFindCount*100.0;
                }
                else if (IsLoadingData)
                {
                    // If no players were found, loading counts as done (100) instead of dividing
                    // by zero.
                    if (FoundPlayers > 0)
                    {
                        return (double) LoadedPlayers/FoundPlayers*100.0;
                    }

                    return 100.0;
                }
                else if (IsCalculatingStatistics)
                {
                    if (HandsToProcess > 0)
                    {
                        return (double)HandsProcessed / HandsToProcess * 100.0;
                    }

                    return 100.0;
                }

                // Saving reports 100 here and sets PerformingProgresslessOperation instead of a
                // count.
                return 100.0;
            }
        }


        private bool performingProgresslessOperation;

        public bool PerformingProgresslessOperation
        {
            get { return performingProgresslessOperation; }
            private set { performingProgresslessOperation = value; }
        }

        public event Action CurrentOperationChanged;

        public event Action Started;

        public event Action Completed;

        public event Action Changed;

       
        public int HandsToProcess { get; set; }

        public int HandsProcessed { get; set; }


        public bool IsFindingPlayers;

        public bool IsLoadingData;

        public bool IsSaving;

        public bool IsCalculatingStatistics;



        public void OnFindingPlayersStarted()
        {
            // Must run before OnCalculatingStatsStarted and OnSavingCompleted, which use the
            // stopwatch created here.
            elapsedTime = Stopwatch.StartNew();

            IsFindingPlayers = true;
   
            CurrentOperationDescription = Properties.RangeResearch.FindingPlayers;

            CurrentOperationChanged?.Invoke();

            Started?.Invoke();
        }

        public void OnFindingPlayerProcessed()
        {
            ++PlayersProcessedWhileFinding;
        }

        public void OnPlayerFound()
        {
            ++FoundPlayers;
        }

        public void OnFindingPlayersCompleted()
        {
            IsFindingPlayers = false;
        }

        public void OnCalculatingStatsCompleted()
        {
            IsCalculatingStatistics = false;
        }

        /// <summary>
        /// Adds a batch of case and opportunity counts at once; OnStatOppFound adds one opportunity
        /// with no case, which lowers the shown percentage.
        /// </summary>
        public void OnStatCaseOppsFound(int cases, int opps)
        {
            StatCases += cases;
            StatOpps += opps;
        }

        public void OnStatOppFound()
        {
            ++StatOpps;
        }

        public void OnCalculatingStatsStarted()
        {
            // Restarting resets ElapsedTime to zero, so the hands-per-second rate is not diluted
            // by the time spent finding and loading.
            elapsedTime.Restart();

            IsCalculatingStatistics = true;

            CurrentOperationDescription = Properties.RangeResearch.CalculatingStatistics;

            CurrentOperationChanged?.Invoke();
        }

        public void OnLoadingDataStarted()
        {
            IsLoadingData = true;
            CurrentOperationDescription = Properties.RangeResearch.BuildingData;
            CurrentOperationChanged?.Invoke();
        }

        public int StatCases;

        public int StatOpps;

        public int FoundPlayers;

        public int PlayersProcessedWhileFinding;


        public void OnPlayersDataLoaded()
        {
            ++LoadedPlayers;
        }

        public int LoadedPlayers;



        public void OnLoadingDataCompleted()
        {
            IsLoadingData = false;
        }

        public void OnSavingStarted()
        {
            IsSaving = true;

            // Saving has no counters, so this flag tells consumers that ProgressPercents is not
            // meaningful.
            PerformingProgresslessOperation = true;

            CurrentOperationDescription = Properties.RangeResearch.SavingResults;

            CurrentOperationChanged?.Invoke();
        }

        public void OnSavingCompleted()
        {
            IsSaving = false;

            // Handlers run while the stopwatch is still running, so ElapsedTime read inside them
            // includes the time spent in the handlers.
            Completed?.Invoke();

            elapsedTime.Stop();
        }

        private Stopwatch elapsedTime;
    }
}
