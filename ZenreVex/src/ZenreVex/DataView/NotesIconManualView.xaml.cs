/*
 * A small icon control that opens a popup window each time a mouse button is released over it. A
 * left release opens a notes window for the bound player. A right release opens a color marker
 * dialog above a scrollable list of that player's last hands. Both handlers build a new window
 * from the NotesIconManualViewModel found in DataContext. The color marker window closes itself
 * once a color is chosen, and after closing it marks all of the player's hands as checked.
 */
using Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class NotesIconManualView : UserControl
	{
		/// <summary>
		/// DataContext must hold a NotesIconManualViewModel before any click; any other type makes
		/// this cast throw.
		/// </summary>
		private NotesIconManualViewModel viewModel => (NotesIconManualViewModel) DataContext;

		/// <summary>
		/// Caps the hands requested from the provider and the hands shown in LastHandsDialogView,
		/// so the two counts match.
		/// </summary>
		public const int MaxLastHandsCount = 30;

		public NotesIconManualView()
		{
			InitializeComponent();
			MouseLeftButtonUp += OnMouseLeftButtonUp;
			MouseRightButtonUp += OnMouseRightButtonUp;
		}

		private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Marking the release handled stops it from bubbling up to parent elements, which
			// could otherwise react to the same click.
			e.Handled = true;
			CreateNoteHudWindow().Show();
		}

		private void OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
			CreateNoteColorMarkerHudWindow().Show();
		}

		private Window CreateNoteHudWindow()
		{
			var win = new PopupWindow
			{
				Content = new PlayerNotesView(viewModel.Player, viewModel.GameType, viewModel.GetNoteGroups(), viewModel.Context),
				Topmost = true
			}
				.ReduceHeightToFitWorkingArea()
				.ToMoveWindowByLeftMouse(true)
				.ToPinOnRightClick()
				.SetPinOnLeftClick();

			// These attached values are stored on the window itself, so each popup has its own
			// player and its own helper instance.
			SaveNotesInWindowHelper.SetEnabled(win, true);
			SaveNotesInWindowHelper.SetPlayer(win, viewModel.Player);

			SaveNotesInWindowHelper.SetInstance(win, new SaveNotesInWindowHelper(win));

            return win;
		}

		private Window CreateNoteColorMarkerHudWindow()
		{
			Workflow.Get<ILastHandsProvider>().GetLastHandsKnownCards(viewModel.Player, MaxLastHandsCount);

			// Declared as null first so the ColorMarkerChanged lambda can capture the variable; it
			// is assigned below, before the window can be shown or a color picked.
			Window popupWnd = null;
			
			var colorMarkerDialogViewModel = new ColorMarkerDialogViewModel(viewModel.Player, viewModel.GameType, viewModel.Context);

			colorMarkerDialogViewModel.ColorMarkerChanged += color => popupWnd.Close();

			popupWnd = new PopupWindow
			{
				Content = new StackPanel().WithChildren
				(
					new ContentControl // noteIcon 
					{
						Content = colorMarkerDialogViewModel,
						ContentTemplate = (DataTemplate) Application.Current.FindResource("ColorMarkerDialogNoteIconTemplate"),
						HorizontalAlignment = HorizontalAlignment.Left
					},

					new LastHandsDialogView(viewModel.Player, MaxLastHandsCount,
						viewModel.GetNoteGroups().ToList()).PackedIntoDarkScrollViewer()
						.WithMaxHeight(300)
						.WithMargin(top: 8)
				),

				Topmost = true
			}
				.ReduceHeightToFitWorkingArea()
				.ToMoveWindowByLeftMouse()
				.SetPinOnLeftClick()

				.ToPinOnMoved()
				.ToPinOnRightClick();

			// The dialog view model is told before the window closes, while the window still
			// exists; the hands are marked checked only after it has fully closed.
			popupWnd.Closing += (a, b) => colorMarkerDialogViewModel.OnParentWindowClosing();
			popupWnd.Closed += (a, b) => Workflow.Get<IUncheckedHandsService>().SetAllHandsChecked(viewModel.Player);
			popupWnd.ToCloseAfterNote();

            return popupWnd;
		}
	}
}
