/*
 * Cash-game session list model: it builds session rows from a player's report data within the
 * report date range, newest first, and merges hands that arrive by auto-import into an overlapping
 * session or a new one. Initial loading and auto-import both lock LockObject, which guards
 * Sessions and Summary. Auto-import waits for any running load before it takes the lock. Two
 * converters turn session start and end times or lengths into display text and column widths.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Gurock.SmartInspect;

#endregion

namespace ZenreVex.DataView
{
    public partial class CashSessionsViewModel : SessionsViewModel<CashSessionViewModel, SessionsSummary>
    {
        /// <summary>
        /// Supplies the tracked nicknames used to pick the hero seat in each hand, and is passed to
        /// every session row.
        /// </summary>
        public IPlayersProvider Players;
        /// <summary>
        /// Used to build per-hand report data for imported hands.
        /// </summary>
        private readonly PlayersBaseStatsRepository repository = Workflow.Get<PlayersBaseStatsRepository>();

        #region Protected Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IEnumerable<CashSessionViewModel> GetSessions(PlayerStatisticsData psd, out SessionsSummary summary)
        {
            if (psd == null)
                throw new ArgumentNullException(nameof(psd));

            // LockObject is taken before psd, so the session list is not rebuilt while auto-import
            // is changing it.
            lock (LockObject)
            {
                lock (psd)
                {
                    // With no cash data there is nothing to group, so the summary stays null and
                    // the list is empty.
                    if (psd.ReportData?.CashDatas == null)
                    {
                        summary = null;
                        return new List<CashSessionViewModel>();
                    }

                    // Sorting by negative start ticks puts the newest session first: a 20:00 start
                    // sorts ahead of an 18:00 start.
                    return SessionsHelper
                        .GetSessions(psd.ReportData.CashDatas.Where(a => ReportDateRange.Hits(a.Date)), out summary)
                        .Select(a => new CashSessionViewModel(a, Players))
                        .ToList()
                        .SortBy(session => -session.DateStarts.Ticks);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override async void SelectedSessionChangedHandler(CashSessionViewModel selectedSession)
        {
            // Sessions without a graph are left alone.
            if (selectedSession != null && selectedSession.Graph != null)
            {
                await selectedSession.Graph.LoadAsync();

                // Selects the first hand tab when none is selected, so the hands panel opens on a
                // tab.
                if (selectedSession.Hands.Tabs.All(x => !x.IsSelected))
                    selectedSession.Hands.Tabs.First().IsSelected = true;

                // Sessions that auto-import has grown since they were built are rebuilt here, when
                // the user opens them.
                if (selectedSession.IsRefreshRequired)
                    selectedSession.RefreshCommand.Execute(null);
            }
        }

        #endregion

        #region Public Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandAutoImportedGlobalHandler(Hand hand)
        {
            LogSessions.AutoImport.EnterMethod(nameof(CashSessionsViewModel) + "." + nameof(HandAutoImportedGlobalHandler));
            // Waits for any running load first, so the hand is not merged into a list that is
            // about to be replaced.
            WaitWhileLoading();

            lock (LockObject)
            {
                // Tourney hands are ignored; a null date range accepts every date.
                if (hand.IsTourney || (ReportDateRange != null && !ReportDateRange.Hits(hand.DatePlayed)))
                {
                    LogSessions.AutoImport.LeaveMethod(nameof(CashSessionsViewModel) + "." + nameof(HandAutoImportedGlobalHandler));
                    return;
                }

                try
                {
                    NicknameRoom player;
                    player = Players.GetPlayers().FirstOrDefault(nicknameRoom => hand.FindPlayer(nicknameRoom.Nickname) != null);
                    // No tracked nickname sits in this hand, so it has no hero; the finally block
                    // still logs the exit.
                    if (Equals(player, default(NicknameRoom)))
                        return;

                    CashSessionViewModel found = Sessions.FirstOrDefault(a => a.CashSession != null && a.CashSession.OverlapsHand(hand));
                    if (found == null)
                    {
                        // The new session is added through the dispatcher at background priority
                        // because Sessions is bound to the UI.
                        ZenreVex.Common.DispatcherHelper.Invoke(() => Sessions.Add(new CashSessionViewModel(new CashSession(ReportHandData.FromHand(hand, hand.FindPlayer(player.Nickname), hand.IdInDatabase, repository)), Players)), DispatcherPriority.Background);
                    }
                    else if (found.CashSession != null)
                    {
                        // The summary grows by the change in length: a 60-minute session extended
                        // to 75 minutes adds 15 minutes.
                        var length = found.CashSession.Length;
                        found.CashSession.Add(hand, player);
                        if (!found.IsRefreshRequired)
                            found.IsRefreshRequired = true;

                        if (Summary != null)
                            Summary.TotalLength += found.CashSession.Length - length;
                    }

                    // The hand's winnings count toward the summary whether the hand joined an
                    // existing session or started a new one.
                    if (Summary != null)
                        Summary.WinningsData.Add(ReportHandData.FromHand(hand, hand.FindPlayer(player.Nickname), hand.IdInDatabase, repository));
                }
                catch (Exception exception)
                {
                    LogSessions.AutoImport.LogExceptionUnique("in CashSessiosViewModel.HandAutoImportedGlobalHandler",
                        exception, null, Level.Warning);
                }
                finally
                {
                    LogSessions.AutoImport.LeaveMethod(nameof(CashSessionsViewModel) + "." + nameof(HandAutoImportedGlobalHandler));
                }
            }
        }

        #endregion

        #region Private Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandAutoImportedGlobalHandlerAsync(Hand a)
        {
            // Runs the handler on the thread pool so the caller does not block on loading or the
            // lock.
            Task.Run(() => HandAutoImportedGlobalHandler(a));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Sessions_CollectionChanged(CashSessionViewModel a)
        {
            if (Sessions.Contains(a))
                Summary = Summary;
        }

        #endregion
    }

    public class DateRangeToSessionLengthConverter : IMultiValueConverter
    {
        #region Public Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects start and end DateTime values, in that order.
            var start = (DateTime)values[0];
            var lengh = (DateTime)values[1] - start;

            // Whole hours are truncated, and the rest is rounded to minutes: 1 h 45 min gives "1h
            // 45m", and 40 min gives "40m".
            if ((int)lengh.TotalHours > 0)
                return $"{(int)lengh.TotalHours}h {Math.Round(lengh.TotalMinutes - (int)lengh.TotalHours * 60)}m";

            return $"{Math.Round(lengh.TotalMinutes)}m";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    public class SessionLengthMinColumnWidthConverter : MarkupConverter
    {
        #region Public Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var lengh = (TimeSpan)value;
            // Measures the formatted length text in Roboto at size 14, so the column fits its
            // widest value.
            var text = new System.Windows.Media.FormattedText((string)new TimeSpanToLengthInHoursConverter().Convert(lengh, null, null, null), System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, FontProvider.Roboto, 14, System.Windows.Media.Brushes.Black);

            // Adds 4 units of padding to the measured text width.
            return text.Width + 4;
        }

        #endregion
    }

    /// <summary>
    /// Session row type that adds nothing to CashSessionViewModel; its constructor only passes the
    /// session and player provider to the base.
    /// </summary>
    public class CurrentCashSessionViewModel : CashSessionViewModel
    {
        public CurrentCashSessionViewModel(CashSession cashSession, IPlayersProvider players)
            : base(cashSession, players)
        {
        }
    }
}
