/*
 * Builds WPF Grid layouts in code by adding row and column definitions, placing elements into
 * cells with spans and margins, and resetting grids. Element placement goes through Add:
 * AddTextBlock and AddHorizontalStackPanel call AddChild, which calls Add. Add does not create
 * definitions, so AddMinimumRowsAndColumns can be called first to make sure a row or column index
 * exists. Methods that add definitions return the grid so calls can be chained, while methods that
 * add children return the new element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Common
{
    public static partial class GridExtensions
    {
        /// <summary>
        /// Добавляет столбцы в грид 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid AddColumns(this Grid grid, int count, GridLength width, double minWidth = 0.0)
        {
            // A zero or negative count adds nothing and returns the grid unchanged.
            for (int i = 0; i < count; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition {Width = width, MinWidth = minWidth});

            // Returning the grid allows chains such as grid.AddColumns(2,
            // GridLength.Auto).AddRowsAutoHeight(3).
            return grid;
        }

        /// <summary>
        /// Добавляет строки в грид определённой высоты
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid AddRows(this Grid grid, int count, GridLength height, double minHeight = 0.0)
        {
            for (int i = 0; i < count; i++)
                grid.RowDefinitions.Add(new RowDefinition {Height = height, MinHeight = minHeight});

            return grid;
        }

        /// <summary>
        /// Добавляет строки высоты - auto в грид
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid AddRowsAutoHeight(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
                grid.RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});

            return grid;
        }

        /// <summary>
        /// добавляет строки высоты по умолчанию
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid AddRows(this Grid grid, int count)
        {
            // A default RowDefinition has a height of 1*, so rows added here share the remaining
            // space equally.
            for (int i = 0; i < count; i++)
                grid.RowDefinitions.Add(new RowDefinition());

            return grid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid AddRowAutoHeight(this Grid grid)
        {
            grid.RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});
            return grid;
        }

        /// <summary>
        /// The defaults give an Auto row. AddRow(GridUnitType.Star, 2) gives a 2* row, which is
        /// twice the height of a 1* row. AddRow(GridUnitType.Pixel, 30) gives a fixed 30-pixel row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid AddRow(this Grid grid, GridUnitType gridUnitType = GridUnitType.Auto, int height = 1)
        {
            grid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(height, gridUnitType)});
            return grid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid AddColumn(this Grid grid, GridUnitType gridUnitType = GridUnitType.Auto, int width = 1)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(width, gridUnitType)});
            return grid;
        }

        /// <summary>
        /// Добавляет окемент в грид по заданной строке и столбцу 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid Add(this Grid grid, UIElement el, int column, int row, double margin = 0.0,
                               int columnSpan = 1, int rowSpan = 1)
        {
            // A null grid or element adds nothing, and the grid, possibly null, is passed back
            // unchanged.
            if (grid == null || el == null)
                return grid;

            // Row and column indexes are not checked against the grid's definitions.
            Grid.SetColumn(el, column);
            Grid.SetRow(el, row);
            Grid.SetColumnSpan(el, columnSpan);
            Grid.SetRowSpan(el, rowSpan);

            // The margin applies only to FrameworkElement. A margin that IsAlmostEqual treats as
            // zero leaves the element's existing margin in place, and any other value is used on
            // all four sides.
            var fe = el as FrameworkElement;
            if (fe != null && !margin.IsAlmostEqual(0.0))
                fe.Margin = new Thickness(margin);

            grid.Children.Add(el);

            return grid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock AddTextBlock(this Grid grid,
                                             string text,
                                             FontOptions fontOptions,
                                             int column = 0, int row = 0,
                                             int columnSpan = 1, int rowSpan = 1)
        {
            // The text block is placed with no margin.
            var tb = new TextBlock {Text = text}.WithFontOptions(fontOptions);
            return grid.AddChild(tb, column, row, 0.0, columnSpan, rowSpan);
        }

        /// <summary>
        /// Добавляет ребёнок в грид и устанавливает ему строку столбец 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T AddChild<T>(this Grid grid, T el, int column, int row, double margin = 0.0,
                                    int columnSpan = 1, int rowSpan = 1) where T : UIElement
        {
            // When grid is null, Add does nothing, so the element is returned without a parent.
            grid.Add(el, column, row, margin, columnSpan, rowSpan);
            // The element is returned with its concrete type so the caller can go on configuring
            // it.
            return el;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StackPanel AddHorizontalStackPanel(this Grid grid, int column,
                                                         int row, int columnSpan = 1)
        {
            var sp = new StackPanel {Orientation = Orientation.Horizontal};
            // The panel takes one row and may span several columns.
            grid.AddChild(sp, column, row, 0.0, columnSpan);
            return sp;
        }

        /// <summary>
        /// Zero-based indexes need one more definition than the index. For example, col = 2 on a
        /// one-column grid adds two 1* columns. Existing definitions are never removed, and a
        /// negative index adds nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddMinimumRowsAndColumns(this Grid grid, int row, int col)
        {
            while (grid.ColumnDefinitions.Count < col + 1)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            while (grid.RowDefinitions.Count < row + 1)
            {
                grid.RowDefinitions.Add(new RowDefinition());
            }
        }

        /// <summary>
        /// The arguments are column first, then row. The result is typed as UIElement, so chained
        /// calls lose the concrete type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UIElement SetRowAndColumn(this UIElement el, int col, int row)
        {
            Grid.SetRow(el, row);
            Grid.SetColumn(el, col);
            return el;
        }

        /// <summary>
        /// Because rowSpan defaults to 1, a call that gives only columnSpan also resets any earlier
        /// row span.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UIElement SetGridSpan(this UIElement el, int columnSpan, int rowSpan = 1)
        {
            Grid.SetColumnSpan(el, columnSpan);
            Grid.SetRowSpan(el, rowSpan);
            return el;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearAll(this Grid grid)
        {
            // Removed children keep their Grid row, column and span values.
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<UIElement> ChildrenEnamerable(this Grid grid)
        {
            // The sequence is lazy and reads the live Children collection each time it is
            // enumerated.
            return grid.Children.Cast<UIElement>();
        }

        /// <summary>
        /// Lets a definition be built inline, for example new ColumnDefinition().WithMinWidth(50).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ColumnDefinition WithMinWidth(this ColumnDefinition columnDefinition, double minWidth)
        {
            columnDefinition.MinWidth = minWidth;
            return columnDefinition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RowDefinition WithMinHeight(this RowDefinition rowDefinition, double minHeight)
        {
            rowDefinition.MinHeight = minHeight;
            return rowDefinition;
        }
    }
}
