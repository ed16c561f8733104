using System.Collections.Generic;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Import;

namespace ZenreVex.Database
{
	public partial class PlayersRepository
	{
		/// <summary>
		/// The players of the database with their winnings, loaded by Load (the summaries built are asked of the
		/// ProcessedSummariesProvider that DatabaseModule registers first); the hands and tournament summaries
		/// auto-imported are added, a manual import reloads them all, clearing the statistics empties them.
		/// </summary>
		public PlayersRepository()
		{
			Players = new List<PlayerHandsData>();
			_processedSummariesProvider = Workflow.Get<ProcessedSummariesProvider>();
			var events = Workflow.EventAggregator;
			events.GetEvent<HandAutoImported>().Subscribe(AddHand);
			events.GetEvent<TournamentSummaryAutoImported>().Subscribe(AddHand);
			events.GetEvent<ManualImportStopped>().Subscribe(OnReloadRequested);
			events.GetEvent<StatisticsCleared>().Subscribe(OnStatisticsCleared);
		}
	}
}
