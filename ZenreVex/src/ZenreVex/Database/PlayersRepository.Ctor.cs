using System.Collections.Generic;
using Common;
using ZenreVex.Import;

namespace ZenreVex.Database
{
	public partial class PlayersRepository
	{
		/// <summary>
		/// The players with their winnings, read by Load; the hands and summaries auto imported are added as they come,
		/// the players are read again after a manual import and dropped when the statistics are cleared.
		/// </summary>
		public PlayersRepository()
		{
			Players = new List<PlayerHandsData>();
			_processedSummariesProvider = Workflow.Get<ProcessedSummariesProvider>();
			PlayerUpdated = delegate { };
			// Auto imported hands and summaries are merged in as they arrive.
			Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(AddHand);
			Workflow.EventAggregator.GetEvent<TournamentSummaryAutoImported>().Subscribe(AddHand);
			// A finished manual import rereads every player from the database instead of merging.
			Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(OnReloadRequested);
			Workflow.EventAggregator.GetEvent<StatisticsCleared>().Subscribe(OnStatisticsCleared);
		}
	}
}
