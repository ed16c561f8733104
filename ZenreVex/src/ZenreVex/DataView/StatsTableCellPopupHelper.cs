/*
 * Builds the windows that open from stat table cells. GetFilterStatPopupWindow turns a cell's
 * filter id into a preflop or postflop stat view, puts the player's notes for that stat beneath
 * it, and adds the filter's description. GetAssignedPopupWindow resolves an id to a popup profile
 * or to a single stat page and shows it in a window that saves notes for the player.
 * AssignPopupOnClick opens that window on left click. Both windows close on left click and open
 * the main popup on a click without movement.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public static class StatsTableCellPopupHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Window GetFilterStatPopupWindow(StatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context)
		{
			// The flags are set on the object Clone returns, so the caller's context keeps its own
			// flags.
			context = context.Clone();
			context.IsMainPopup = false;
			context.IsAssignedPopup = false;
			context.IsStatsPopup = true;
			// With no stat data, or an id that names no filter, null is returned and no window is
			// shown.
			if (data.StatData == null)
			{
				return null;
			}

			Filter filter = statCellContent.EntityId.GetFilter();

			if (filter == null)
			{
				return null;
			}

			// Any filter that is not preflop gets the postflop view. The two branches differ only
			// in the view type.
			if (!filter.IsPreflopFilter())
			{
				// The 8 margin pads the content inside the dark scroll viewer, and the -8 margin
				// around the viewer gives that space back.
				return new PopupWithDescriptionWindow(WithStatNotes(new PostflopStatPopupView(statCellContent.EntityId, data, context), statCellContent.EntityId, data, context).WithMargin(8, 8, 8, 8).PackedIntoDarkScrollViewer().WithMargin(-8, -8, -8, -8), filter.GetDescriptionView())
					.ReduceHeightToFitWorkingArea()
					.ToMoveWindowByLeftMouse()
					.ToPinOnMoved()
					.ToPinOnRightClick()
					.ToOpenMainPopupOnClickWithoutMove(data.Player, data.GameTypeOption, context, data.CurrentHand)
					.ToCloseOnLeftClick();
			}

			return new PopupWithDescriptionWindow(WithStatNotes(new PreflopStatPopupView(statCellContent.EntityId, data, context), statCellContent.EntityId, data, context).WithMargin(8, 8, 8, 8).PackedIntoDarkScrollViewer().WithMargin(-8, -8, -8, -8), filter?.GetDescriptionView())
				.ReduceHeightToFitWorkingArea()
				.ToMoveWindowByLeftMouse()
				.ToPinOnMoved()
				.ToPinOnRightClick()
				.ToOpenMainPopupOnClickWithoutMove(data.Player, data.GameTypeOption, context, data.CurrentHand)
				.ToCloseOnLeftClick();
		}

		/// <summary>
		/// The stat's details with the player's notes on the stat under them (StatNotesDialogView: a new note, the
		/// player's last hands to put into a note, the notes, saved when the window closes).
		/// </summary>
		private static StackPanel WithStatNotes(StatPopupView statPopupView, int filterId, StatisticsViewData data, StatisticsViewContext context)
		{
			return new StackPanel().WithChildren(statPopupView, new StatNotesDialogView(data, context)
			{
				FilterId = filterId,
				StatNotesList = new StatNotesListView(data, context, filterId, PlayerNotesView.MinContainerWidth, double.PositiveInfinity)
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Window GetAssignedPopupWindow(int popupOnHoverId, StatisticsViewData data, StatisticsViewContext context)
		{
			// The id is first taken as a popup profile. A missing profile, or one with no Popup,
			// falls through to the stat-page search.
			PopupProfile popupOnHover = popupOnHoverId.GetEntity<PopupProfile>();

			PopupViewLogical popup = null;
			if (popupOnHover?.Popup != null)
			{
				popup = new PopupViewLogical(popupOnHover.Popup, data, context);
			}
			else
			{
				// Here the id is looked up as a stat page across every profile's popup, skipping
				// profiles with no Popup. The first match wins.
				StatPage statPage = Workflow.Get<Repository<PopupProfile>>().ListObjects.SelectMany(x => x.Popup?.StatPages ?? Enumerable.Empty<StatPage>()).FirstOrDefault(x => x.Id == popupOnHoverId);
				if (statPage != null)
				{
					popup = new PopupViewLogical(new Popup(new StatPage[] { statPage }), data, context);
				}
			}

			if (popup == null)
			{
				return null;
			}

			PopupWindow win = new PopupWindow(0, 0).ToMoveWindowByLeftMouse().ToPinOnMouseClick();
			BorderLogical border = new BorderLogical(popup);
			// The view and its border are linked both ways before InitializePopup receives them.
			FrameworkElement view = border.GetRootView();
			ManualTreeHelper.SetLogicalView(view, border);
			border.RootView = view;
			win.Content = view;
			ManualPopupHelper.InitializePopup(view, border, popup, 0);
			// Attaches a note-saving helper bound to this window and the player.
			SaveNotesInWindowHelper.SetEnabled(win, true);
			SaveNotesInWindowHelper.SetInstance(win, new SaveNotesInWindowHelper(win));
			SaveNotesInWindowHelper.SetPlayer(win, data.Player);
			return win
				.ToOpenMainPopupOnClickWithoutMove(data.Player, data.GameTypeOption, context, data.CurrentHand)
				.ToCloseOnRightClick()
				.ToCloseOnLeftClick();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void AssignPopupOnClick(FrameworkElement el, int assignedPopupId, StatisticsViewData data, StatisticsViewContext context)
		{
			el.MouseLeftButtonDown += (s, e) =>
			{
				// In the HUD with popups disabled, the click is ignored and left unhandled.
				if (context.IsHud && ConfigHudGeneral.I.DisablePopups)
				{
					return;
				}

				Window win = GetAssignedPopupWindow(assignedPopupId, data, context);
				if (win != null)
				{
					// Turns off pinning on click and on move, and adds moving with the right
					// mouse.
					win.ToPinOnMouseClick(false)
						.ToPinOnMoved(false)
						.ToMoveByRightMouse()
						.ToMoveWindowByLeftMouse()
						.ToCloseOnRightClick()
						.ToCloseOnLeftClick();
					win.Show();
					// The click is marked handled only when a window opened, so clicks without a
					// popup still reach other handlers.
					e.Handled = true;
				}
			};
		}
	}
}
