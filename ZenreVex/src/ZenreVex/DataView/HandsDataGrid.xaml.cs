/*
 * Keeps the grid's first star-sized column fitted as rows change. After a binding target update it
 * subscribes to changes in the item collection. Each change then resets that column to zero width,
 * forces a layout pass and restores star width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Common;
using ZenreVex.Common;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public partial class HandsDataGrid
    {
        private void RootDataGrid_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (RootDataGrid.ItemsSource != null)
                RootDataGrid.ItemsSource.Cast<ObservableCollection<HandInTabsData>>()
                    .CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Collapsing the column and running UpdateLayout before restoring star width makes the
            // grid measure the column again instead of keeping its old width.
            RootDataGrid.Columns[0].Width = 0;
            RootDataGrid.UpdateLayout();
            RootDataGrid.Columns[0].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
        }
    }
}
