/*
 * Builds the preflop range dialog in code: three command buttons docked at the bottom and a 13 by
 * 13 grid filling the rest. Whenever the DataContext changes, the grid is rebuilt with one toggle
 * for each cell of the new view model. Each toggle's text and checked state are bound to its cell,
 * so toggling a button writes straight into that cell's IsSelected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The preflop range dialog's view over PreflopRangeDialogViewModel: the 13x13 hands, each toggled in or out of the range
    /// (bound to its cell's IsSelected), and the commands that select all, none or the inverse.
    /// </summary>
    public class PreflopRangeDialogView : UserControl
    {
        private readonly UniformGrid _cells = new UniformGrid { Rows = 13, Columns = 13 };

        public PreflopRangeDialogView()
        {
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 8, 0, 0) };
            buttons.Children.Add(CommandButton("Select all", nameof(PreflopRangeDialogViewModel.SelectAllCommand)));
            buttons.Children.Add(CommandButton("Unselect all", nameof(PreflopRangeDialogViewModel.UnselectAllCommand)));
            buttons.Children.Add(CommandButton("Invert", nameof(PreflopRangeDialogViewModel.InvertCommand)));

            var layout = new DockPanel();
            // The buttons are added before the grid, so the DockPanel gives them the bottom and
            // the grid, as last child, fills the remaining space.
            DockPanel.SetDock(buttons, Dock.Bottom);
            layout.Children.Add(buttons);
            layout.Children.Add(_cells);
            Content = layout;

            DataContextChanged += (s, e) => ShowCells(e.NewValue as PreflopRangeDialogViewModel);
        }

        private static Button CommandButton(string text, string command)
        {
            var button = new Button { Content = text, Margin = new Thickness(0, 0, 8, 0), MinWidth = 80 };
            // The binding path is the command's name, resolved against the inherited DataContext.
            button.SetBinding(ButtonBase.CommandProperty, new Binding(command));
            return button;
        }

        private void ShowCells(PreflopRangeDialogViewModel viewModel)
        {
            // Old toggles are cleared first, so a null or new view model leaves no stale cells.
            _cells.Children.Clear();
            if (viewModel == null)
                return;

            // Rows outer and columns inner matches UniformGrid's left-to-right, top-to-bottom
            // fill. For example, row 2, column 5 lands at position 2*13+5 = 31.
            for (int row = 0; row < 13; row++)
                for (int column = 0; column < 13; column++)
                {
                    var cell = viewModel.GetCell(column, row);
                    var toggle = new ToggleButton { DataContext = cell, Width = 36, Height = 28, FontSize = 11 };
                    toggle.SetBinding(ContentControl.ContentProperty, new Binding(nameof(PreflopRangeCellViewModel.Title)) { Mode = BindingMode.OneWay });
                    toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(PreflopRangeCellViewModel.IsSelected)) { Mode = BindingMode.TwoWay });
                    _cells.Children.Add(toggle);
                }
        }
    }
}
