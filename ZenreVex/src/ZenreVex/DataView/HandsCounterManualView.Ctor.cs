using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class HandsCounterManualView
	{
		/// <summary>
		/// The count of the player's hands that matched the counter's filter and are not yet checked, in the cell's
		/// font; it follows the counter's changes, and a click (not right after the last one) marks them checked.
		/// </summary>
		public HandsCounterManualView(HandsCounterCellContent handsCounterCellContent, NicknameRoom player)
		{
			// The provider is taken before UpdateCounter so the first count can be read right
			// away.
			this.handsCounterCellContent = handsCounterCellContent;
			this.player = player;
			handsCounterDataProvider = Workflow.Get<HandsCounterDataProvider>();
			counterTextBlock = new TextBlock().WithFontOptions(handsCounterCellContent.FontOptions ?? FontOptions.Default);
			Child = counterTextBlock;
			HorizontalAlignment = handsCounterCellContent.HorizontalAlignment;
			VerticalAlignment = handsCounterCellContent.VerticalAlignment;
			ToolTip = handsCounterCellContent.ToString();
			// Shows the current count once; later counts arrive through HandsCounterValueChanged.
			UpdateCounter(handsCounterDataProvider.GetUncheckedHandsCount(handsCounterCellContent.FilterId, player));
			Workflow.EventAggregator.GetEvent<HandsCounterValueChanged>().Subscribe(HandsCounterDataProvider_ManualCounterValueChanged);
			MouseLeftButtonUp += (s, e) =>
			{
				// The check runs before the new time is stored, so it measures from the previous
				// click.
				CheckLastUpdate();
				SetLastCheckedTime();
			};
		}
	}
}
