/*
 * An adorner that draws four thin black lines splitting a 13x13 grid after its fifth and tenth
 * rows and columns. For a 260-pixel square, each edge is 20, so the lines fall at 100 and 200.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.DataView
{
	public partial class PreflopDiagramT5Lines : Adorner
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnRender(DrawingContext drawingContext)
		{
			Rect bounds = new Rect(AdornedElement.RenderSize);
			double columnEdge = bounds.Width / 13d;
			double rowEdge = bounds.Height / 13d;

			var pen = new Pen(Brushes.Black, 0.5d);

			// Horizontal lines span the full width; the vertical lines below span the full height.
			drawingContext.DrawLine(pen, new Point(0, 5 * rowEdge), new Point(bounds.Width, 5 * rowEdge));
			drawingContext.DrawLine(pen, new Point(0, 10 * rowEdge), new Point(bounds.Width, 10 * rowEdge));

			drawingContext.DrawLine(pen, new Point(5 * columnEdge, 0), new Point(5 * columnEdge, bounds.Height));
			drawingContext.DrawLine(pen, new Point(10 * columnEdge, 0), new Point(10 * columnEdge, bounds.Height));
		}
	}
}
