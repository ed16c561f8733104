/*
 * An adorner that labels a 13x13 preflop grid with rank letters from K down to 2, drawn outside
 * the adorned element. Each letter appears once above its column and once to the left of its row.
 * Text is Arial at size 10, painted with _brush.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
	public partial class PreflopDiagramCardsMarkers : Adorner
	{
		private Brush _brush;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnRender(DrawingContext drawingContext)
		{
			Rect bounds = new Rect(AdornedElement.RenderSize);
			double columnEdge = bounds.Width / 13d;
			const string ranks = "AKQJT98765432";

			for (int i = 0; i < 13; i++)
			{
				FormattedText text = GetFormattedText(ranks.Substring(i, 1));

				// Index 0, the ace, gets no marker in either direction.
				if (i == 0)
					continue;

				// X is negative, so the letter sits left of the grid. With a 260-wide grid,
				// columnEdge is 20 and x = 5 - 20 = -15; y is the row's top edge.
				var rowMarker = new Point(columnEdge / 4d - columnEdge, bounds.Height / 13d * i);
				// A y of -text.Height - 1 places the letter just above the grid's top edge.
				var columnMarker = new Point(columnEdge * i + columnEdge / 4d, -text.Height - 1d);

				drawingContext.DrawText(text, columnMarker);
				drawingContext.DrawText(text, rowMarker);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private FormattedText GetFormattedText(string text)
		{
			return new FormattedText(
				text,
				CultureInfo.GetCultureInfo("en-us"),
				FlowDirection.LeftToRight,
				FontProvider.ArialTypeface,
				10d,
				_brush);
		}
	}
}
