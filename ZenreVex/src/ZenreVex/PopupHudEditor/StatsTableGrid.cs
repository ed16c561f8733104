/*
 * A DynamicGrid that draws its own table lines: an outline around the whole control and one around
 * each child's cell, using GridBrush and GridThickness. Each arrange pass invalidates the visual,
 * so OnRender recomputes cell offsets from the current column widths and row heights.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Layout control for layouting supporting dynamic update of the RowDefinitions and ColumnDefinitions in XAML.
	/// </summary>
	public class StatsTableGrid : DynamicGrid
	{
		/// <summary>
		/// Defaults to gray when no brush is set in XAML.
		/// </summary>
		public static readonly DependencyProperty GridBrushProperty =
			DependencyProperty.Register("GridBrush", typeof(Brush), typeof(StatsTableGrid),
				new PropertyMetadata(System.Windows.Media.Brushes.Gray));

		public Brush GridBrush
		{
			get { return (Brush)GetValue(GridBrushProperty); }
			set { SetValue(GridBrushProperty, value); }
		}

		/// <summary>
		/// Default 0.4; OnRender halves it, so the default pen is 0.2 wide.
		/// </summary>
		public static readonly DependencyProperty GridThicknessProperty =
			DependencyProperty.Register("GridThickness", typeof(double), typeof(StatsTableGrid),
				new PropertyMetadata(.4d));

		public double GridThickness
		{
			get { return (double)GetValue(GridThicknessProperty); }
			set { SetValue(GridThicknessProperty, value); }
		}
			
		/// <summary>
		/// Forces a redraw after every arrange so the lines follow new column and row sizes;
		/// without it, OnRender could keep outlines from an earlier layout.
		/// </summary>
		protected override Size ArrangeOverride(Size arrangeSize)
		{
			Size size = base.ArrangeOverride(arrangeSize);
			InvalidateVisual();

			return size;
		}

		/// <summary>
		/// Draws the grid.
		/// </summary>
		/// <param name="dc">The DrawingContext to use for drawing.</param>
		protected override void OnRender(DrawingContext dc)
		{
			// Half the configured thickness, since adjacent cell outlines overlap on shared edges.
			Pen pen = new Pen(GridBrush, GridThickness / 2);

			// Draw border
			dc.DrawRectangle(null, pen, new Rect(0, 0, this.RenderSize.Width, this.RenderSize.Height));

			// Calculate column offsets
			double[] columnOffsetArr = new double[this.ColumnDefinitions.Count];
			// Each entry holds the starting offset of its row or column, not its size.
			double[] rowOffsetArr = new double[this.RowDefinitions.Count];

			double x = 0;
			double y = 0;

			// Calc vertical lines offset
			for (int i = 0; i < ColumnDefinitions.Count; i++)
			{
				// Running sum of widths: for widths 40 and 60 the offsets are 0 and 40.
				columnOffsetArr[i] = x;
				x += ColumnDefinitions[i].ActualWidth;
			}

			// Calc horizontal lines offset
			for (int i = 0; i < RowDefinitions.Count; i++)
			{
				rowOffsetArr[i] = y;
				y += RowDefinitions[i].ActualHeight;
			}

			foreach (UIElement child in this.Children)
			{
				int col = Grid.GetColumn(child);
				int row = Grid.GetRow(child);

				// A child placed past the defined columns or rows is logged and not outlined; with
				// no definitions at all the arrays are empty, so every child is skipped.
				if (columnOffsetArr.Length <= col)
				{
					LogSessions.Main.LogErrorUnqiue($"in StatsTableGrid.OnRender, cell.Column = {col} is out of possible range {columnOffsetArr.Length}");
					continue;
				}

				if (rowOffsetArr.Length <= row)
				{
					LogSessions.Main.LogErrorUnqiue($"in StatsTableGrid.OnRender, cell.Row = {row} is out of possible range {rowOffsetArr.Length}");
					continue;
				}

				// The rectangle starts at the cell's offset but takes the child's RenderSize, so
				// it outlines the child rather than the full cell.
				dc.DrawRectangle(null, pen, new Rect(new Point(columnOffsetArr[Grid.GetColumn(child)],
					rowOffsetArr[Grid.GetRow(child)]), child.RenderSize));
			}

			// Base rendering runs after the lines are drawn.
			base.OnRender(dc);
		}
	}
}
