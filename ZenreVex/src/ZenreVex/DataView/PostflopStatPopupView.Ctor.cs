using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class PostflopStatPopupView
    {
        /// <summary>
        /// The details of a postflop stat: its frequency, its postflop diagram, the hero's next actions, the final
        /// stats, then its bet sizings and its board groups.
        /// </summary>
        public PostflopStatPopupView(int filterId, StatisticsViewData data, StatisticsViewContext context, Filter customFilter = null)
            : base(filterId, data, context, customFilter)
        {
            // Every section below reads Filter and Data.StatData, so without them only "No data"
            // is shown.
            if (Filter == null || Data.StatData == null)
            {
                this.AddChild(TitleTextBlock("No data"));
                return;
            }

            // The sections appear in the popup in this order.
            AddFrequency();
            this.AddChild(AddDiffActions().WithMargin(0, 8, 0, 0));
            AddNextActionStats();
            AddFinalStats();
            AddBetSizing();
            AddBoard();
        }
    }
}
