using System.Collections.Generic;

namespace ZenreVex.DataView
{
    public partial class WinGraphViewModel
    {
        /// <summary>
        /// A win graph: its points (relative to the ranges given) drawn as the lines the options show, its grid
        /// lines and the units of its axes; empty when there are no points.
        /// </summary>
        public WinGraphViewModel(List<WinGraphPoint> points, List<GraphGridLineData> verticalGridLines, List<GraphGridLineData> horizontalGridLines,
            string unitsX, string unitsY, Common.Range xRange, Common.Range yRange, WinGraphOptions options)
        {
            _xRange = xRange;
            _yRange = yRange;
            UnitsX = unitsX;
            UnitsY = unitsY;
            // Markers always starts empty.
            Markers = new List<GraphLineMarker>();
            VerticalGridLines = verticalGridLines;
            HorizontalGridLines = horizontalGridLines;
            // Null points are treated like an empty list, so IsEmpty is true and the mouse
            // handlers return early.
            IsEmpty = points == null || points.Count == 0;
            GraphLines = new WinGraphLinesViewModel(points ?? new List<WinGraphPoint>(), options.IsNetWonShown, options.IsAllinEvShown,
                options.IsWonAtSdShown, options.IsWonWithoutSdShown);
        }
    }
}
