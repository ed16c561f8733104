using Common;
using ZenreVex.Import;
using ZenreVex.MarkedHands;

namespace ZenreVex.Common
{
    public partial class NavigationMenuViewModel
    {
        /// <summary>The menu of a window of the given title: the marked hands, the filters, badges and expression stats
        /// editors, range research, reports and sessions (these two not while a manual import runs) and the settings.</summary>
        public NavigationMenuViewModel(string title)
        {
            Title = title;
            // Fetched before the commands are built, because the reports and sessions CanExecute
            // read it.
            importStateProvider = Workflow.Get<ImportStateProvider>();
            // The marked hands command calls the static service directly and is always enabled.
            OpenMarkedHandsCommand = new RelayCommand(MarkedHandsService.OpenMarkedHandsWindow);
            OpenFiltersEditorCommand = new RelayCommand(OpenFiltersEditorExecute);
            OpenBadgesEditorCommand = new RelayCommand(OpenBadgesEditorExecute);
            OpenExpressionStatsEditorCommand = new RelayCommand(OpenExpressionStatsEditorExecute);
            OpenRangeResearchWindowCommand = new RelayCommand(OpenRangeResearchWindowExecute);
            // Reports and sessions are disabled while a manual import runs; every other command is
            // always enabled.
            OpenReportsCommand = new RelayCommand(OpenReportsExecute, CanOpenReportsExecute);
            OpenSessionsCommand = new RelayCommand(OpenSessionsExecute, CanOpenSessionsExecute);
            OpenConfigurationEditorCommand = new RelayCommand(OpenConfigurationEditorExecute);
            OpenHudEditorCommand = new RelayCommand(OpenHudEditorExecute);
            OpenPopupEditorCommand = new RelayCommand(OpenPopupEditorExecute);
        }
    }
}
