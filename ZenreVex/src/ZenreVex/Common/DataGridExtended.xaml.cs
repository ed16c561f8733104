/*
 * A DataGrid that copies its multi-selection into a bindable SelectedItemsList property on each
 * selection change, and scrolls the selected item into view.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class DataGridExtended : DataGrid
    {
        public static readonly DependencyProperty SelectedItemsListProperty =
            DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(DataGridExtended), new PropertyMetadata(null));
        public IList SelectedItemsList
        {
            get => (IList)GetValue(SelectedItemsListProperty);
            set => SetValue(SelectedItemsListProperty, value);
        }

        public DataGridExtended()
        {
            SelectionChanged += Selecteditems_Changed;
        }

        private void Selecteditems_Changed(object sender, SelectionChangedEventArgs e)
        {
            // This is reassigned on every change because the grid's SelectedItems cannot be bound
            // directly.
            SelectedItemsList = SelectedItems;

            // A cleared selection leaves SelectedItem null, so no scroll happens.
            if (SelectedItem != null) ScrollIntoView(SelectedItem);
        }
    }
}
