using System.Collections.Generic;
using System.Threading;
using Common;
using ZenreVex.Import;

namespace ZenreVex.Database
{
	public partial class ProcessedSummariesProvider
	{
		/// <summary>
		/// The tournaments whose summaries are built, read from the database at the first question; read again
		/// after a manual import, forgotten when the statistics are cleared.
		/// </summary>
		public ProcessedSummariesProvider()
		{
			loadedTournamentIds = new HashSet<long>();
			waitHandle = new ManualResetEvent(false);
			lockObject = new object();
			// The reload runs on a pool task through LoadTask, so publishing the event never waits
			// for the query.
			Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(LoadTask);
			// Clearing empties the set but leaves IsLoaded as it was.
			Workflow.EventAggregator.GetEvent<StatisticsCleared>().Subscribe(ClearHandler);
		}
	}
}
