/*
 * Keeps an in-memory set of tournament ids whose summaries are already processed. The set is
 * filled lazily from the database and grows as summaries auto-import. Every access goes through
 * lockObject. waitHandle is reset while Load runs and set afterwards, so WaitUntilLoaded blocks
 * until a load ends, whether it succeeded or not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Threading.Tasks;
using Common;
using Npgsql;
using Gurock.SmartInspect;
using ZenreVex.Common;
using System.Collections.Concurrent;


namespace ZenreVex.Database
{
	public partial class ProcessedSummariesProvider
	{
		private HashSet<long> loadedTournamentIds;
		private readonly ManualResetEvent waitHandle;
		private readonly object lockObject;

		private bool IsLoaded = false;
		private bool IsLoading = false;

		public virtual bool IsSummaryBuilt(long tournamentId)
		{
			lock (lockObject)
			{
				// If Load throws, IsLoaded stays false, so the next call retries the query.
				if (!IsLoaded && !IsLoading)
				{
					Load();
				}
				return loadedTournamentIds.Contains(tournamentId);
			}
		}

		public void HandleSummaryAutoimported(long tournamentId)
		{
			lock (lockObject)
			{
				loadedTournamentIds.Add(tournamentId);
			}
		}

		public void WaitUntilLoaded()
		{
			waitHandle.WaitOne();
		}

		public void Load()
		{
			lock (lockObject)
			{
				IsLoading = true;
				IsLoaded = false;

				ZenreVex.Common.LogSessions.Import.EnterMethod("ProcessedSummariesProvider.Load");
				var sw = Stopwatch.StartNew();
				waitHandle.Reset();

				try
				{
					// UnionWith adds to the set rather than replacing it, so ids added by
					// HandleSummaryAutoimported survive a reload.
					loadedTournamentIds.UnionWith(
						string.Format(
							"select tournament_id from tournament_summaries where id <= {0} or last_import_nmb = {1}",
							DatabaseService.GetValue(DatabaseService.MaxImportedSummaryIdKey),
							DatabaseService.GetValue(DatabaseService.ImportNumberKey)
						).ExecuteQuery(dr => (long)dr[0]).ToHashSet()
					);

					IsLoaded = true;
				}
				finally
				{
					IsLoading = false;
					// This runs in finally so that waiting threads wake even when the query
					// throws.
					waitHandle.Set();
				}
				sw.Stop();
				ZenreVex.Common.LogSessions.Import.LeaveMethod($"ProcessedSummariesProvider.Load: loaded {loadedTournamentIds.Count} summaries for {sw.Elapsed}");
			}
		}

		private void ClearHandler(object sender)
		{
			Clear();
		}

		private void Clear()
		{
			lock(lockObject)
			{
				loadedTournamentIds.Clear();
			}
		}

		private void LoadTask( object sender )
		{
			// Runs the load off the caller's thread; the lock inside Load still serializes it with
			// other callers.
			Task.Run(() => Load());
		}
	}
}
