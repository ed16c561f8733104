/*
 * Builds the content for one HUD or popup page item and wraps it in a Border. The constructor
 * picks a content logical from the item's content type and adds it as the only logical child, and
 * GetRootView then makes the Border that holds its view. In a HUD, dragging a border publishes
 * StatPageItemMovedInHud with a delta relative to the table area. Every other HUD item receives
 * that event and shifts itself only when it is at the same place and the replayer rule allows it.
 * RootView stays null until GetRootView runs, so moves that arrive before then are ignored.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Hud.Helpers;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	/// <summary>
	/// An item of a HUD or popup page for a player: its content (a stats table, a preflop diagram, an inner popup,
	/// notes or hands) in the item's border. In a HUD it moves by the mouse, and the items of the same place in the
	/// other HUD windows move with it.
	/// </summary>
	public class StatPageItemViewLogical : FrameworkElementLogical
	{
		public readonly StatPageItem StatPageItem;
		public readonly StatisticsViewData Data;
		public readonly StatisticsViewContext Context;
		public readonly HudDeltaParams HudDeltaParams;

		public NicknameRoom Player => Data.Player;

		public StatPageItemViewLogical(StatPageItem statPageItem, StatisticsViewData data, StatisticsViewContext context, HudDeltaParams hudDeltaParams)
		{
			StatPageItem = statPageItem;
			Data = data;
			Context = context;
			HudDeltaParams = hudDeltaParams;

			// Content types outside the switch give null, and such an item shows an empty border.
			FrameworkElementLogical content = CreateContentLogical();
			if (content != null)
				AddLogicalChild(content);

			// Only HUD items subscribe, so popup items never follow a HUD move.
			if (context.IsHud)
				Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>().Subscribe(OnStatPageItemMovedInHud);
		}

		private FrameworkElementLogical CreateContentLogical()
		{
			switch (StatPageItem.Content)
			{
				case StatsTable statsTable:
					return new StatsTableViewLogical(statsTable, Data, Context);
				case PreflopDiagramOptions preflopDiagramOptions:
					return new PreflopDiagramViewLogical(preflopDiagramOptions, Data, Context);
				case Popup popup:
					// An inner popup gets a clone of the context with IsInnerPopup set.
					return new PopupViewLogical(popup, Data, Context.Clone(x => x.IsInnerPopup = true));
				case NotesContainer notesContainer:
					return new NotesContainerViewLogical(notesContainer, Data, Context, StatPageItem.Bounds.Width);
				case HandsContainer handsContainer:
					// The hands container gets a clone of the data that carries only its filter's
					// stat data, which is null when there is no game-type stat data.
					return new HandsContainerViewLogical(handsContainer.FilterId.GetEntity<Filter>(),
						Data.Clone().WithStatData(Data.GameTypeStatData?.GetStatData(handsContainer.FilterId)), Context, StatPageItem.Bounds.Size);
				default:
					return null;
			}
		}

		public override FrameworkElement GetRootView()
		{
			var border = new Border();
			if (StatPageItem.Border != null)
				border.WithBorderOptions(StatPageItem.Border);

			if (Context.IsHud)
				border.BindToMovingEvents(OnMoved);

			// OnStatPageItemMovedInHud shifts this RootView.
			RootView = border;
			ManualTreeHelper.SetLogicalView(border, this);
			return SetProperties(border);
		}

		public override void AddChild(FrameworkElement rootView, FrameworkElement child)
		{
			((Border)rootView).Child = child;
		}

		public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
		{
			var border = (Border)rootView;
			// The border is cleared only when the given child is the one it holds.
			if (border.Child == child)
				border.Child = null;
		}

		public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
		{
			if (((Border)rootView).Child is FrameworkElement child)
				yield return child;
		}

		private void OnMoved(object sender, MovingHelper.MovedEventArgs e)
		{
			var view = (FrameworkElement)sender;
			Rect? area = Context.TableHudManager?.GetTablePrescaleClientArea();

			// Nothing is published when there is no table area or the item is not in a Grid.
			if (area == null || !(view.Parent is Grid))
				return;

			// The delta is published relative to the table area, and each receiver scales it back
			// with its own area in ShiftByRelativeDelta.
			Point delta = HudMovingHelper.GetDeltaRelativeSize(area.Value, e.Delta);

			// If the item now lies outside its grid, the delta is extended to bring it back into
			// view, and receivers get the extended delta.
			if (HudMovingHelper.IsOutParentGrid(view))
				delta = delta.Shift(HudMovingHelper.ShiftToVisibleArea(view, area.Value));

			Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>().Publish(new StatPageItemMovedInHudEventArgs
			{
				StatPageItemViewLogical = this,
				Delta = delta
			});
		}

		private void OnStatPageItemMovedInHud(StatPageItemMovedInHudEventArgs args)
		{
			// The sender has already moved by dragging, and an item that was never shown has
			// nothing to shift.
			if (args.StatPageItemViewLogical == this || RootView == null)
				return;

			if (!args.StatPageItemViewLogical.HudDeltaParams.EqualsIgnoringIsReplayer(HudDeltaParams))
				return;

			// A replayer item and a real-table item do not move each other unless the replayer HUD
			// is synchronized with the real game.
			if (!ConfigReplayer.I.SynscronizeHUDWithRealGame && Context.IsReplayer != args.StatPageItemViewLogical.Context.IsReplayer)
				return;

			Rect? area = Context.TableHudManager?.GetTablePrescaleClientArea();
			if (area == null)
				return;

			HudMovingHelper.ShiftByRelativeDelta(RootView, area.Value, args.Delta);
		}

		public override string ToString() => $"[SPI: {StatPageItem.Content}]";
	}
}
