/*
 * Backs an interactive win graph. WinGraphViewModel holds the plotted lines, grid lines and axis
 * ranges. On mouse movement it asks the lines to snap to the nearest point, then turns that
 * point's normalized coordinates back into axis values for a details panel. GraphLineViewModel
 * does the snapping for one series by choosing the point whose X lies closest to the cursor
 * fraction. GraphView forwards mouse moves and leaves from the control to its data context, with
 * the cursor given as a fraction of the plot width. WinGraphOptions is a protobuf contract for
 * which series to show, and the two converters format a summary's date span and pick a brush for a
 * won amount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using ProtoBuf;
namespace ZenreVex.DataView
{
    public partial class WinGraphViewModel : ObservableObject
    {
        /// <summary>
        /// Axis ranges used to map normalized 0..1 coordinates back into data values as Left +
        /// fraction × Width; being readonly, they can only be assigned in a constructor.
        /// </summary>
        readonly Common.Range _xRange;
        readonly Common.Range _yRange;
        string _unitsX;
        string _unitsY;
        List<GraphLineMarker> _markers;
        bool _isEmpty;
        List<GraphGridLineData> _verticalGridLines;
        List<GraphGridLineData> _horizontalGridLines;
        WinGraphLinesViewModel _graphLines;
        bool _isPointsHighlighted;
        GraphPointsDetailsViewModel _graphPointDetails;
        double _highlightedPointsX;

        /// <summary>
        /// UnitsX, UnitsY and Markers raise no PropertyChanged, so a binding picks up a new value
        /// only when it reads the property again.
        /// </summary>
        public string UnitsX
        {
            get => _unitsX;
            set => _unitsX = value;
        }

        public string UnitsY
        {
            get => _unitsY;
            set => _unitsY = value;
        }

        public List<GraphLineMarker> Markers
        {
            get => _markers;
            set => _markers = value;
        }

        /// <summary>
        /// IsEmpty gates both mouse handlers: while it is true, moving over or leaving the graph
        /// changes nothing.
        /// </summary>
        public bool IsEmpty
        {
            get => _isEmpty;
            set
            {
                _isEmpty = value;
                base.RaisePropertyChanged("IsEmpty");
            }
        }

        public List<GraphGridLineData> VerticalGridLines
        {
            get => _verticalGridLines;
            set
            {
                _verticalGridLines = value;
                base.RaisePropertyChanged("VerticalGridLines");
            }
        }

        public List<GraphGridLineData> HorizontalGridLines
        {
            get => _horizontalGridLines;
            set
            {
                _horizontalGridLines = value;
                base.RaisePropertyChanged("HorizontalGridLines");
            }
        }

        public WinGraphLinesViewModel GraphLines
        {
            get => _graphLines;
            set
            {
                _graphLines = value;
                base.RaisePropertyChanged("GraphLines");
            }
        }

        public bool IsPointsHighlighted
        {
            get => _isPointsHighlighted;
            set
            {
                _isPointsHighlighted = value;
                base.RaisePropertyChanged("IsPointsHighlighted");
            }
        }

        public GraphPointsDetailsViewModel GraphPointDetails
        {
            get => _graphPointDetails;
            set
            {
                _graphPointDetails = value;
                base.RaisePropertyChanged("GraphPointDetails");
            }
        }

        public double HighlightedPointsX
        {
            get => _highlightedPointsX;
            set
            {
                _highlightedPointsX = value;
                base.RaisePropertyChanged("HighlightedPointsX");
            }
        }

        /// <summary>
        /// Takes the cursor position as a fraction of the plot width, highlights the nearest point
        /// and rebuilds the details panel with five rows: the X value and four Y series.
        /// </summary>
        public void OnMouseMove(double mouseRelativeX)
        {
            // Hover details appear only when this licensing check passes; otherwise the call
            // returns before any state changes.
            if (!LicenseHelper.IsFeatureAvailable(2536))
            {
                return;
            }
            if (IsEmpty)
            {
                return;
            }
            // HighlightedPointsX keeps the raw cursor fraction, not the X of the snapped point.
            IsPointsHighlighted = true;
            HighlightedPointsX = mouseRelativeX;
            // This must run before the details are built, because every row reads
            // GraphLines.HighlightedPoint as chosen by this call.
            GraphLines.HighlightPoint(mouseRelativeX);
            // The Y rows treat the stored fraction as measured from the top, so each uses (1 - v)
            // × Width + Left. For example, v = 0.25 on a range with Left -100 and Width 400 gives
            // 0.75 × 400 - 100 = 200. The X row maps without the flip and is formatted without
            // units.
            GraphPointDetails = new GraphPointsDetailsViewModel(new List<GraphPointDetailViewModel>
            {
                new GraphPointDetailViewModel
                {
                    Brush = "White",
                    GraphName = UnitsX,
                    Value = WinGraphHelper.GetTitle(GraphLines.HighlightedPoint.Value.X * _xRange.Width + _xRange.Left, null, 2)
                },
                new GraphPointDetailViewModel
                {
                    Brush = "#11bb73",
                    GraphName = ZenreVex.Properties.Poker.NetWon,
                    Value = WinGraphHelper.GetTitle((1 - GraphLines.HighlightedPoint.Value.AmountWon) * _yRange.Width + _yRange.Left, UnitsY, 2)
                },
                new GraphPointDetailViewModel
                {
                    Brush = "#fdff51",
                    GraphName = ZenreVex.Properties.Poker.AllinEV,
                    Value = WinGraphHelper.GetTitle((1 - GraphLines.HighlightedPoint.Value.AllinEv) * _yRange.Width + _yRange.Left, UnitsY, 2)
                },
                new GraphPointDetailViewModel
                {
                    Brush = "#3c9ff4",
                    GraphName = ZenreVex.Properties.Poker.WonAtSD,
                    Value = WinGraphHelper.GetTitle((1 - GraphLines.HighlightedPoint.Value.AmountWonAtSd) * _yRange.Width + _yRange.Left, UnitsY, 2)
                },
                new GraphPointDetailViewModel
                {
                    Brush = "#e53e74",
                    GraphName = ZenreVex.Properties.Poker.WonWithoutSD,
                    Value = WinGraphHelper.GetTitle((1 - GraphLines.HighlightedPoint.Value.AmountWonWithoutSd) * _yRange.Width + _yRange.Left, UnitsY, 2)
                }
            });
        }

        /// <summary>
        /// Clears the highlight flag and the line highlight but leaves GraphPointDetails and
        /// HighlightedPointsX as they were; unlike OnMouseMove, there is no licensing check here.
        /// </summary>
        public void OnMouseLeave()
        {
            if (IsEmpty)
            {
                return;
            }
            IsPointsHighlighted = false;
            GraphLines.UnhighlightPoint();
        }
    }

    /// <summary>
    /// Serialized with protobuf-net. The numbers in ProtoMember are wire tags, so changing or
    /// reusing one makes previously stored options load into the wrong field.
    /// </summary>
    [ProtoContract]
    public class WinGraphOptions
    {
        /// <summary>
        /// IsRequired makes protobuf-net write these flags even when they are false, instead of
        /// omitting default values.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool IsNetWonShown;
        [ProtoMember(2, IsRequired = true)]
        public bool IsWonWithoutSdShown;
        [ProtoMember(3, IsRequired = true)]
        public bool IsWonAtSdShown;
        [ProtoMember(4, IsRequired = true)]
        public bool IsAllinEvShown;
        /// <summary>
        /// AmountUnits is not required, so a default value may be left out of the stream; when it
        /// is absent, the field keeps the enum's default.
        /// </summary>
        [ProtoMember(5)]
        public AmountUnits AmountUnits;

        /// <summary>
        /// True if at least one of the four series flags is set; AmountUnits plays no part.
        /// </summary>
        public bool IsAnyGraphShown()
        {
            return IsNetWonShown || IsWonWithoutSdShown || IsAllinEvShown || IsWonAtSdShown;
        }
    }

    /// <summary>
    /// Логика взаимодействия для WinGraphOptionsMenu.xaml
    /// </summary>
    public partial class WinGraphOptionsMenu : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the control's XAML layout and must run before any named
        /// element is used.
        /// </summary>
        public WinGraphOptionsMenu()
        {
            InitializeComponent();
        }
    }

    public class WinSummaryToDateRangeConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects the bound value to be a WinGraphSummary; any other type fails the cast. Both
            // dates are written as day.month.year, joined by " - ".
            WinGraphSummary summary = (WinGraphSummary)value;
            return string.Format("{0} - {1}", summary.DateStarts.ToString("dd.MM.yyyy"), summary.DateEnds.ToString("dd.MM.yyyy"));
        }
    }

    public class WonAmountToBrushConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects a boxed double. The sign test uses the value rounded to two places, so the
            // brush follows the two-place figure. Zero and positive amounts get the green used for
            // net won; negative amounts get the red used for won without showdown.
            return (((double)value).Rounded(2) >= 0.0) ? "#11bb73".ToBrush() : "#e53e74".ToBrush();
        }
    }

    /// <summary>
    /// One plotted series. Points, Brush and GraphName raise no PropertyChanged; only
    /// HighlightedPoint does.
    /// </summary>
    public class GraphLineViewModel : ObservableObject
    {
        string _graphName;
        List<Point> _points;
        string _brush;
        Point? _highlightedPoint;
        public string GraphName
        {
            get
            {
                return _graphName;
            }
            set
            {
                _graphName = value;
            }
        }

        public List<Point> Points
        {
            get
            {
                return _points;
            }
            set
            {
                _points = value;
            }
        }

        public string Brush
        {
            get
            {
                return _brush;
            }
            set
            {
                _brush = value;
            }
        }

        public GraphLineViewModel()
        {
        }

        public GraphLineViewModel(List<Point> points, string brush, string graphName)
        {
            Points = points;
            Brush = brush;
            GraphName = graphName;
        }

        public Point? HighlightedPoint
        {
            get
            {
                return _highlightedPoint;
            }
            set
            {
                _highlightedPoint = value;
                base.RaisePropertyChanged("HighlightedPoint");
            }
        }

        /// <summary>
        /// Snaps to the point with the smallest |X - pointX|, so pointX must be on the same scale
        /// as the points' X values. Example: points at X 0.2, 0.5 and 0.9 with pointX 0.6 give
        /// distances 0.4, 0.1 and 0.3, so the point at 0.5 is picked.
        /// </summary>
        public void HighlightPoint(double pointX)
        {
            HighlightedPoint = Points.WithMinValue(GetDistanceToX);

            IComparable GetDistanceToX(Point point)
            {
                return Math.Abs(point.X - pointX);
            }
        }

        public void UnhighlightPoint()
        {
            // Null tells bindings that this line has no highlighted point.
            HighlightedPoint = null;
        }
    }

    public class GraphPointsDetailsViewModel : ObservableObject
    {
        ObservableCollection<GraphPointDetailViewModel> _details;
        public GraphPointsDetailsViewModel(IEnumerable<GraphPointDetailViewModel> graphPointDetails)
        {
            // Details is filled from the sequence once, at construction; WinGraphViewModel
            // replaces the whole object on each mouse move rather than editing this collection.
            Details = graphPointDetails.ToObservableCollection();
        }

        public ObservableCollection<GraphPointDetailViewModel> Details
        {
            get
            {
                return _details;
            }
            set
            {
                _details = value;
                base.RaisePropertyChanged("Details");
            }
        }
    }

    /// <summary>
    /// One row of the hover panel; only Value raises PropertyChanged.
    /// </summary>
    public class GraphPointDetailViewModel : ObservableObject
    {
        string _graphName;
        string _brush;
        string _value;
        public string GraphName
        {
            get
            {
                return _graphName;
            }
            set
            {
                _graphName = value;
            }
        }

        public string Brush
        {
            get
            {
                return _brush;
            }
            set
            {
                _brush = value;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                base.RaisePropertyChanged("Value");
            }
        }
    }

    /// <summary>
    /// Логика взаимодействия для GraphView.xaml
    /// </summary>
    public partial class GraphView : UserControl
    {
        /// <summary>
        /// Casts DataContext on every read. A null context makes the handlers below do nothing
        /// through ?., while a context of another type fails the cast.
        /// </summary>
        GraphViewModel ViewModel
        {
            get
            {
                return (GraphViewModel)DataContext;
            }
        }

        public GraphView()
        {
            InitializeComponent();
        }

        private void OnGraphMouseMove(object sender, MouseEventArgs args)
        {
            // Sends the cursor X as a fraction of the width left after the items control's right
            // margin. With ActualWidth 500, Margin.Right 50 and the cursor at 225, it sends 225 /
            // 450 = 0.5. Positions inside the margin give values above 1.
            ViewModel?.OnMouseMove(Mouse.GetPosition(this).X / (base.ActualWidth - GrapsItemsControl.Margin.Right));
        }

        /// <summary>
        /// Forwards the leave so the view model can drop its highlight.
        /// </summary>
        void OnGraphMouseLeave(object sender, MouseEventArgs args)
        {
            ViewModel?.OnMouseLeave();
        }
    }


}
