/*
 * Lays out Grid children row by row and ignores the sizes of the row and column definitions.
 * Measuring sorts the children into a row-by-column table of lists. Arranging places each row's
 * children left to right, makes each row as tall as its tallest child, and stacks the rows top to
 * bottom. ArrangeOverride reads the table that MeasureOverride builds, so a measure pass must come
 * first. PinButton pins or unpins its parent window when toggled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Common
{
    public class StackingGrid : Grid
    {
        private List<UIElement>[][] childrenByCell;

        protected override Size MeasureOverride(Size constraint)
        {
            // Math.Max keeps at least one row and one column, so a grid with no definitions still
            // has one cell.
            childrenByCell = new List<UIElement>[Math.Max(1, RowDefinitions.Count)][];

            for (var row = 0; row < childrenByCell.Length; row++)
            {
                childrenByCell[row] = new List<UIElement>[Math.Max(1, ColumnDefinitions.Count)];
            }

            // Infinite space lets each child report its natural size regardless of the constraint.
            var availableSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

            foreach (UIElement child in Children)
            {
                child.Measure(availableSize);

                var row = GetRow(child);

                var column = GetColumn(child);

                // Out-of-range indices are clamped to the last cell, so with 3 rows a child set to
                // row 5 lands in row 2.
                if (row >= childrenByCell.Length)
                {
                    row = childrenByCell.Length - 1;
                }

                if (column >= childrenByCell[row].Length)
                {
                    column = childrenByCell[row].Length - 1;
                }

                var cell = childrenByCell[row][column];

                if (cell != null)
                {
                    cell.Add(child);

                    continue;
                }

                childrenByCell[row][column] = new List<UIElement>() { child };
            }

            var size = new Size();

            for (var row = 0; row < childrenByCell.Length; row++)
            {
                var rowSize = new Size();

                for (var column = 0; column < childrenByCell[row].Length; column++)
                {
                    var cell = childrenByCell[row][column];

                    if (cell == null)
                    {
                        continue;
                    }

                    // A cell adds the width of its widest child to the row; for example, cells
                    // holding widths [40, 60] and [30] give a row width of 90.
                    rowSize.Width += cell.MaxOrDefault(t => t.DesiredSize.Width);

                    rowSize.Height = Math.Max(rowSize.Height, cell.MaxOrDefault(t => t.DesiredSize.Height));
                }

                // The grid is as wide as its widest row and as tall as all rows added together.
                size.Width = Math.Max(size.Width, rowSize.Width);

                size.Height += rowSize.Height;
            }

            return size;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            double height = 0, width = 0;

            for (var row = 0; row < childrenByCell.Length; row++)
            {
                // Flattens the row's non-empty cells in column order, with each cell's children in
                // insertion order.
                var cells = childrenByCell[row].NotNull().SelectMany(t => t).NotNull();

                var rowSize = new Size(0, cells.MaxOrDefault(t => t.DesiredSize.Height));

                // The negated test also catches NaN, so a row whose tallest child has no positive
                // height is skipped, and its children are neither arranged nor counted.
                if (!(rowSize.Height > 0))
                {
                    continue;
                }

                foreach (var cell in cells)
                {
                    // Every child gets the full row height at the running x offset; widths 40 and
                    // 60 at row top 20 give rectangles at x 0 and x 40.
                    cell.Arrange(new Rect(rowSize.Width, height, cell.DesiredSize.Width, rowSize.Height));

                    rowSize.Width += cell.DesiredSize.Width;
                }

                height += rowSize.Height;

                width = Math.Max(width, rowSize.Width);
            }

            // Returns the space used by the placed rows rather than arrangeSize.
            return new Size(width, height);
        }
    }


    public class PinButton : System.Windows.Controls.Primitives.ToggleButton
    {
        /// <summary>
        /// Defaults to false through the registered metadata.
        /// </summary>
        public bool AllowUnpin
        {
            get { return (bool) GetValue(AllowUnpinProperty); }
            set { SetValue(AllowUnpinProperty, value); }
        }

        protected override void OnChecked(System.Windows.RoutedEventArgs e)
        {
            base.OnChecked(e);

            // If there is no parent window, only the enabled state below can change.
            var parent = this.FindParentWindow();

            if (parent != null)
            {

                PinableWindowHelper.SetIsPinned(parent, true);
            }

            if (!AllowUnpin)
            {
                // Without AllowUnpin the button disables itself once checked, so the user cannot
                // uncheck it to unpin.
                this.IsEnabled = false;
            }
        }

        protected override void OnUnchecked(System.Windows.RoutedEventArgs e)
        {
            base.OnUnchecked(e);

            var parent = this.FindParentWindow();

            if (parent != null)
            {

                PinableWindowHelper.SetIsPinned(parent, false);
            }
        }

        public static readonly DependencyProperty AllowUnpinProperty =
            DependencyProperty.Register("AllowUnpin", typeof (bool), typeof (PinButton), new PropertyMetadata(false));
    }
}
