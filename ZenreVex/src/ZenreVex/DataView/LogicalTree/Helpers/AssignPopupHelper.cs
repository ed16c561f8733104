/*
 * Attaches the assigned statistics popup to an element, either on click or on hover through a
 * PopupTreeController, depending on the OpenAssignedPopupOnMouseClick setting. Both paths open it
 * with a cloned context in which IsHud is false and IsAssignedPopup is true.
 */
using System.Windows;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
	public partial class AssignPopupHelper : IAssignPopupHelper
    {
        private readonly IPopupAssignable _iPopupAssignable;
        private readonly StatisticsViewData _statisticsViewData;
        private readonly StatisticsViewContext _statisticsViewContext;

		public void AssignPopup(FrameworkElement element)
		{
			// Nothing is attached when no popup is assigned or the assigned id is 0.
			if (!_iPopupAssignable.IsPopupAssigned || _iPopupAssignable.AssignedPopupId == 0)
				return;

			if (ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
			{
				StatsTableCellPopupHelper.AssignPopupOnClick(element, _iPopupAssignable.AssignedPopupId,
					_statisticsViewData,
					_statisticsViewContext.Clone(x =>
					{
						x.IsHud = false;
					}, x =>
					{
						x.IsAssignedPopup = true;
					}));
			}
			else
			{
				// The hover delay depends on whether the original context is a HUD.
				new PopupTreeController(element, AssignedPopupWindow,
					ConfigStatsPopupGeneral.HoverDelay(_statisticsViewContext.IsHud));
			}
		}

		private Window AssignedPopupWindow()
		{
			// do not use any popup when disabled in the settings
			if (_statisticsViewContext.IsHud && ConfigHudGeneral.I.DisablePopups)
				return null;

			return StatsTableCellPopupHelper.GetAssignedPopupWindow(_iPopupAssignable.AssignedPopupId,
				_statisticsViewData,
				_statisticsViewContext.Clone(x =>
				{
					x.IsHud = false;
				}, 
				x =>
				{
					x.IsAssignedPopup = true;
				}));
		}
	}
}
