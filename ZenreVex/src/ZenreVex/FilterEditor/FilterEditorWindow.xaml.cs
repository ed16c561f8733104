/*
 * Code-behind for the filter editor window. It lets the user resize the filters tree by dragging,
 * keeps the tree at least 325 wide and stores the final width in the shared settings. It also maps
 * Ctrl+Y and Ctrl+Z to redo and undo on the selected filter.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Common;
using ObteTia;

namespace ZenreVex.FilterEditor
{
    public partial class FilterEditorWindow : MaterialWindow
    {
        private const double _minWidth = 325;

        public FilterEditorWindow()
        {
            InitializeComponent();
            // A width of 0, as when nothing has been saved, falls back to the 325 minimum.
            FiltersTreeView.MaxWidth = Math.Max(_minWidth, ConfigFilterEditorWindow.I.FiltersTreeWidth);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void FiltersTreeView_OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Example: MaxWidth 400 and a drag of -100 gives 300, which is clamped to 325.
            FiltersTreeView.MaxWidth = Math.Max(_minWidth, FiltersTreeView.MaxWidth + e.HorizontalChange);
            // A NaN Width means the tree is auto-sized and only MaxWidth limits it. Otherwise
            // Width follows the drag, kept between the minimum and MaxWidth.
            if (!double.IsNaN(FiltersTreeView.Width))
                FiltersTreeView.Width = Math.Max(_minWidth, Math.Min(FiltersTreeView.MaxWidth, FiltersTreeView.Width + e.HorizontalChange));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void FiltersTreeView_OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            ConfigFilterEditorWindow.I.FiltersTreeWidth = double.IsNaN(FiltersTreeView.Width) ? FiltersTreeView.MaxWidth : FiltersTreeView.Width;
            ConfigFilterEditorWindow.I.Save();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Modifiers must equal Control exactly, so Ctrl+Shift+Z triggers neither undo nor
            // redo.
            if (e.Key == Key.Y && Keyboard.Modifiers == ModifierKeys.Control)
                (this.DataContext.Cast<FilterEditorViewModel>()).EntitiesPool.SelectedItem?.RedoExecute();
            else if (e.Key == Key.Z && Keyboard.Modifiers == ModifierKeys.Control)
                (this.DataContext.Cast<FilterEditorViewModel>()).EntitiesPool.SelectedItem?.UndoExecute();
        }
    }
}
