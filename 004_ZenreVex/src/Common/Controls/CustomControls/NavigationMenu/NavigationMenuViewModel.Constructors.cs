using Common;
using ZenreVex.Import;

namespace ZenreVex.Common
{
    public partial class NavigationMenuViewModel
    {
        /// <summary>The menu of a window of the given title: range research, reports and sessions (these two not while
        /// a manual import runs) and the settings.</summary>
        public NavigationMenuViewModel(string title)
        {
            Title = title;
            importStateProvider = Workflow.Get<ImportStateProvider>();
            OpenRangeResearchWindowCommand = new RelayCommand(OpenRangeResearchWindowExecute);
            OpenReportsCommand = new RelayCommand(OpenReportsExecute, CanOpenReportsExecute);
            OpenSessionsCommand = new RelayCommand(OpenSessionsExecute, CanOpenSessionsExecute);
            OpenConfigurationEditorCommand = new RelayCommand(OpenConfigurationEditorExecute);
            OpenHudEditorCommand = new RelayCommand(OpenHudEditorExecute);
            OpenPopupEditorCommand = new RelayCommand(OpenPopupEditorExecute);
        }
    }
}
