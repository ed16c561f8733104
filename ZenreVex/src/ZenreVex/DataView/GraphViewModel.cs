/*
 * Holds the state of a multi-line graph and turns mouse hovering into highlighted points plus a
 * list of values at those points. The constructor takes the lines, the grid lines, the axis units
 * and the two data ranges. OnMouseMove has each line highlight a point for the relative X, then
 * maps those points back into axis values through rangeX and rangeY. OnMouseLeave clears the
 * highlight. Every setter except the two unit properties raises a change notification for binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.DataView
{
    public class GraphViewModel : ObservableObject
    {
        /// <summary>
        /// Axis data ranges; hovered coordinates are read as a fraction of Width offset by Left to
        /// get back to axis values.
        /// </summary>
        private readonly Range rangeX;
        private readonly Range rangeY;

        /// <summary>
        /// The unit setters raise no change notification, so assigning them later is not pushed to
        /// bound views.
        /// </summary>
        private string unitsX;
        private string unitsY;

        private List<GraphGridLineData> verticalGridLines;
        private List<GraphGridLineData> horizontalGridLines;

        private bool isEmpty;

        private ObservableCollection<GraphLineViewModel> graphLines;

        private bool isPointsHighlighted;
        private GraphPointsDetailsViewModel graphPointDetails;
        private double highlightedPointsX;

        public string UnitsX
        {
            get => unitsX;
            set => unitsX = value;
        }

        public string UnitsY
        {
            get => unitsY;
            set => unitsY = value;
        }

        public List<GraphGridLineData> VerticalGridLines
        {
            get => verticalGridLines;
            set
            {
                verticalGridLines = value;
                RaisePropertyChanged(nameof(VerticalGridLines));
            }
        }

        public List<GraphGridLineData> HorizontalGridLines
        {
            get => horizontalGridLines;
            set
            {
                horizontalGridLines = value;
                RaisePropertyChanged(nameof(HorizontalGridLines));
            }
        }

        public bool IsEmpty
        {
            get => isEmpty;
            set
            {
                isEmpty = value;
                RaisePropertyChanged(nameof(IsEmpty));
            }
        }

        public GraphViewModel(List<GraphLineViewModel> graphLines, List<GraphGridLineData> verticalGridLines,
            List<GraphGridLineData> horizontalGridLines, string unitsX, string unitsY, Range rangeX, Range rangeY)
        {
            // IsEmpty is only ever set true here, never reset. A graph whose every line has null
            // or no points counts as empty, and then both mouse handlers return at once.
            if (graphLines == null || graphLines.Count == 0 || graphLines.All(x => x.Points == null || x.Points.Count == 0))
                IsEmpty = true;

            this.rangeX = rangeX;
            this.rangeY = rangeY;
            
            VerticalGridLines = verticalGridLines;
            HorizontalGridLines = horizontalGridLines;

            GraphLines = graphLines.ToObservableCollection();

            UnitsX = unitsX;
            UnitsY = unitsY;
        }

        public ObservableCollection<GraphLineViewModel> GraphLines
        {
            get => graphLines;
            set
            {
                graphLines = value;
                RaisePropertyChanged(nameof(GraphLines));
            }
        }

        public bool IsPointsHighlighted
        {
            get => isPointsHighlighted;
            set
            {
                isPointsHighlighted = value;
                RaisePropertyChanged(nameof(IsPointsHighlighted));
            }
        }

        public GraphPointsDetailsViewModel GraphPointDetails
        {
            get => graphPointDetails;
            set
            {
                graphPointDetails = value;
                RaisePropertyChanged(nameof(GraphPointDetails));
            }
        }

        public double HighlightedPointsX
        {
            get => highlightedPointsX;
            set
            {
                highlightedPointsX = value;
                RaisePropertyChanged(nameof(HighlightedPointsX));
            }
        }

        /// <summary>
        /// mouseRelativeX is passed unchanged to each line and is also stored as
        /// HighlightedPointsX.
        /// </summary>
        public void OnMouseMove(double mouseRelativeX)
        {
            if(IsEmpty)
                return;

            // Every line must highlight before the details are built, because the details read
            // each line's HighlightedPoint.Value.
            IsPointsHighlighted = true;
            HighlightedPointsX = mouseRelativeX;
            GraphLines.ForEach(x => x.HighlightPoint(mouseRelativeX));

            // The first row shows the X value, taken from the first line's highlighted point. X is
            // a fraction of rangeX, so with Left 0, Width 100 and X 0.3 it shows 30. No units are
            // passed for this row.
            var hoverPointDetails = new GraphPointDetailViewModel
            {
                Brush = "White",
                GraphName = UnitsX,                                 
                Value = WinGraphHelper.GetTitle(GraphLines.First().HighlightedPoint.Value.X*rangeX.Width + rangeX.Left, null, 2), 
            };
            // One row per line follows the X row. Y is inverted, so 0 maps to Left+Width and 1
            // maps to Left. With rangeY Left -10, Width 40 and Y 0.25 the value is 0.75*40-10 =
            // 20, formatted with UnitsY.
            GraphPointDetails = new GraphPointsDetailsViewModel(hoverPointDetails.ToIEnumerableWithSingleItem().Union(GraphLines.Select(a =>
                                    new GraphPointDetailViewModel 
                                    { 
                                        Brush = a.Brush, 
                                        GraphName = a.GraphName, 
                                        Value = WinGraphHelper.GetTitle((1 - a.HighlightedPoint.Value.Y) * rangeY.Width + rangeY.Left, UnitsY, 2), 
                                    })));
        }

        public void OnMouseLeave()
        {
            if(IsEmpty)
                return;

            // Only the flag and the lines' highlights are cleared; HighlightedPointsX and
            // GraphPointDetails keep their last values.
            IsPointsHighlighted = false;
            GraphLines.ForEach(x => x.UnhighlightPoint());
        }
    }
}
