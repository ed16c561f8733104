using System;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public partial class SessionsWindowViewModel
    {
        /// <summary>
        /// The sessions window: the cash and tournament sessions within the date range last applied (all time when
        /// none), the mode last chosen, the player dialog (the sessions of the player or alias chosen, the last one
        /// chosen at the start); an applied date range loads the sessions again.
        /// </summary>
        public SessionsWindowViewModel()
        {
            // With no saved range the window covers all time up to now, and that range is also the
            // one shown as last applied.
            var dateRange = ConfigSessions.I.DateRange ?? new ReportDateRange { AllTime = true, DateEnds = DateTime.Now };
            DateRange = new ReportDateRangeViewModel { LastAppliedDateRange = dateRange };
            DateRange.SetModel(dateRange);
            // From here on, each applied range is saved and the sessions are loaded again for it.
            DateRange.DateRangeChanged += LoadSessions;

            CashSessions = new CashSessionsViewModel { ReportDateRange = dateRange };
            TournamentSessions = new TournamentSessionsViewModel { ReportDateRange = dateRange };
            // This sets the field, not the property, so construction neither loads sessions nor
            // saves the mode.
            _isTourneysMode = ConfigSessions.I.IsTourniesSessionsSelected;
            NavigationMenu = new NavigationMenuViewModel("Sessions"); // no resource names the window
            PlayerDialog = new PlayerDialogViewModel(this);

            // With no player or alias chosen yet, nothing is loaded until one is picked in the
            // dialog.
            var players = PlayerDialog.SelectedPlayersProvider;
            if (players != null)
                SetPlayerInfo(players);
        }
    }
}
