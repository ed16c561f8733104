/*
 * Draws the postflop diagram and finds which cell lies under a point. OnRender reads cells from
 * the logical model and fills each one as a bar that stands on the bottom edge, with its width and
 * height given as fractions of the render size. It then writes the cell's hand count or percent in
 * the bar when the text fits, and last draws an optional weak-hands label over the bars.
 * GetHitedDrawnElement matches a point to a cell by its X position alone.
 */
namespace ZenreVex.DataView
{
   using System.Globalization;
   using System.Linq;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Media;

   using ZenreVex.Common;
   using ZenreVex.Config;

   public partial class PostflopDiagramViewRendered : Border, IDrawnElementsHitTester
   {
      readonly PostflopDiagramViewLogical logical;
      readonly global::Common.BrushCache brushCache;

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      protected override void OnRender(DrawingContext dc)
      {
         foreach (PostflopDiagramCellRenderData cell in this.logical.Cells)
         {
            Size renderSize = this.RenderSize;
            // Truncating to int drops the fraction, and the extra pixel makes up for it: a width
            // of 300 × 0.333 = 99.9 becomes 100 rather than 99.
            int cellWidth = (int)(renderSize.Width * cell.RelativeWidth) + 1;
            double cellHeight = renderSize.Height * cell.RelativeHeight;
            int cellLeft = (int)(renderSize.Width * cell.RelativeStartPointX);
            // Bars grow upward from the bottom: with height 200 and RelativeHeight 0.25, the top
            // is 150 and the bar is 50 tall.
            double cellTop = renderSize.Height * (1.0 - cell.RelativeHeight);
            dc.DrawRectangle(this.brushCache.GetBrush(cell.Background), null, new Rect(cellLeft, cellTop, cellWidth, cellHeight));

            if (!cell.ShowHandsCount && !cell.ShowPercents)
            {
               continue;
            }

            // When both flags are set, the hand count is shown and the percent is not.
            int value = cell.ShowHandsCount ? cell.HandsCount : cell.Percents;
            FormattedText text = this.BuildFormattedText(value.ToString(CultureInfo.InvariantCulture), cell.HandsCountFontSize, cell.HandsCountForeground);
            // The text must be strictly narrower than the cell, or no text is drawn.
            if (!(text.Width < cellWidth))
            {
               continue;
            }

            double textX = cellLeft + (cellWidth - text.Width) / 2.0;
            // The non-vertical case centres on cellHeight measured from the control's top, not
            // from cellTop.
            double textY = cell.IsVertical ? renderSize.Height - text.Height : (cellHeight - text.Height) / 2.0;
            dc.DrawText(text, new Point(textX, textY));
         }

         if (!this.logical.ShowWeakHandsPercent)
         {
            return;
         }

         // This is drawn after every cell, so it sits on top of the bars.
         FormattedText weakHandsText = this.BuildFormattedText(this.logical.WeakHandsPercent.ToString(CultureInfo.InvariantCulture) + " weak", ConfigPostflopDiagram.I.WeakHandsPercentFontSize, "Black", FontProvider.ArialTypefaceBold);
         dc.DrawText(weakHandsText, new Point(8.0, (this.RenderSize.Height - weakHandsText.Height) / 2.0));
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private FormattedText BuildFormattedText(string text, double fontSize, string colorName, Typeface type = null)
      {
         // A null typeface falls back to plain Arial.
         return new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, type ?? FontProvider.ArialTypeface, fontSize, this.brushCache.GetBrush(colorName));
      }

      /// <inheritdoc />
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public object GetHitedDrawnElement(Point point)
      {
         // Each span is open on the left and closed on the right, so X = 0 matches no cell that
         // starts at 0. The first match wins, and null comes back when no cell matches.
         return this.logical.Cells.FirstOrDefault(x => x.RelativeStartPointX * this.ActualWidth < point.X && point.X <= (x.RelativeWidth + x.RelativeStartPointX) * this.ActualWidth);
      }
   }
}
