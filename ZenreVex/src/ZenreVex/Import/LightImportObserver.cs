/*
 * Counts the outcomes of a light hand-history import as a worker reports them, and turns those
 * counts into progress text, a percentage and a hands-per-second rate. Lifecycle callbacks raise
 * the matching events and write a log line, and stop and complete also send telemetry with speed,
 * total hands and error count. Per-item callbacks only increment counters. The counters and the
 * stopwatch are shared state read by Speed, ProgressPercents and ProgressDetails, so the reported
 * rate runs from the latest OnStarted until the clock is stopped.
 */
using System;
using System.Diagnostics;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Properties;
using ZenreVex.Telemetry;

namespace ZenreVex.Import
{
	public partial class LightImportObserver : ILightImportObserver, IWorkerObserver, IWorkerProgressProvider, IProgressProvider
	{
		public int FilesToImportCount { get; set; }
		/// <summary>
		/// Counts only imported hands, since duplicates, outdated hands and errors have their own
		/// counters, so Speed is a rate of imported hands.
		/// </summary>
		public int HandsProcessedCount;
		public int DuplicatesCount = 0;
		public int ErrorsCount = 0;
		public int FilesProcessedCount = 0;
		public int OutDatedCount = 0;
		public int TournamentSummariesImported = 0;
		public int TournamentSummariesOutdated = 0;
		public int TournamentSummariesDuplicate = 0;
		public int TournamentSummariesErrors = 0;
		public int DuplicateFiles;

		public Stopwatch Clock;
		public bool IsCompleted;

		public double Speed
		{
			get
			{
				// Before the clock has run, elapsed time is zero, and this returns 0 instead of
				// dividing by it. For example, 300 hands over 12 seconds gives 25.
				if (ElapsedTime.TotalSeconds <= 0)
					return 0;
				return HandsProcessedCount / ElapsedTime.TotalSeconds;
			}
		}

		public void OnPreviewStarted()
		{
			Started();
		}

		public void OnPreviewStopped()
		{
			Stopping();
			LogSessions.Import.LogMessage("STOPIING light import");
		}

		public void OnStarted()
		{
			// Restart zeroes the elapsed time, so a new run does not include time from an earlier
			// one.
			Clock.Restart();
			LogSessions.Import.LogMessage("Light import STARTED");
		}

		public void OnStopped()
		{
			// The clock is stopped before Speed is read for telemetry, which fixes the reported
			// rate at the moment of stopping.
			Clock.Stop();
			Stopped();
			LogSessions.Import.LogMessage("Light import STOPPED");
			// The payload alternates metric keys and values, so each key is directly followed by
			// its value.
			Telemetric.TrackEvent(TeleEvents.LightImportStopped, new object[]
			{
				TeleMetrics.HandsPerSecond, Speed,
				TeleMetrics.TotalHands, HandsProcessedCount,
				TeleMetrics.ErrorsCount, ErrorsCount
			});
		}

		public void OnCompleted()
		{
			Clock.Stop();
			// Set before Completed is raised, so handlers already see the import as completed.
			IsCompleted = true;
			Completed();
			LogSessions.Import.LogMessage("Light import COMPLETED");
			Telemetric.TrackEvent(TeleEvents.LightImportCompleted, new object[]
			{
				TeleMetrics.HandsPerSecond, Speed,
				TeleMetrics.TotalHands, HandsProcessedCount,
				TeleMetrics.ErrorsCount, ErrorsCount
			});
		}

		public void OnDuplicate(HandLightParseResult handLight)
		{
			DuplicatesCount++;
		}

		public void OnOutdatedHand(HandLightParseResult handLight)
		{
			OutDatedCount++;
		}

		public void OnError(string hh)
		{
			ErrorsCount++;
		}

		public void OnHandImported(HandLightParseResult handLight)
		{
			HandsProcessedCount++;
		}

		public void OnFileProcessed(string filePath)
		{
			FilesProcessedCount++;
		}

