/*
 * Code-behind for an editor window that keeps its filters and properties panels at least 325 wide,
 * saves their widths to the editor config and routes keyboard shortcuts to view model commands.
 * The constructor restores the saved widths as MaxWidth. Splitter drags shift MaxWidth, and Width
 * too when it is set, then save on completion. The key handler tries undo/redo first, then the
 * focused stats table's clipboard and clear commands, then deletion on the root popup's selected
 * page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.PopupHudEditor
{
	public partial class EditorWindow
	{
		private const double MIN_PANEL_WIDTH = 325;

		public EditorWindow()
		{
			InitializeComponent();
			FiltersTreeView.MaxWidth = Math.Max(MIN_PANEL_WIDTH, ConfigPopupHudEditor.I.FiltersTreeWidth);
			PropertiesView.MaxWidth = Math.Max(MIN_PANEL_WIDTH, ConfigPopupHudEditor.I.PropertiesPanelWidth);
			// Only a data context that implements IParentWindowClosingObserver is told the window
			// is closing.
			Closing += (s, args) => (DataContext as IParentWindowClosingObserver)?.OnParentWindowClosing();
			Closed += (s, args) => GCHelper.CollectAndLog();
		}

		private void newTableButton_CloseClick(object sender, RoutedEventArgs e)
		{
		}

		private void newTableButton_OpenClick(object sender, RoutedEventArgs e)
		{
			newTablePopup.IsOpen = true;
		}

		private void OnPaste(object sender, RoutedEventArgs e)
		{
			// A text box not bound to a TextCellContentViewModel keeps its own keystrokes: the
			// handler returns before any command runs.
			if (e.OriginalSource is System.Windows.Controls.TextBox && !(e.OriginalSource.Cast<FrameworkElement>().DataContext is TextCellContentViewModel))
				return;

			var vm = DataContext as EditorViewModel;
			var keyAtg = e as KeyEventArgs;
			var key = keyAtg.Key;
			if (Keyboard.Modifiers == ModifierKeys.Control)
			{
				switch (key)
				{
					case Key.Z:
						if (vm.UndoCommand.CanExecute(null))
							vm.UndoCommand.Execute(null);
						break;
					case Key.Y:
						if (vm.RedoCommand.CanExecute(null))
							vm.RedoCommand.Execute(null);
						break;
				}
			}

			// These commands need a focused stats table on the selected popup's page. Delete can
			// run ClearCommand here and the page deletion below in the same keystroke.
			if (vm.SelectedPopup?.SelectedStatPage?.FocusedStatsTable != null)
			{
				if (Keyboard.Modifiers == ModifierKeys.Control && key == Key.C && vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.CopyCommand.CanExecute(null))
					vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.CopyCommand.Execute(null);
				else if (Keyboard.Modifiers == ModifierKeys.Control && key == Key.X && vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.CutCommand.CanExecute(null))
					vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.CutCommand.Execute(null);
				else if (Keyboard.Modifiers == ModifierKeys.Control && key == Key.V && vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.PasteCommand.CanExecute(null))
					vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.PasteCommand.Execute(null);
				else if (key == Key.Delete && vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.ClearCommand.CanExecute(null))
					vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.ClearCommand.Execute(null);
			}

			if (key == Key.Delete)
			{
				// Deletion uses the root popup's selected page, not the selected popup's.
				var selectedPage = vm.RootPopup?.SelectedStatPage;
				if (selectedPage == null)
					return;

				selectedPage.DeleleSelectedItemsCommand.Execute(null);
			}
		}

		private void OnPropertiesViewHorizontalSplitterDragDelta(object sender, DragDeltaEventArgs e)
		{
			// Dragging right shrinks this panel: MaxWidth 400 with a change of -50 gives 450, and
			// a change of +100 gives 300, raised to 325. Width stays NaN (automatic) until it is
			// set; once set, it is kept between 325 and the new MaxWidth.
			PropertiesView.MaxWidth = Math.Max(MIN_PANEL_WIDTH, PropertiesView.MaxWidth - e.HorizontalChange);
			if (!PropertiesView.Width.Equals(double.NaN))
			{
				PropertiesView.Width = Math.Max(MIN_PANEL_WIDTH, Math.Min(PropertiesView.MaxWidth, PropertiesView.Width - e.HorizontalChange));
			}
		}

		private void OnFiltersTreeViewHorizontalSplitterDragDelta(object sender, DragDeltaEventArgs e)
		{
			// The mirror of the properties splitter: dragging right widens this panel.
			FiltersTreeView.MaxWidth = Math.Max(MIN_PANEL_WIDTH, FiltersTreeView.MaxWidth + e.HorizontalChange);
			if (!FiltersTreeView.Width.Equals(double.NaN))
			{
				FiltersTreeView.Width = Math.Max(MIN_PANEL_WIDTH, Math.Min(FiltersTreeView.MaxWidth, FiltersTreeView.Width + e.HorizontalChange));
			}
		}

		private void OnPropertiesViewHorizontalSplitterDragCompleted(object sender, DragCompletedEventArgs e)
		{
			// When Width is automatic (NaN), MaxWidth is saved instead, because the constructor
			// restores this value as MaxWidth.
			ConfigPopupHudEditor.I.PropertiesPanelWidth = double.IsNaN(PropertiesView.Width) ? PropertiesView.MaxWidth : PropertiesView.Width;
			ConfigPopupHudEditor.I.Save();
		}

		private void OnFiltersTreeViewHorizontalSplitterDragCompleted(object sender, DragCompletedEventArgs e)
		{
			ConfigPopupHudEditor.I.FiltersTreeWidth = double.IsNaN(FiltersTreeView.Width) ? FiltersTreeView.MaxWidth : FiltersTreeView.Width;
			ConfigPopupHudEditor.I.Save();
		}
	}
}
