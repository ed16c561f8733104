/*
 * A collection type for DataGrid columns, and a templated WPF control that exposes title,
 * add-button label, columns, sorting, read-only mode, hide-when-empty, add-button visibility and
 * minimum grid height as dependency properties. The static constructor registers all eight
 * properties with their defaults before any instance exists. The DataGrid accessor looks up a
 * named template part, so it depends on a template that contains that part having been applied.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// A non-generic subclass gives XAML a concrete type it can create for the Columns property.
    /// </summary>
    public class DataGridColumnsCollection: System.Collections.ObjectModel.ObservableCollection<DataGridColumn>
    {
        public DataGridColumnsCollection()
        {
        }
    }

    public class ListDataGridView : Control
    {
        /// <summary>
        /// Defaults are true for the four bool properties, 0 for GridMinHeight, and null for Title,
        /// AddButtonName and Columns.
        /// </summary>
        static ListDataGridView()
        {
            // With a null default, no collection is shared between controls, and each control gets
            // columns only when one is assigned.
            ColumnsProperty = DependencyProperty.Register("Columns", typeof(DataGridColumnsCollection),
                typeof(ListDataGridView), new PropertyMetadata(null));

            CanUserSortColumnsProperty = DependencyProperty.Register("CanUserSortColumns", typeof(bool), typeof(ListDataGridView),
                new PropertyMetadata(true));

            IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ListDataGridView),
                new PropertyMetadata(true));

            HideColumnsIfItemsEmptyProperty = DependencyProperty.Register("HideColumnsIfItemsEmpty", typeof(bool), typeof(ListDataGridView),
                new PropertyMetadata(true));

            ShowAddButtonProperty = DependencyProperty.Register("ShowAddButton", typeof(bool), typeof(ListDataGridView),
                new PropertyMetadata(true));

            // The zero is cast to double because WPF requires the default value's type to match
            // the registered property type. A plain int 0 would make registration throw.
            GridMinHeightProperty = DependencyProperty.Register("GridMinHeight", typeof(double), typeof(ListDataGridView),
                new PropertyMetadata((double)(0)));

            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ListDataGridView),
                new PropertyMetadata(null));

            AddButtonNameProperty = DependencyProperty.Register("AddButtonName", typeof(string), typeof(ListDataGridView),
                new PropertyMetadata(null));
        }

        public ListDataGridView()
        {
        }

        public DataGrid DataGrid
        {
            // GetTemplateChild returns null before the template is applied or when no part has
            // that name. The "as" cast also yields null if the part is not a DataGrid.
            get { return GetTemplateChild("PART_DataGrid") as DataGrid; }
        }

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        public string AddButtonName
        {
            get
            {
                return (string)GetValue(AddButtonNameProperty);
            }
            set
            {
                SetValue(AddButtonNameProperty, value);
            }
        }

        public DataGridColumnsCollection Columns
        {
            get
            {
                return (DataGridColumnsCollection)GetValue(ColumnsProperty);
            }
            set
            {
                SetValue(ColumnsProperty, value);
            }
        }

        public bool CanUserSortColumns
        {
            get
            {
                return (bool)GetValue(CanUserSortColumnsProperty);
            }
            set
            {
                SetValue(CanUserSortColumnsProperty, value);
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return (bool)GetValue(IsReadOnlyProperty);
            }
            set
            {
                SetValue(IsReadOnlyProperty, value);
            }
        }

        public bool HideColumnsIfItemsEmpty
        {
            get
            {
                return (bool)GetValue(HideColumnsIfItemsEmptyProperty);
            }
            set
            {
                SetValue(HideColumnsIfItemsEmptyProperty, value);
            }
        }

        public bool ShowAddButton
        {
            get
            {
                return (bool)GetValue(ShowAddButtonProperty);
            }
            set
            {
                SetValue(ShowAddButtonProperty, value);
            }
        }

        public double GridMinHeight
        {
            get
            {
                return (double)GetValue(GridMinHeightProperty);
            }
            set
            {
                SetValue(GridMinHeightProperty, value);
            }
        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        public static readonly DependencyProperty TitleProperty;
        public static readonly DependencyProperty AddButtonNameProperty;
        public static readonly DependencyProperty ColumnsProperty;
        public static readonly DependencyProperty CanUserSortColumnsProperty;
        public static readonly DependencyProperty IsReadOnlyProperty;
        public static readonly DependencyProperty HideColumnsIfItemsEmptyProperty;
        public static readonly DependencyProperty ShowAddButtonProperty;
        public static readonly DependencyProperty GridMinHeightProperty;

        private bool _wasColumnsShownOnce = false;
    }
}
