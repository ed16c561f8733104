using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.Poker.Entities;

namespace ZenreVex.DataView
{
    public partial class PreflopDiagramViewLogical
    {
        /// <summary>
        /// The preflop diagram of the options' filter on the player's statistics, in the options' size: its cells
        /// (against the hero, of a bet sizing, of raises or calls, within a preflop range, as asked) are built at
        /// once and built again when the player's data of that filter changes with a hand the diagram holds.
        /// </summary>
        public PreflopDiagramViewLogical(PreflopDiagramOptions diagramOptions, StatisticsViewData viewData, StatisticsViewContext viewContext,
            bool isGtoReport = false, int actionIndex = 0, bool? isRaiseMode = null, bool[] preflopRange = null)
        {
            this.diagramOptions = diagramOptions;
            this.viewData = viewData;
            this.viewContext = viewContext;
            this.isGtoReport = isGtoReport;
            this.actionIndex = actionIndex;
            this.isRaiseMode = isRaiseMode;
            // Without a preflop range, no range is passed to the data proxy.
            rangeHoldem = preflopRange != null ? new PreflopRangeHoldem(preflopRange) : null;
            // An unknown size id falls back to the largest allowed size.
            size = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(diagramOptions.SizeId) ?? PreflopDiagramAllowedSizes.GetMaxSize();
            Cells = new List<PreflopDiagramCellRenderData>();
            // The cells are built at once, so the first root view already has them.
            updateCellsInner();
            // Without a game type there is no subscription, and the cells are never rebuilt. The
            // handler receives the view as x.
            if (viewData.GameTypeOption != null)
                viewContext.FilterStatDataEventAggregator?.Subscribe(diagramOptions.FilterId, viewData.Player, viewData.GameTypeOption.GameType, this, x => x.updateCells());
        }
    }
}