		public void OnDuplicateFile()
		{
			DuplicateFiles++;
		}

		public void OnTournamentSummaryImported()
		{
			TournamentSummariesImported++;
		}

		public void OnTournamentSummaryOutdated()
		{
			TournamentSummariesOutdated++;
		}

		public void OnTournamentSummaryDuplicate()
		{
			TournamentSummariesDuplicate++;
		}

		/// <summary>
		/// Returns true if any summary counter is nonzero, and ProgressDetails uses this to decide
		/// whether to add the summary line.
		/// </summary>
		private bool HasTournamentSummaries()
		{
			if (TournamentSummariesImported > 0) return true;
			if (TournamentSummariesDuplicate > 0) return true;
			if (TournamentSummariesErrors > 0) return true;
			if (TournamentSummariesOutdated > 0) return true;
			return false;
		}

		public void OnTournamentSummaryError()
		{
			TournamentSummariesErrors++;
		}

		public void OnOperationChanged()
		{
			CurrentOperationChanged();
		}

		public event Action Started;

		public event Action Stopping;

		public event Action Stopped;

		public event Action Completed;

		public event Action Changed;

		public string CurrentOperationDescription { get; set; }

		public bool PerformingProgresslessOperation { get; set; }

		public event Action CurrentOperationChanged;

		public virtual double ProgressPercents
		{
			get
			{
				// Multiplying by 100.0 forces floating-point division, so 3 of 12 files gives 25.0
				// rather than a truncated integer.
				return FilesProcessedCount * 100.0 / FilesToImportCount;
			}
		}

		public virtual string ProgressDetails
		{
			get
			{
				// Starting from null works because string concatenation treats null as empty.
				string text = null;
				// The files fragment appears only when a total file count is known.
				if (FilesToImportCount > 0)
				{
					text += string.Concat(new object[]
					{
						FilesProcessedCount,
						"/",
						FilesToImportCount,
						" ",
						MainWindow.Files,
						", "
					});
				}
				text = string.Concat(new object[]
				{
					text,
					HandsProcessedCount,
					" ",
					MainWindow.Hands,
					", "
				});
				text = string.Concat(new object[]
				{
					text,
					Speed.Rounded(0),
					" ",
					MainWindow.HandsPerSecond
				});
				if (DuplicatesCount > 0)
				{
					text = string.Concat(new object[]
					{
						text,
						", ",
						DuplicatesCount,
						" ",
						MainWindow.Duplicates
					});
				}
				if (OutDatedCount > 0)
				{
					text = string.Concat(new object[]
					{
						text,
						", ",
						OutDatedCount,
						" ",
						MainWindow.OutDated
					});
				}
				if (DuplicateFiles > 0)
				{
					text += string.Format(", {0} {1}", DuplicateFiles, MainWindow.DuplicateFiles);
				}
				// Summaries go on a second line, and the imported count is shown even when it is
				// zero if another summary counter is nonzero.
				if (HasTournamentSummaries())
				{
					text += string.Format("\n{0} {1}", TournamentSummariesImported, MainWindow.TournamentSummariesImported);
					if (TournamentSummariesDuplicate > 0)
					{
						text += string.Format(", {0} {1}", TournamentSummariesDuplicate, MainWindow.Duplicates);
					}
					if (TournamentSummariesOutdated > 0)
					{
						text += string.Format(", {0} {1}", TournamentSummariesOutdated, MainWindow.OutDated);
					}
					if (TournamentSummariesErrors > 0)
					{
						text += string.Format(", {0} {1}", TournamentSummariesErrors, MainWindow.ErrorsImported);
					}
				}
				return text;
			}
		}

		public TimeSpan ElapsedTime
		{
			get
			{
				// Stopwatch.Elapsed keeps its value after Stop, so details read after completion
				// still show the final rate.
				return Clock.Elapsed;
			}
		}
	}
}
