namespace ZenreVex.DataView
{
    using System.Collections.Generic;
    using Model;

    public partial class StatsTableViewLogical
    {
        /// <summary>
        /// A stats table of a HUD or popup page for the player: a grid of the table's size with the cells that are
        /// shown now (their display options hit the hand and the player, statistics allow them, their content is
        /// not empty); the others wait in <see cref="NotShownCells"/> for the player's next dynamic data.
        /// </summary>
        public StatsTableViewLogical(StatsTable statTable, StatisticsViewData statisticsViewData, StatisticsViewContext statisticsViewContext)
        {
            _statTable = statTable;
            _statisticsViewData = statisticsViewData;
            _statisticsViewContext = statisticsViewContext;
            ShownCells = new Dictionary<StatsTableCell, FrameworkElementLogical>();
            NotShownCells = new List<StatsTableCell>();

            AddColumns(statTable.ColumnCount);
            AddRows(statTable.RowCount);

            var cellsToShow = new List<StatsTableCell>();
            // A null cell list gives an empty grid of the table's size.
            foreach (StatsTableCell cell in statTable.Cells ?? new List<StatsTableCell>())
            {
                if (IsShownInitially(cell))
                    cellsToShow.Add(cell);
                else
                    NotShownCells.Add(cell);
            }

            // Cells that pass the first test can still be left out here for default content; those
            // go to NotShownCells too.
            ProcessCellsToShow(cellsToShow, statTable, AddCell, NotShownCells.Add);
        }

        /// <summary>
        /// While statistics are prohibited, only cells marked for that case are shown. A cell
        /// without display options, or a view with no current hand or no player in hand, is shown.
        /// Otherwise the initial options must hit, and the dynamic options too whenever dynamic
        /// data exists. A cell without a content filter passes filter id 0.
        /// </summary>
        private bool IsShownInitially(StatsTableCell cell)
        {
            if (_statisticsViewContext.IsStatisticsProhibited && !cell.ShouldBeShownIfStatisticsProhibited)
                return false;

            if (cell.DisplayOptions == null || _statisticsViewData.CurrentHand == null || _statisticsViewData.PlayerInHand == null)
                return true;

            return DisplayOptionsHelper.HitsInitialOptions(_statisticsViewData.CurrentHand, _statisticsViewData.PlayerInHand,
                       _statisticsViewData.CurrentHand.HeroPlayer, cell.DisplayOptions, _statisticsViewData.HandsCount,
                       !_statisticsViewData.IsReg, _statisticsViewData.GameTypeStatData, cell.ContentFilterId ?? 0)
                   && (_statisticsViewData.PlayerDynamicDisplayData == null
                       || DisplayOptionsHelper.HitsDynamicOptions(cell.DisplayOptions, _statisticsViewData.PlayerDynamicDisplayData));
        }
    }
}
