using Common;
using ZenreVex.Database;

namespace ZenreVex.Import.Helpers
{
    public partial class TournamentSummaryBuildHelper
    {
        /// <summary>
        /// Builds tournament summaries into the players' statistics that the provider gives, and into the tournaments' info.
        /// </summary>
        public TournamentSummaryBuildHelper(IPsdForTournamentSummaryProvider provider)
        {
            _provider = provider;
            // The info repository is taken from Workflow once; the player statistics come from the
            // given provider.
            _infoRepository = Workflow.Get<TournamentInfoRepository>();
        }
    }
}
