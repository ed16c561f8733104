/*
 * Draws a grid of preflop cells as a WPF element and maps a mouse point back to the hands under
 * it. OnRender walks Cells in list order. Raise-only and call-only cells fill their whole square,
 * and double cells split the square along its diagonal into a raise part and a call part. Count
 * labels are placed in the lower half or a lower quadrant of the cell. Shapes come from the static
 * PreflopDiagramGeomertiesCache and brushes from the shared BrushCache. GetHitedDrawnElement
 * reuses the call shape to decide which hand group a point selects, and adorners are attached once
 * the element has loaded.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class PreflopDiagramDataRendered : FrameworkElement, IDrawnElementsHitTester
    {
        /// <summary>
        /// One Arial face is shared by every count label this element formats.
        /// </summary>
        private Typeface typeface;
        /// <summary>
        /// Used for drawing and label placement only; hit testing uses each cell's own CellEdge
        /// instead.
        /// </summary>
        public double CellEdge { get; set; }
        public List<PreflopDiagramCellRenderData> Cells;
        private readonly BrushCache brushCache;

        public PreflopDiagramDataRendered(List<PreflopDiagramCellRenderData> cells,
            double cellEdge,
            BrushCache brushCache,
            PreflopDiagramSize size)
        {
            CellEdge = cellEdge;
            Cells = cells;
            this.brushCache = brushCache;
            typeface = new Typeface(FontProvider.Arial, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            // Adorners are set up on Loaded, after the element is in the visual tree, rather than
            // in the constructor.
            Loaded += (s, e) => { PreflopDiagramHelper.SetAdorners(this, size); };
        }

        protected override void OnRender(DrawingContext dc)
        {
            foreach (var cellRenderData in Cells)
            {
                // Checked first, so a cell flagged as raise-only is never also drawn as call-only
                // or double.
                if (cellRenderData.IsRaiseOnlyCell)
                {
                    dc.DrawRectangle(brushCache.GetBrush(cellRenderData.RaiseColor), null,
                        new Rect(cellRenderData.Column*CellEdge,
                            cellRenderData.Row*CellEdge,
                                CellEdge, CellEdge));
                    if (cellRenderData.RaiseHandsCountString != null)
                    {
                        var raiseCountText = CreateRaiseCountText(cellRenderData.RaiseHandsCountString,
                            cellRenderData.RaiseHandsCountBrush, cellRenderData.RaiseHandsCountFontSize);
                        // The label is centered horizontally and centered in the lower half
                        // vertically: with CellEdge 40 and text 10 wide and 12 high, the local
                        // point is (15, 20 + (20 - 12) / 2 = 24), then shifted by Column*40 and
                        // Row*40.
                        dc.DrawText(raiseCountText, CreatePointFromCenter(
                            cellRenderData,
                            new Point((CellEdge - raiseCountText.Width)/2, CellEdge/2f + (CellEdge/2f - raiseCountText.Height)/2)));
                    }
                    // Skips the call and double checks for this cell.
                    continue;
                }

                if (cellRenderData.IsCallOnlyCell)
                {
                    dc.DrawRectangle(brushCache.GetBrush(cellRenderData.CallColor), null,
                        new Rect(cellRenderData.Column*CellEdge, cellRenderData.Row*CellEdge,
                            CellEdge, CellEdge));
                    if (cellRenderData.CallHandsCountString == null) continue;
                    var callHandsCountString1 = CreateCallCountText(cellRenderData.CallHandsCountString,
                        cellRenderData.CallHandsCountBrush, cellRenderData.CallHandsCountFontSize);
     
                    dc.DrawText(callHandsCountString1, CreatePointFromCenter(
                            cellRenderData,
                            new Point((CellEdge - callHandsCountString1.Width)/2, CellEdge/2f + (CellEdge/2f - callHandsCountString1.Height)/2)));
                    continue;
                }

                // A cell with none of the three flags draws nothing.
                if (cellRenderData.IsDoubleCell)
                {
                    // The raise triangle covers the lower-left half below the diagonal from the
                    // top-left to the bottom-right corner.
                    dc.DrawGeometry(brushCache.GetBrush(cellRenderData.RaiseColor), null,
                        PreflopDiagramGeomertiesCache.GetRaiseTriangle(cellRenderData));
                    if (cellRenderData.RaiseHandsCountString != null)
                    {
                        var raiseCountText = CreateRaiseCountText(cellRenderData.RaiseHandsCountString,
                            cellRenderData.RaiseHandsCountBrush, cellRenderData.RaiseHandsCountFontSize);
                        dc.DrawText(raiseCountText, CreatePointFromCenter(
                            cellRenderData,
                            new Point((CellEdge/2f - raiseCountText.Width)/2, CellEdge/2f + (CellEdge/2f - raiseCountText.Height)/2)));
                    }
                    // When a call count is shown, the call shape gains a rounded bulge into the
                    // lower-right quadrant, and the label is drawn there.
                    if (cellRenderData.CallHandsCountString != null)
                    {
                        dc.DrawGeometry(brushCache.GetBrush(cellRenderData.CallColor), null,
                            PreflopDiagramGeomertiesCache.GetCallTriangleWithEllipse(cellRenderData));
                        var callHandsCountString2 = CreateCallCountText(cellRenderData.CallHandsCountString,
                            cellRenderData.CallHandsCountBrush, cellRenderData.CallHandsCountFontSize);
                        dc.DrawText(callHandsCountString2, CreatePointFromCenter(
                            cellRenderData,
                            new Point(CellEdge/2f + (CellEdge/2f - callHandsCountString2.Width)/2, CellEdge/2f + (CellEdge/2f - callHandsCountString2.Height)/2)));
                    }
                    else
                    {
                        dc.DrawGeometry(brushCache.GetBrush(cellRenderData.CallColor), null,
                            PreflopDiagramGeomertiesCache.GetCallTriangle(cellRenderData));
                    }
                }
            }
            
        }

        /// <summary>
        /// Builds a label in the shared typeface; the brush is looked up by its string key in
        /// BrushCache.
        /// </summary>
        private FormattedText CreateRaiseCountText(string text, string brushString, double fontSize)
        {
            return new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface,
                fontSize, brushCache.GetBrush(brushString));
        }

        private FormattedText CreateCallCountText(string text, string brushString, double fontSize)
        {
            return new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface,
                fontSize, brushCache.GetBrush(brushString));
        }

        /// <summary>
        /// Adds the cell's top-left corner to a point given in cell-local coordinates.
        /// </summary>
        private Point CreatePointFromCenter(PreflopDiagramCellRenderData cellRenderData, Point point)
        {
            return new Point(cellRenderData.Column * CellEdge + point.X, cellRenderData.Row * CellEdge + point.Y);
        }

        /// <summary>
        /// Returns a PreflopDiagramCellDrawnElement carrying the hands under the point and whether
        /// they are raise hands, or null if no cell contains the point.
        /// </summary>
        public object GetHitedDrawnElement(Point point)
        {
            // Rect.Contains includes the edges, so a point on a shared border goes to whichever
            // cell comes first in Cells.
            var cellRenderData =
                Cells.FirstOrDefault(x => IsPointContainingInCell(x.Column, x.Row, point, x.CellEdge));
            if (cellRenderData == null) return null;

            // With no raise filter, every hand of the cell is returned and the raise flag is null.
            if (cellRenderData.IsRaiseFilter == null)
                return new PreflopDiagramCellDrawnElement(cellRenderData.GetAllHandsIds().ToList(), null, cellRenderData.CellNmb);

            if (cellRenderData.IsCallOnlyCell)
                return new PreflopDiagramCellDrawnElement(cellRenderData.CallHands, false, cellRenderData.CellNmb);
            if (cellRenderData.IsRaiseOnlyCell)
                return new PreflopDiagramCellDrawnElement(cellRenderData.RaiseHands, true, cellRenderData.CellNmb);
            // Moves the point into the cell's own coordinates so it can be tested against a shape
            // built at the origin.
            var pointInCell = GeometryExtensions.Shift(point, -cellRenderData.Column * cellRenderData.CellEdge,
                -cellRenderData.Row * cellRenderData.CellEdge);
            // The call-with-bulge shape is built fresh here, not taken from the cache; a point
            // inside it selects the call hands.
            if (
                PreflopDiagramGeomertiesCache.CreateCallWithEllipseGeometry(cellRenderData.CellEdge, 0, 0)
                    .FillContains(pointInCell))
            {
                return new PreflopDiagramCellDrawnElement(cellRenderData.CallHands, false, cellRenderData.CellNmb);
            }
            // Any other point in a double cell falls in the raise part.
            return new PreflopDiagramCellDrawnElement(cellRenderData.RaiseHands, true, cellRenderData.CellNmb);


        }

        private bool IsPointContainingInCell(int column, int row, Point point, double cellEdge)
        {
            return new Rect(column*cellEdge, row*cellEdge, cellEdge, cellEdge).Contains(point);
        }
    }
}
