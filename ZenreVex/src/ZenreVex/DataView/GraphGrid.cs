/*
 * Draws chart grid lines and their text labels in OnRender, from two lists of line descriptions
 * whose offsets are fractions of the plot area. The plot area is the element's size minus 50
 * pixels of width and 20 of height, anchored at the top-left. That leaves a strip on the right for
 * horizontal-line labels and a strip at the bottom for vertical-line labels. Each line is drawn
 * with one of three pens that are built on first use and then frozen. Labels are painted with
 * Brush2 or Brush3, so the brushes need values before the first render.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class GraphGrid : FrameworkElement
    {
        #region Fields

        /// <summary>
        /// Assigning a new list redraws the grid because of AffectsRender; the brush properties
        /// below carry no such flag.
        /// </summary>
        public static readonly DependencyProperty VerticalLinesProperty =
            DependencyProperty.Register(nameof(VerticalLines), typeof(List<GraphGridLineData>), typeof(GraphGrid),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty HorizontalLinesProperty =
            DependencyProperty.Register(nameof(HorizontalLines), typeof(List<GraphGridLineData>), typeof(GraphGrid),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Brush1Property =
            DependencyProperty.Register(nameof(Brush1), typeof(Brush), typeof(GraphGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty Brush2Property =
            DependencyProperty.Register(nameof(Brush2), typeof(Brush), typeof(GraphGrid),
                new PropertyMetadata(null));

        public static readonly DependencyProperty Brush3Property =
            DependencyProperty.Register(nameof(Brush3), typeof(Brush), typeof(GraphGrid),
                new PropertyMetadata(null));

        #endregion

        #region Methods

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Lines span RenderSize minus these amounts, and titles are drawn beyond the right and
            // bottom edges of that area.
            const double marginLeft = 50;
            const double marginBottom = 20;
            var size = new Size(marginLeft, marginBottom);
            // Example: a 450 by 220 element gives a 400 by 200 plot area, so a vertical line at
            // Offset 0.5 runs at x = 200 from y = 0 to 200.
            var size2 = new Size(RenderSize.Width - size.Width, RenderSize.Height - size.Height);
            // A null vertical list returns before the horizontal pass, so no horizontal lines are
            // drawn either.
            if (VerticalLines == null) return;
            foreach (var graphGridLineData in VerticalLines)
            {
                // IsHighlightedAxe takes priority over IsMainAxe; lines with neither flag use the
                // thin Pen1.
                var pen = graphGridLineData.IsHighlightedAxe ? Pen2 :
                    graphGridLineData.IsMainAxe ? Pen3 : Pen1;
                drawingContext.DrawLine(
                    pen,
                    new Point(graphGridLineData.Offset * size2.Width, 0),
                    new Point(graphGridLineData.Offset * size2.Width, size2.Height)
                );
                if (graphGridLineData.Title == null) continue;
                var brush = graphGridLineData.IsTitleHighlighed ? Brush3 : Brush2;
                var formattedText = CreateText(graphGridLineData.Title, brush, 12);
                // Centres the title horizontally under its line, 5 pixels below the plot area.
                drawingContext.DrawText(formattedText, new Point(graphGridLineData.Offset * size2.Width - formattedText.Width / 2,
                    size2.Height + 5));
            }

            if (HorizontalLines == null) return;
            foreach (var graphGridLineData in HorizontalLines)
            {
                var pen = graphGridLineData.IsHighlightedAxe ? Pen2 :
                    graphGridLineData.IsMainAxe ? Pen3 : Pen1;
                drawingContext.DrawLine(
                    pen,
                    new Point(0, size2.Height * graphGridLineData.Offset),
                    new Point(size2.Width, size2.Height * graphGridLineData.Offset)
                );
                if (graphGridLineData.Title == null) continue;
                var brush = graphGridLineData.IsTitleHighlighed ? Brush3 : Brush2;
                var formattedText = CreateText(graphGridLineData.Title, brush, 12);
                // Places the title 5 pixels right of the plot area, centred vertically on its
                // line.
                drawingContext.DrawText(formattedText,
                    new Point(size2.Width + 5, size2.Height * graphGridLineData.Offset - formattedText.Height / 2));
            }
        }

        private FormattedText CreateText(string text, Brush foreground, double fontSize)
        {
            // Every grid label uses invariant culture, left-to-right flow and the Roboto face from
            // FontProvider.
            return new FormattedText(text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                FontProvider.Roboto, fontSize, foreground);
        }

        #endregion

        #region Properties

        public List<GraphGridLineData> VerticalLines
        {
            get => (List<GraphGridLineData>) GetValue(VerticalLinesProperty);
            set => SetValue(VerticalLinesProperty, value);
        }

        public List<GraphGridLineData> HorizontalLines
        {
            get => (List<GraphGridLineData>) GetValue(HorizontalLinesProperty);
            set => SetValue(HorizontalLinesProperty, value);
        }

        private Pen pen1;

        /// <summary>
        /// Created on first access from the current Brush1 at 0.5 thickness, then frozen and reused
        /// on every render.
        /// </summary>
        public Pen Pen1
        {
            get
            {
                if (pen1 == null)
                {
                    pen1 = new Pen(Brush1, 0.5);
                    pen1.Freeze();
                }

                return pen1;
            }
        }

        public Brush Brush1
        {
            get => (Brush) GetValue(Brush1Property);
            set => SetValue(Brush1Property, value);
        }

        private Pen pen2;

        /// <summary>
        /// Pen for highlighted lines, built once from Brush2, which also colours ordinary titles.
        /// </summary>
        public Pen Pen2
        {
            get
            {
                if (pen2 == null)
                {
                    pen2 = new Pen(Brush2, 0.5);
                    pen2.Freeze();
                }

                return pen2;
            }
        }

        public Brush Brush2
        {
            get => (Brush) GetValue(Brush2Property);
            set => SetValue(Brush2Property, value);
        }

        private Pen pen3;

        /// <summary>
        /// Pen for main axes, twice as thick as the others and built once from Brush3, which also
        /// colours highlighted titles.
        /// </summary>
        public Pen Pen3
        {
            get
            {
                if (pen3 == null)
                {
                    pen3 = new Pen(Brush3, 1.0);
                    pen3.Freeze();
                }

                return pen3;
            }
        }

        public Brush Brush3
        {
            get => (Brush) GetValue(Brush3Property);
            set => SetValue(Brush3Property, value);
        }

        #endregion
    }
}
