/*
 * Draws a line through a list of points as a WPF element, with an optional filled dot at a
 * highlighted point. Points, Foreground, Thickness and HighlightedPoint are dependency properties
 * registered in the static constructor. Changing Points or HighlightedPoint causes a new render
 * pass. OnRender passes each point through Scale with the current RenderSize and strokes
 * consecutive pairs with a frozen Pen, which is built on first use from Foreground and Thickness.
 */
using Common;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    /// <summary>
    /// WPF graph
    /// </summary>
    public class GraphLine : FrameworkElement
    {
        /// <summary>
        /// These identifiers are assigned in the static constructor, not at declaration, so all
        /// four are set before any instance is created.
        /// </summary>
        public static readonly DependencyProperty PointsProperty;
        public static readonly DependencyProperty ForegroundProperty;
        public static readonly DependencyProperty ThicknessProperty;
        public static readonly DependencyProperty HighlightedPointProperty;

        private Pen _pen;

        public List<Point> Points
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (List<Point>)GetValue(PointsProperty); }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(PointsProperty, value); }
        }

        public Brush Foreground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Brush)GetValue(ForegroundProperty); }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ForegroundProperty, value); }
        }

        public double Thickness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (double)GetValue(ThicknessProperty); }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ThicknessProperty, value); }
        }

        public Pen Pen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The pen is built on first read from the Foreground and Thickness values at that
                // moment. It is then frozen, which makes it immutable so it can be reused across
                // render passes without change tracking.
                if ((_pen == null))
                {
                    this._pen = new Pen(this.Foreground, this.Thickness);
                    this._pen.Freeze();
                }

                return this._pen;
            }
        }

        public Point? HighlightedPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Point?)GetValue(HighlightedPointProperty); }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(HighlightedPointProperty, value); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GraphLine()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GraphLine(List<Point> points, Brush graphBrush)
        {
            // Thickness is not set here, so it keeps its registered default of 2.0.
            this.Points = points;
            this.Foreground = graphBrush;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnRender(DrawingContext drawingContext)
        {
            // A null or empty list draws nothing, and this early return also skips the highlight
            // dot. A list with a single point draws no segment.
            if (this.Points == null || this.Points.Count == 0)
                return;

            List<Point> renderPoints = this.Points;
            Point renderPoint = renderPoints[0];

            // Each pass draws the segment from the previous point to the current one, so n points
            // give n-1 segments. Both ends are passed through Scale with the element's rendered
            // width and height.
            for (int i = 1; i < renderPoints.Count; i++)
            {
                Point point = renderPoints[i];
                drawingContext.DrawLine(this.Pen, new Point(renderPoint.X, renderPoint.Y).Scale(this.RenderSize.Width, this.RenderSize.Height), new Point(point.X, point.Y).Scale(this.RenderSize.Width, this.RenderSize.Height));
                renderPoint = point;
            }

            if (HighlightedPoint.HasValue)
            {
                // The highlight is a circle of radius 2.5, filled with the foreground brush and
                // drawn with no outline pen.
                drawingContext.DrawEllipse(this.Foreground, null, HighlightedPoint.Value.Scale(this.RenderSize.Width, this.RenderSize.Height), 2.5, 2.5);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static GraphLine()
        {
            // Only Points and HighlightedPoint are registered with AffectsRender, so only setting
            // them triggers a new OnRender. Foreground and Thickness do not, and Thickness
            // defaults to 2.0.
            PointsProperty = DependencyProperty.Register("Points", typeof(List<Point>), typeof(GraphLine),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

            ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(GraphLine),
                new PropertyMetadata(null));

            ThicknessProperty = DependencyProperty.Register("Thickness", typeof(double), typeof(GraphLine),
                new PropertyMetadata(2.0));

            HighlightedPointProperty = DependencyProperty.Register("HighlightedPoint", typeof(Point?), typeof(GraphLine),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        }

    }
}
