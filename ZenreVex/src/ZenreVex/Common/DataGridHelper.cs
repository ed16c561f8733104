/*
 * Attached properties that extend a WPF DataGrid in three ways. They copy an observable collection
 * of columns into the grid's Columns. They replace the built-in header-click sort with a
 * per-column ICustomSorter applied to a ListCollectionView. They keep the grid sorted descending
 * by the column whose ColumnId equals the grid's SortingColumnId. Each behavior is wired from a
 * property-changed callback registered in the static constructor. The SortingColumnId path shares
 * the SubscribedOnItemsChanged flag between its callback and the Loaded/Unloaded handlers, so the
 * ItemsSource watcher is not attached twice and the sort is reapplied when ItemsSource changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.Common
{
	public class DataGridHelper
	{
		/// <summary>
		/// Column collection copied into a DataGrid's Columns; its callback does the copying and
		/// the change tracking.
		/// </summary>
		public static readonly DependencyProperty BindableColumnsProperty;

		/// <summary>
		/// Per-column ICustomSorter that dataGrid_Sorting hands to the view as its CustomSort.
		/// </summary>
		public static readonly DependencyProperty CustomSorterProperty;

		/// <summary>
		/// Grid-level switch whose callback adds or removes the Sorting handler.
		/// </summary>
		public static readonly DependencyProperty AllowCustomSortProperty;

		/// <summary>
		/// Identifier on a column that SortByColumn compares with the grid's SortingColumnId.
		/// </summary>
		public static readonly DependencyProperty ColumnIdProperty;

		/// <summary>
		/// Id of the column to sort the grid by; setting it starts the ItemsSource watching and
		/// sorts.
		/// </summary>
		public static readonly DependencyProperty SortingColumnIdProperty;

		/// <summary>
		/// Per-grid flag recording whether the ItemsSource value-changed handler is currently
		/// attached.
		/// </summary>
		public static readonly DependencyProperty SubscribedOnItemsChangedProperty;

		/// <summary>
		/// Defaults to true; when false, SortByColumn sets only the column's sort arrow and adds no
		/// SortDescription.
		/// </summary>
		public static readonly DependencyProperty ToSortInUIThreadProperty;

		/// <summary>
		/// Registers the attached properties; only BindableColumns, AllowCustomSort and
		/// SortingColumnId carry change callbacks, so the others are plain storage.
		/// </summary>
		static DataGridHelper()
		{
			DataGridHelper.BindableColumnsProperty = DependencyProperty.RegisterAttached("BindableColumns", typeof(ObservableCollection<DataGridColumn>), typeof(DataGridHelper), new UIPropertyMetadata(new ObservableCollection<DataGridColumn>(), new PropertyChangedCallback(OnBindableColumnsChanged)));
			DataGridHelper.CustomSorterProperty = DependencyProperty.RegisterAttached("CustomSorter", typeof(ICustomSorter), typeof(DataGridHelper));
			DataGridHelper.AllowCustomSortProperty = DependencyProperty.RegisterAttached("AllowCustomSort", typeof(bool), typeof(DataGridHelper), new UIPropertyMetadata(false, new PropertyChangedCallback(OnAllowCustomSortChanged)));
			DataGridHelper.ColumnIdProperty = DependencyProperty.RegisterAttached("ColumnId", typeof(string), typeof(DataGridHelper), new PropertyMetadata(null));
			DataGridHelper.SortingColumnIdProperty = DependencyProperty.RegisterAttached("SortingColumnId", typeof(string), typeof(DataGridHelper), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnSortingColumnIdChanged)));
			DataGridHelper.SubscribedOnItemsChangedProperty = DependencyProperty.RegisterAttached("SubscribedOnItemsChanged", typeof(bool), typeof(DataGridHelper), new PropertyMetadata(false));
			DataGridHelper.ToSortInUIThreadProperty = DependencyProperty.RegisterAttached("ToSortInUIThread", typeof(bool), typeof(DataGridHelper), new PropertyMetadata(true));
		}

		/// <summary>
		/// Fills the grid from the new collection, then keeps it in step by turning each
		/// CollectionChanged action into the matching Columns operation. Columns are cleared first
		/// even when the new value is null, so unsetting the property leaves the grid with no
		/// columns.
		/// </summary>
		private static void OnBindableColumnsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs ee)
		{
			DataGrid dataGrid = obj as DataGrid;
			ObservableCollection<DataGridColumn> columns = ee.NewValue as ObservableCollection<DataGridColumn>;
			dataGrid.Columns.Clear();
			if (columns == null)
			{
				return;
			}
			foreach (DataGridColumn item in columns)
			{
				dataGrid.Columns.Add(item);
			}
			// The handler captures dataGrid, so later changes go to this grid; Move and Replace
			// reuse the collection's indexes, which assumes Columns has the same order as the
			// collection.
			columns.CollectionChanged += delegate (object sender, NotifyCollectionChangedEventArgs args)
			{
				if (args.Action == NotifyCollectionChangedAction.Reset)
				{
					dataGrid.Columns.Clear();
					if (args.NewItems != null)
					{
						foreach (DataGridColumn newItem in args.NewItems)
						{
							dataGrid.Columns.Add(newItem);
						}
					}
				}
				else if (args.Action == NotifyCollectionChangedAction.Add)
				{
					foreach (DataGridColumn newItem in args.NewItems)
					{
						dataGrid.Columns.Add(newItem);
					}
				}
				else if (args.Action == NotifyCollectionChangedAction.Move)
				{
					dataGrid.Columns.Move(args.OldStartingIndex, args.NewStartingIndex);
				}
				else if (args.Action == NotifyCollectionChangedAction.Remove)
				{
					foreach (DataGridColumn oldItem in args.OldItems)
					{
						dataGrid.Columns.Remove(oldItem);
					}
				}
				else if (args.Action == NotifyCollectionChangedAction.Replace)
				{
					dataGrid.Columns[args.NewStartingIndex] = args.NewItems[0] as DataGridColumn;
				}
			};
		}

		public static void SetBindableColumns(DependencyObject element, ObservableCollection<DataGridColumn> value)
		{
			element.SetValue(DataGridHelper.BindableColumnsProperty, value);
		}

		public static ObservableCollection<DataGridColumn> GetBindableColumns(DependencyObject element)
		{
			return (ObservableCollection<DataGridColumn>)element.GetValue(DataGridHelper.BindableColumnsProperty);
		}

		public static ICustomSorter GetCustomSorter(DataGridColumn gridColumn)
		{
			return (ICustomSorter)gridColumn.GetValue(DataGridHelper.CustomSorterProperty);
		}

		public static void SetCustomSorter(DataGridColumn gridColumn, ICustomSorter value)
		{
			gridColumn.SetValue(DataGridHelper.CustomSorterProperty, value);
		}

		public static bool GetAllowCustomSort(DataGrid grid)
		{
			return (bool)grid.GetValue(DataGridHelper.AllowCustomSortProperty);
		}

		public static void SetAllowCustomSort(DataGrid grid, bool value)
		{
			grid.SetValue(DataGridHelper.AllowCustomSortProperty, value);
		}

		/// <summary>
		/// Subscribes only on a false-to-true change; a true-to-false change removes the handler.
		/// </summary>
		private static void OnAllowCustomSortChanged(DependencyObject d, DependencyPropertyChangedEventArgs ee)
		{
			DataGrid dataGrid = d as DataGrid;
			if (dataGrid == null)
			{
				return;
			}
			bool oldValue = (bool)ee.OldValue;
			bool newValue = (bool)ee.NewValue;
			if (!oldValue & newValue)
			{
				dataGrid.Sorting += dataGrid_Sorting;
			}
			else
			{
				dataGrid.Sorting -= dataGrid_Sorting;
			}
		}

		/// <summary>
		/// Runs when a header is clicked while AllowCustomSort is true. ItemsSource must be a
		/// ListCollectionView or an exception is thrown. Columns without a sorter fall through to
		/// the grid's default sort because Handled stays false.
		/// </summary>
		private static void dataGrid_Sorting(object sender, DataGridSortingEventArgs e2)
		{
			DataGrid dataGrid = sender as DataGrid;
			if (dataGrid == null || !GetAllowCustomSort(dataGrid))
			{
				return;
			}
			ListCollectionView obj = dataGrid.ItemsSource as ListCollectionView;
			if (obj == null)
			{
				throw new Exception("The DataGrid's ItemsSource property must be of type, ListCollectionView");
			}
			ICustomSorter customSorter = GetCustomSorter(e2.Column);
			if (customSorter == null)
			{
				return;
			}
			e2.Handled = true;
			// Toggles the direction: a column with no direction or with Descending becomes
			// Ascending, and an Ascending column becomes Descending. Repeated clicks therefore go
			// none, Ascending, Descending, Ascending.
			ListSortDirection sortDirection = (e2.Column.SortDirection != ListSortDirection.Ascending) ? ListSortDirection.Ascending : ListSortDirection.Descending;
			// The sorter gets its direction before it is assigned to CustomSort, because that
			// assignment makes the view re-sort with it.
			customSorter.SortDirection = sortDirection;
			e2.Column.SortDirection = sortDirection;
			obj.CustomSort = customSorter;
		}

		public static string GetColumnId(DependencyObject obj)
		{
			return (string)obj.GetValue(DataGridHelper.ColumnIdProperty);
		}

		public static void SetColumnId(DependencyObject obj, string value)
		{
			obj.SetValue(DataGridHelper.ColumnIdProperty, value);
		}

		public static string GetSortingColumnId(DependencyObject obj)
		{
			return (string)obj.GetValue(DataGridHelper.SortingColumnIdProperty);
		}

		public static void SetSortingColumnId(DependencyObject obj, string value)
		{
			obj.SetValue(DataGridHelper.SortingColumnIdProperty, value);
		}

		public static bool GetSubscribedOnItemsChanged(DependencyObject obj)
		{
			return (bool)obj.GetValue(DataGridHelper.SubscribedOnItemsChangedProperty);
		}

		public static void SetSubscribedOnItemsChanged(DependencyObject obj, bool value)
		{
			obj.SetValue(DataGridHelper.SubscribedOnItemsChangedProperty, value);
		}

		public static bool GetToSortInUIThread(DependencyObject obj)
		{
			return (bool)obj.GetValue(DataGridHelper.ToSortInUIThreadProperty);
		}

		public static void SetToSortInUIThread(DependencyObject obj, bool value)
		{
			obj.SetValue(DataGridHelper.ToSortInUIThreadProperty, value);
		}

		/// <summary>
		/// The first time an id is set on a grid, hooks ItemsSource changes and Loaded/Unloaded so
		/// the sort survives a new ItemsSource and a reload. Removing each routed handler before
		/// adding it keeps one copy of each.
		/// </summary>
		private static void OnSortingColumnIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs ee)
		{
			DataGrid dataGrid = (DataGrid)d;
			if (!GetSubscribedOnItemsChanged(dataGrid))
			{
				DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(DataGrid))?.AddValueChanged(dataGrid, OnItemsSourceChanged);
				SetSubscribedOnItemsChanged(dataGrid, true);
				dataGrid.Unloaded -= OnDataGridUnloaded;
				dataGrid.Unloaded += OnDataGridUnloaded;
				dataGrid.Loaded -= OnDataGridLoaded;
				dataGrid.Loaded += OnDataGridLoaded;
			}
			// Sorts only when the id value changed.
			if (ee.OldValue != ee.NewValue)
			{
				SortByColumn(dataGrid, (string)ee.NewValue);
			}
		}

		/// <summary>
		/// Detaches the ItemsSource watcher and clears the flag, so OnDataGridLoaded reattaches it
		/// if the grid is shown again.
		/// </summary>
		private static void OnDataGridUnloaded(object sender, RoutedEventArgs e)
		{
			DataGrid dataGrid = (DataGrid)sender;
			if (GetSubscribedOnItemsChanged(dataGrid))
			{
				DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(DataGrid))?.RemoveValueChanged(dataGrid, OnItemsSourceChanged);
				SetSubscribedOnItemsChanged(dataGrid, false);
			}
		}

		private static void OnDataGridLoaded(object sender, RoutedEventArgs e)
		{
			DataGrid dataGrid = (DataGrid)sender;
			if (!GetSubscribedOnItemsChanged(dataGrid))
			{
				DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(DataGrid))?.AddValueChanged(dataGrid, OnItemsSourceChanged);
				SetSubscribedOnItemsChanged(dataGrid, true);
				// After a reload, reapplies the stored sort only when Items has no sort yet,
				// leaving an existing sort in place.
				if (dataGrid.Items.SortDescriptions.Count == 0)
					OnItemsSourceChanged(dataGrid, EventArgs.Empty);
			}
		}

		private static void OnItemsSourceChanged(object sender, EventArgs e)
		{
			DataGrid dataGrid = (DataGrid)sender;
			// A grid with no SortingColumnId keeps whatever sort it has.
			if (GetSortingColumnId(dataGrid) != null)
			{
				SortByColumn(dataGrid, GetSortingColumnId(dataGrid));
			}
		}

		/// <summary>
		/// Rebuilds the grid's sort from scratch: clears all SortDescriptions, marks the column
		/// whose ColumnId matches as Descending, and marks every other column as unsorted. Example:
		/// with columns "a" and "b" and id "b", "a" shows no arrow, and "b" shows Descending and,
		/// when ToSortInUIThread is true, gets a SortDescription on its SortMemberPath.
		/// </summary>
		private static void SortByColumn(DataGrid dataGrid, string sortingColumnId)
		{
			dataGrid.Items.SortDescriptions.Clear();
			foreach (DataGridColumn dataGridColumn in dataGrid.Columns)
			{
				if (DataGridHelper.GetColumnId(dataGridColumn) == sortingColumnId)
				{
					// With ToSortInUIThread false, the arrow is shown but the items are not
					// reordered here.
					if (DataGridHelper.GetToSortInUIThread(dataGrid))
					{
						dataGrid.Items.SortDescriptions.Add(new SortDescription(dataGridColumn.SortMemberPath, ListSortDirection.Descending));
					}
					dataGridColumn.SortDirection = ListSortDirection.Descending;
				}
				else
				{
					dataGridColumn.SortDirection = null;
				}
			}
		}
	}
}
