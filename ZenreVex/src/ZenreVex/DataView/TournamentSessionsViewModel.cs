/*
 * Builds the tournament sessions listed for a player within the report date range, newest first,
 * and marks the list stale when auto-imported tournament hands involve a tracked player.
 * GetSessions copies the player's tournament summaries under a lock on psd. It pairs each summary
 * with its tournament info from the repository and lets SessionsHelper group them into session
 * view models plus a summary. HandAutoImportedGlobalHandler only raises IsRefreshRequired, and
 * Update clears it and reloads through Load. Both GetSessions and the import handler hold
 * LockObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Properties;
using Button = System.Windows.Controls.Button;

namespace ZenreVex.DataView
{
    public partial class TournamentSessionsViewModel : SessionsViewModel<TournamentSessionViewModel, TournamentSessionsSummary>
    {//--------------------------------------------------------------------------Fields (Public)
        /// <summary>
        /// While this is null, auto-imported hands never flag a refresh.
        /// </summary>
        public IPlayersProvider Players;

        //-------------------------------------------------------------------------Fields (Private)

        private bool isRefreshRequired;
        private ICommand refreshCommand;
        private TournamentInfoRepository tournamentInfoRepository;

        //--------------------------------------------------------------------------Properties (Public)

        public bool IsRefreshRequired
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isRefreshRequired; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isRefreshRequired = value;
                // Listeners of IsRefreshRequired learn each time it is set, even when the value
                // does not change.
                RaisePropertyChanged("IsRefreshRequired");
            }
        }
        public ICommand RefreshCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return refreshCommand; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { refreshCommand = value; }
        }

        //==========================================================================Methods (Private)

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IEnumerable<TournamentSessionViewModel> GetSessions(PlayerStatisticsData psd,
            out TournamentSessionsSummary summary)
        {
            if (psd == null)
                throw new ArgumentNullException("psd");

            lock (LockObject)
            {
                // Blocks until the repository has loaded, so Get can be asked about any tournament
                // id below.
                tournamentInfoRepository.WaitUntilLoaded();
                List<PlayerTournamentSummary> tournamentSummaries;
                // Only the copy of the summaries is taken under this lock; filtering and grouping
                // then run on that copy.
                lock (psd)
                {
                    // With no summaries the summary stays null and an empty list is returned.
                    if (psd.TournamentSummaries?.Summaries == null)
                    {
                        summary = null;
                        return new List<TournamentSessionViewModel>();
                    }
                    tournamentSummaries = psd.TournamentSummaries.GetAllSummariesSorted();
                }
                
                // Intersects keeps tournaments that only partly overlap the range. Sorting on
                // negated ticks puts the latest start first: starts of 200 and 100 ticks give keys
                // -200 and -100, so the 200 session leads.
                var tournaments = SessionsHelper.GetTournamentSessions(tournamentSummaries
                    .Where(a => ReportDateRange.Intersects(a.DateStart, a.DateEnd))
                    .Select(a => new Tuple<PlayerTournamentSummary, TournamentInfo>(a, tournamentInfoRepository.Get(a.TournamentId))).ToList(),
                    out summary)
                    .Select(a => new TournamentSessionViewModel(a, Psd, Players))
                    .ToList().SortBy(x => (IComparable) (-x.DateStarts.Ticks));
                return tournaments;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandAutoImportedGlobalHandler(Hand hand)
        {
            LogSessions.AutoImport.EnterMethod("TournamentSessionsViewModel.HandAutoImportedGlobalHandler");
            lock (LockObject)
            {
                if (hand.IsTourney && Players != null && ReportDateRange.Hits(hand.DatePlayed))
                {
                    var playerNick = Players.GetPlayers().FirstOrDefault(x => hand.FindPlayer(x.Nickname) != null);
                    // FirstOrDefault yields default(NicknameRoom) when no tracked nickname appears
                    // in the hand, so no refresh is flagged then.
                    if (!playerNick.Equals(default(NicknameRoom)))
                    {
                        // The list is not reloaded here; it is only marked for a refresh.
                        IsRefreshRequired = true;
                    }
                }
            }
            LogSessions.AutoImport.LeaveMethod("TournamentSessionsViewModel.HandAutoImportedGlobalHandler");
        }

        // The selected session's graph is loaded as it is shown, as the cash sessions load theirs.
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override async void SelectedSessionChangedHandler(TournamentSessionViewModel selectedSession)
        {
            // A null session or one without a graph loads nothing.
            if (selectedSession?.Graph != null)
                await selectedSession.Graph.LoadAsync();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void Update()
        {
            // The flag is cleared before the reload, so a hand imported while Load runs can set it
            // again.
            IsRefreshRequired = false;

            await Load();
        }
    }
}
