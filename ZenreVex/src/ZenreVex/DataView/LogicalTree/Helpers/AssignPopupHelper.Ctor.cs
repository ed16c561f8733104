/*
 * Stores the popup-assignable object with the statistics data and context that the helper's other
 * members work from.
 */
using ZenreVex.Model;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    public partial class AssignPopupHelper
    {
        public AssignPopupHelper(IPopupAssignable iPopupAssignable, StatisticsViewData statisticsViewData, StatisticsViewContext statisticsViewContext)
        {
            _iPopupAssignable = iPopupAssignable;
            _statisticsViewData = statisticsViewData;
            _statisticsViewContext = statisticsViewContext;
        }
    }
}
