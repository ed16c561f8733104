using Common;
using ZenreVex.Database;
using ZenreVex.Import;

namespace ZenreVex.DataView
{
    public partial class TournamentSessionsViewModel
    {
        /// <summary>
        /// The player's tournament sessions (the tournaments' infos from their repository); a tournament hand of the
        /// player auto-imported within the date range asks for a refresh, which loads the sessions again.
        /// </summary>
        public TournamentSessionsViewModel()
        {
            // The repository is kept for GetSessions, which waits until it has loaded before
            // reading tournament infos from it.
            tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();
            RefreshCommand = new RelayCommand(Update);
            // The handler only sets IsRefreshRequired; the sessions load again only when
            // RefreshCommand runs Update.
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(HandAutoImportedGlobalHandler);
        }
    }
}
