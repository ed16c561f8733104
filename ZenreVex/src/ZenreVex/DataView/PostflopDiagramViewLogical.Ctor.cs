using System.Collections.Generic;
using System.Windows.Media;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class PostflopDiagramViewLogical
    {
        /// <summary>
        /// The postflop diagram of the cell's filter on the player's statistics: a cell for each hand group hit
        /// (only against the hero, of one bet sizing or of one board group when asked), built again when the
        /// player's data of that filter changes; under restrictions only the groups' names, split by grey slashes.
        /// </summary>
        public PostflopDiagramViewLogical(PostflopDiagramCellContent content, StatisticsViewData statData, StatisticsViewContext statsContext,
            bool isVsHeroMode = false, int betSizingFilter = 0, int boardGroupFilter = 0)
        {
            // Cells are built once here; afterwards only the subscription below rebuilds them,
            // through UpdateCells on this same list.
            _content = content;
            _statData = statData;
            _statsContext = statsContext;
            _isVsHeroMode = isVsHeroMode;
            _betSizingFilter = betSizingFilter;
            _boardGroupFilter = boardGroupFilter;
            _isHeroStatisticsMode = statsContext.IsHerosStatisticsMode;
            _dividerElementForeground = Brushes.Gray;
            Cells = new List<PostflopDiagramCellRenderData>();
            CreateCells();
            // Without a game type there is no key to subscribe by, so the diagram keeps the cells
            // built here for its whole life.
            if (statData.GameTypeOption != null)
                statsContext.FilterStatDataEventAggregator?.Subscribe(content.FilterId, statData.Player, statData.GameTypeOption.GameType, this, x => x.UpdateCells());
        }
    }
}
