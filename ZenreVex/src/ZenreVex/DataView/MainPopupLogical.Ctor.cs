using Common;
using ZenreVex.Import;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class MainPopupLogical
	{
		/// <summary>
		/// The player's main popup: the popup of the profile given, shown with the player's statistics; while auto-import
		/// runs, a hand of the player imported updates it.
		/// </summary>
		public MainPopupLogical(StatisticsViewData data, StatisticsViewContext context, PopupProfile popupProfile)
			: base(popupProfile?.Popup, data, context)
		{
			// UpdateTabStatsControl reads Data, so Data is set before the subscription.
			Data = data;
			Context = context;
			// Each imported hand reaches UpdateTabStatsControl, which filters it.
			Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(UpdateTabStatsControl);
		}
	}
}
