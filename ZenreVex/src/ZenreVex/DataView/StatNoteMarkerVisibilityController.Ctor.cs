using System.Windows;
using Common;

namespace ZenreVex.DataView
{
    public partial class StatNoteMarkerVisibilityController
    {
        /// <summary>
        /// The marker of a stat with notes on the player: put into the stat's grid once the stat is loaded when the
        /// player has notes on its filter, shown or hidden as notes on that filter are saved.
        /// </summary>
        public StatNoteMarkerVisibilityController(FrameworkElement host, StatisticsViewData statisticsViewData, int filterId,
            int marginTop, int marginLeft, int marginRight, int marginBottom)
        {
            _host = host;
            _statisticsViewData = statisticsViewData;
            _filterId = filterId;
            _marginTop = marginTop;
            _marginLeft = marginLeft;
            _marginRight = marginRight;
            _marginBottom = marginBottom;
            // The player is taken once, so saves for other players are ignored.
            _nicknameRoom = statisticsViewData.Player;
            // The marker goes into the parent Grid, so it is added only once the host is loaded.
            _host.Loaded += ProcessView;
            // A note saved on this filter later shows or hides the marker.
            Workflow.EventAggregator.GetEvent<NotesOnStatSaved>().Subscribe(SetHasNotesFromFilterId);
        }
    }
}
