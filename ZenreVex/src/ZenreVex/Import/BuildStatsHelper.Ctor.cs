using Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
	public partial class BuildStatsHelper
	{
		/// <summary>
		/// Builds the stats of hands into the players' statistics of the cache given (the program's PsdCache for the
		/// auto import, a partial one per thread for the building of the stats of the database).
		/// </summary>
		public BuildStatsHelper(PsdCache psdCache)
		{
			// The repositories are taken from Workflow once, so they must be registered before any
			// instance is built.
			PsdCache = psdCache;
			buildStatsDataHelper = new BuildStatsDataHelper();
			preparedFiltersRepository = Workflow.Get<PreparedFiltersRepository>();
			playersBaseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
			tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();
			processedSummariesProvider = Workflow.Get<ProcessedSummariesProvider>();
		}
	}
}
