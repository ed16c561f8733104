using ZenreVex.DataView;
using ZenreVex.Hud.Helpers;

namespace ZenreVex.Hud.Controls;

public partial class ShowdownHudBoardViewLogical
{
	/// <summary>The last showdown's board over the table; it moves with the other HUD windows of the same place.</summary>
	public ShowdownHudBoardViewLogical(string board, StatisticsViewContext ctx, HudDeltaParams hudDeltaParams)
	{
		_board = board;
		_ctx = ctx;
		_hudDeltaParams = hudDeltaParams;
		// The subscription lasts for the object's lifetime, so drags of other board views reach
		// it.
		global::Common.Workflow.EventAggregator.GetEvent<ShowdownBoardViewMoved>().Subscribe(EventAggregatorOnBoardMoved);
	}
}
