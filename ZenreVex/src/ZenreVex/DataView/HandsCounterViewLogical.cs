using System.Windows;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	/// <summary>
	/// A hands counter cell of a stats table: the player's unchecked hands that matched the cell's filter.
	/// </summary>
	public class HandsCounterViewLogical : FrameworkElementLogical
	{
		private readonly HandsCounterCellContent handsCounterCellContent;
		private readonly NicknameRoom player;

		/// <summary>
		/// Alignment is copied here so the logical element and the view it builds line up the same
		/// way.
		/// </summary>
		public HandsCounterViewLogical(HandsCounterCellContent handsCounterCellContent, NicknameRoom player, StatisticsViewContext context)
		{
			this.handsCounterCellContent = handsCounterCellContent;
			this.player = player;
			HorizontalAlignment = handsCounterCellContent.HorizontalAlignment;
			VerticalAlignment = handsCounterCellContent.VerticalAlignment;
		}

		/// <summary>
		/// Each call builds a new view and keeps it as RootView.
		/// </summary>
		public override FrameworkElement GetRootView() => RootView = SetProperties(new HandsCounterManualView(handsCounterCellContent, player));

		/// <summary>
		/// The cell's content describes it, as the view's tooltip also does.
		/// </summary>
		public override string ToString() => handsCounterCellContent.ToString();
	}
}
