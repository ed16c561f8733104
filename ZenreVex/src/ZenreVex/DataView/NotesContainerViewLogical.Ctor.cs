using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class NotesContainerViewLogical
    {
        /// <summary>The player's notes of the container's note group, in a box of the width given.</summary>
        public NotesContainerViewLogical(NotesContainer container, StatisticsViewData data, StatisticsViewContext context, double graphWidth)
        {
            _container = container;
            _data = data;
            _context = context;
            // The graph width becomes the notes' minimum width.
            _graphWidth = graphWidth;
        }
    }
}
