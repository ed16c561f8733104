/*
 * Keeps a bindable ColumnInfo collection in sync with the grid's columns in both directions. The
 * grid rebuilds the collection from its columns when a column's sort direction changes, when a
 * column is reordered, or when a width change is followed by a left mouse button release. When the
 * bound collection is replaced from outside, its entries are matched to columns by the attached
 * ColumnInfoId and applied. The sortDirectionChanged flag stops that reapplication while the grid
 * is writing its own snapshot, which avoids a feedback loop.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// SavableDataGrid extends DataGrid to allow the binding of a ColumnInfo collection. 
    /// </summary>
    public class SavableDataGrid : DataGrid
    {
        /// <summary>
        /// Attached to each column to give it the identifier that saved ColumnInfo entries are
        /// matched against, using string equality.
        /// </summary>
        public static readonly DependencyProperty ColumnInfoIdProperty = DependencyProperty.RegisterAttached(
            "ColumnInfoId",
            typeof(string),
            typeof(SavableDataGrid),
            new PropertyMetadata(null));

        public static string GetColumnInfoId(DependencyObject obj)
        {
            return (string)obj.GetValue(ColumnInfoIdProperty);
        }

        public static void SetColumnInfoId(DependencyObject obj, string value)
        {
            obj.SetValue(ColumnInfoIdProperty, value);
        }

        public ObservableCollection<ColumnInfo> ColumnInfo
        {
            get => (ObservableCollection<ColumnInfo>)GetValue(ColumnInfoProperty);
            set => SetValue(ColumnInfoProperty, value);
        }

        public static readonly DependencyProperty ColumnInfoProperty =
            DependencyProperty.Register("ColumnInfo", typeof(ObservableCollection<ColumnInfo>), typeof(SavableDataGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ColumnInfoChanged));

        /// <summary>
        /// True only while SaveColumnInfo assigns ColumnInfo, so ColumnInfoChanged skips reapplying
        /// the grid's own snapshot.
        /// </summary>
        private bool sortDirectionChanged;
        /// <summary>
        /// Set by any column width change and cleared on the next left button release, so a
        /// drag-resize saves once rather than on every intermediate width update.
        /// </summary>
        private bool widthChanged;

        protected override void OnInitialized(EventArgs e)
        {
            var sortDirectionChangedHandler = new EventHandler(SortDirectionChanged);
            var widthPropertyChangedHandler = new EventHandler(WidthChanged);
            var sortDirectionPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.SortDirectionProperty, typeof(DataGridColumn));
            var widthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty, typeof(DataGridColumn));

            // Only columns present when the grid loads get handlers, and the same columns are
            // detached on Unloaded so the descriptors do not keep them alive.
            this.Loaded += (sender, x) =>
            {
                foreach (var column in Columns)
                {
                    sortDirectionPropertyDescriptor.AddValueChanged(column, sortDirectionChangedHandler);
                    widthPropertyDescriptor.AddValueChanged(column, widthPropertyChangedHandler);
                }
            };
            this.Unloaded += (sender, x) =>
            {
                foreach (var column in Columns)
                {
                    sortDirectionPropertyDescriptor.RemoveValueChanged(column, sortDirectionChangedHandler);
                    widthPropertyDescriptor.RemoveValueChanged(column, widthPropertyChangedHandler);
                }
            };

            base.OnInitialized(e);
        }

        private static void ColumnInfoChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
        {
            var dataGrid = (SavableDataGrid)a;
            if (!dataGrid.sortDirectionChanged)
            {
                dataGrid.ApplyColumnInfo();
            }
        }

        private void SaveColumnInfo()
        {
            sortDirectionChanged = true;
            // Assigns a new collection rather than mutating the existing one, so the change
            // callback fires and the two-way binding pushes the new instance to its source.
            this.ColumnInfo = new ObservableCollection<ColumnInfo>(this.Columns.Select(x => new ColumnInfo(x)));
            sortDirectionChanged = false;
        }

        protected override void OnColumnReordered(DataGridColumnEventArgs e)
        {
            this.SaveColumnInfo();
            base.OnColumnReordered(e);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (widthChanged)
            {
                widthChanged = false;
                this.SaveColumnInfo();
            }

            base.OnPreviewMouseLeftButtonUp(e);
        }

        private void ApplyColumnInfo()
        {
            // Cleared first because ColumnInfo.Apply only appends sort descriptions, and saved
            // entries with no matching column id are skipped.
            this.Items.SortDescriptions.Clear();
            if (this.ColumnInfo != null)
            {
                foreach (var columnInfo in this.ColumnInfo)
                {
                    // ColumnId must be non-null here, or the Equals call throws.
                    var column = this.Columns.FirstOrDefault(x => columnInfo.ColumnId.Equals(SavableDataGrid.GetColumnInfoId(x)));
                    if (column != null)
                    {
                        columnInfo.Apply(column, this.Columns.Count, this.Items.SortDescriptions);
                    }
                }
            }
        }

        public SavableDataGrid()
        {
        }

        private void SortDirectionChanged(object sender, EventArgs e)
        {
            SaveColumnInfo();
        }

        private void WidthChanged(object sender, EventArgs e)
        {
            widthChanged = true;
        }
    }
}
