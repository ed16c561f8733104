/*
 * Shows the showdown board cards as a draggable HUD box and keeps matching board boxes moving
 * together. A drag is turned into a fraction of the table area and published, and other views with
 * equal HudDeltaParams turn it back into pixels and shift by it.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Hud.Entities;
using ZenreVex.DataView;
using Common;
using ZenreVex.Common;
using ZenreVex.Hud.Helpers;

namespace ZenreVex.Hud.Controls;

public partial class ShowdownHudBoardViewLogical : FrameworkElementLogical
{
	private readonly HudDeltaParams _hudDeltaParams;

	private string _board;

	private readonly StatisticsViewContext _ctx;

	public HudDeltaParams HudDeltaParams
	{
		get
		{
			return _hudDeltaParams;
		}
	}

	public void OnBoardChanged(string board)
	{
		if (board != null)
		{
			_board = board;
			// A null board is ignored and the previous one is kept; a new value only flags a
			// rebuild.
			RequiresUpdate = true;
		}
	}

	public override FrameworkElement GetRootView()
	{
		// No view exists until OnBoardChanged has supplied a non-blank board.
		if (string.IsNullOrWhiteSpace(_board))
		{
			return null;
		}
		Border border = CardsStringToViewConverter.Convert(_board).HideAfterLoaded(8000).WithMargin(4.0, 2.0, 4.0, 2.0)
			.PackIntoBorder("#323232".ToBrush(), 3.0);
		HudMovingHelper.BindToMovingEvents(border, OnRootViewMoved);
		return SetProperties(border);
	}

	private void OnRootViewMoved(object sender, MovingHelper.MovedEventArgs args)
	{
		FrameworkElement frameworkElement = (FrameworkElement)sender;
		Rect? tablePrescaleClientArea = _ctx.TableHudManager?.GetTablePrescaleClientArea();
		// A move is shared only inside a Grid with a known table area, because the helpers measure
		// against both.
		if (tablePrescaleClientArea.HasValue && frameworkElement.Parent is Grid)
		{
			Point point = HudMovingHelper.GetDeltaRelativeSize(tablePrescaleClientArea.Value, args.Delta);
			if (HudMovingHelper.IsOutParentGrid(frameworkElement))
			{
				// If the drag left the grid, the clamp correction is added so that peers move by
				// the same net fraction.
				point = point.Shift(HudMovingHelper.ShiftToVisibleArea(frameworkElement, tablePrescaleClientArea.Value));
			}
			global::Common.Workflow.EventAggregator.GetEvent<ShowdownBoardViewMoved>().Publish(new ShowdownBoardViewMovedEventArgs
			{
				Delta = point,
				ViewLogical = this
			});
		}
	}

	private void EventAggregatorOnBoardMoved(ShowdownBoardViewMovedEventArgs args)
	{
		Rect? tablePrescaleClientArea;
		// Skips its own event, views without a root, views with other HudDeltaParams, and tables
		// with no known area.
		if (RootView != null && args.ViewLogical != this && args.ViewLogical.HudDeltaParams.Equals(HudDeltaParams) && (tablePrescaleClientArea = _ctx.TableHudManager?.GetTablePrescaleClientArea()).HasValue)
		{
			HudMovingHelper.ShiftByRelativeDelta(base.RootView, tablePrescaleClientArea.Value, args.Delta);
		}
	}
}
