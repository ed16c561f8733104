/*
 * Keeps a Grid's ColumnDefinitions and RowDefinitions in step with two integer dependency
 * properties. Each change callback removes definitions from the end or appends Auto-sized ones
 * until the count matches, so the leading definitions keep their settings.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
	/// <summary>
	/// A grid whose rows and columns follow two counts (ColumnsCount, RowsCount), so that a binding can change them;
	/// each row and column takes the size of its content.
	/// </summary>
	public class DynamicGrid : Grid
	{
		/// <summary>
		/// The callback runs only on a change from the default 0, so definitions declared in markup
		/// stay until a count is set. AffectsMeasure remeasures the grid after each new count.
		/// </summary>
		public static readonly DependencyProperty ColumnsCountProperty =
			DependencyProperty.Register("ColumnsCount", typeof(int), typeof(DynamicGrid),
				new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnColumnsCountChanged));

		public static readonly DependencyProperty RowsCountProperty =
			DependencyProperty.Register("RowsCount", typeof(int), typeof(DynamicGrid),
				new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnRowsCountChanged));

		public int ColumnsCount
		{
			get { return (int)GetValue(ColumnsCountProperty); }
			set { SetValue(ColumnsCountProperty, value); }
		}

		public int RowsCount
		{
			get { return (int)GetValue(RowsCountProperty); }
			set { SetValue(RowsCountProperty, value); }
		}

		private static void OnColumnsCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var grid = (DynamicGrid)d;
			// A negative count is treated as 0 and removes every column. Going from 5 to 3 removes
			// index 4 and then index 3.
			int count = System.Math.Max(0, (int)e.NewValue);
			while (grid.ColumnDefinitions.Count > count)
				grid.ColumnDefinitions.RemoveAt(grid.ColumnDefinitions.Count - 1);
			while (grid.ColumnDefinitions.Count < count)
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		}

		private static void OnRowsCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var grid = (DynamicGrid)d;
			// Rows follow the same rule, so -2 clears every row and an increase appends
			// Auto-height rows at the end.
			int count = System.Math.Max(0, (int)e.NewValue);
			while (grid.RowDefinitions.Count > count)
				grid.RowDefinitions.RemoveAt(grid.RowDefinitions.Count - 1);
			while (grid.RowDefinitions.Count < count)
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		}
	}
}
