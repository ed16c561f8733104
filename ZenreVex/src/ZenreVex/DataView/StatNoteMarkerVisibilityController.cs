/*
 * Draws a small 5x5 marker at the top right of a stat element's parent grid when the player has
 * notes under the stat's filter id. The controller is kept on the element through an attached
 * property. On the host's first Loaded, the marker is created if the statistics data lists the
 * filter id among those with notes. Later, a notes-saved event for the same filter and player
 * creates the marker if needed and sets its visibility from the current notes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class StatNoteMarkerVisibilityController
    {
        /// <summary>
        /// Attached property that holds the controller on an element, with null as its default.
        /// </summary>
        public static readonly DependencyProperty StatNoteMarkerVisibilityControllerProperty =
            DependencyProperty.RegisterAttached("StatNoteMarkerVisibilityController", typeof(StatNoteMarkerVisibilityController), typeof(StatNoteMarkerVisibilityController), new PropertyMetadata(null));

        public static StatNoteMarkerVisibilityController GetStatNoteMarkerVisibilityController(DependencyObject obj)
        {
            return (StatNoteMarkerVisibilityController)obj.GetValue(StatNoteMarkerVisibilityControllerProperty);
        }

        public static void SetStatNoteMarkerVisibilityController(DependencyObject obj, StatNoteMarkerVisibilityController value)
        {
            obj.SetValue(StatNoteMarkerVisibilityControllerProperty, value);
        }

        private readonly FrameworkElement _host;
        private readonly int _filterId;
        private readonly int _marginTop;
        private readonly int _marginLeft;
        private readonly int _marginRight;
        private readonly int _marginBottom;
        private readonly NicknameRoom _nicknameRoom;
        private readonly StatisticsViewData _statisticsViewData;
        /// <summary>
        /// Set once a marker exists, so later saves reuse it instead of adding another rectangle to
        /// the grid.
        /// </summary>
        private bool _hasNotes = false;

        private Rectangle _marker;

        private void SetHasNotesFromFilterId(NotesSavedEventArgs a)
        {
            // Events for other filters or other players are ignored.
            if (a.FilterId != _filterId)
                return;
            if (!Equals(a.Player, _nicknameRoom))
                return;
            if (!_hasNotes)
            {
                _marker = CreateMarker();
            }
            
            // If the last note for this filter was removed, the marker is collapsed but stays in
            // the grid.
            _marker.Visibility = _statisticsViewData.PlayerNotes.Notes.Any(x => x.FilterId == _filterId) ? Visibility.Visible : Visibility.Collapsed;
        }
        
        private void ProcessView(object o, RoutedEventArgs routedEventArgs)
        {
            // Unsubscribing first makes the check run only on the first load, even if the element
            // is loaded again.
            _host.Loaded -= ProcessView;
            // Comparing with true treats missing data or a missing id set as having no notes.
            if (_statisticsViewData?.FilterIdsWithNotes?.Contains(_filterId) != true)
            {
                return;
            }
            _marker = CreateMarker();
        }

        private Rectangle CreateMarker()
        {
            Rectangle marker;
            // The marker goes into the nearest parent Grid with the stored margins. It is not
            // hit-test visible, so it does not block input on the stat.
            _host.FindParent<Grid>().AddChild(marker = new Rectangle
            {
                Fill = BrushCache.Default.GetBrush(ConfigNotes.I.StatNoteMarkerBrush),
                Width = 5,
                Height = 5,
                IsHitTestVisible = false,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Right,
            }, _marginTop, _marginLeft, _marginRight, _marginBottom, 1);
            _hasNotes = true;
            return marker;
        }
    }
}
