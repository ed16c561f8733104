/*
 * Paints a 240 by 160 colour field from two stacked gradients and turns mouse positions into
 * colours. A press captures the mouse and picks a colour. Moves pick only while the mouse is
 * captured. The release picks once more, frees the capture and raises SelectingColorCompleted.
 * Pick scales the point to 0..1, with x giving the hue and y the brightness through FromHsv, which
 * also colours the gradient stops.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZenreVex.Common
{
    /// <summary>
    /// The colour field of the colour picker dialog: the hues across, from full brightness at the top to black at the
    /// bottom. A press or a drag picks the colour under the mouse (SelectedColor); the release ends the choice
    /// (SelectingColorCompleted).
    /// </summary>
    public class ColorCanvas : Canvas
    {
        public event Action SelectingColorCompleted = delegate { };

        public Color SelectedColor { get; private set; } = Colors.Gray;

        public ColorCanvas()
        {
            Width = 240;
            Height = 160;
            ClipToBounds = true;
            Cursor = Cursors.Cross;

            var hues = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(1, 0) };
            // There are seven stops at 0, 60, ... 360 degrees. Hue 360 gives sector 360/60%6 = 0
            // and f = 0, so red again, and the strip ends on the colour it starts with.
            for (var i = 0; i <= 6; i++)
            {
                hues.GradientStops.Add(new GradientStop(FromHsv(i * 60, 1), i / 6.0));
            }

            // The brush runs from transparent at the top to black at the bottom over the hues,
            // matching the brightness 1 - y that Pick computes.
            var darkness = new LinearGradientBrush(Colors.Transparent, Colors.Black, new Point(0, 0), new Point(0, 1));
            // A unit square is enough because Stretch.Fill scales the drawing to the canvas size.
            var area = new RectangleGeometry(new Rect(0, 0, 1, 1));
            var drawing = new DrawingGroup();
            drawing.Children.Add(new GeometryDrawing(hues, null, area));
            drawing.Children.Add(new GeometryDrawing(darkness, null, area));
            Background = new DrawingBrush(drawing) { Stretch = Stretch.Fill };
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // With capture, moves and the release still reach the canvas when the mouse leaves it,
            // and Pick clamps those outside points to the edge.
            CaptureMouse();
            Pick(e.GetPosition(this));
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured)
            {
                Pick(e.GetPosition(this));
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // A release with no press on this canvas first neither picks nor raises the event.
            if (!IsMouseCaptured) return;

            Pick(e.GetPosition(this));
            ReleaseMouseCapture();
            SelectingColorCompleted();
            e.Handled = true;
        }

        private void Pick(Point position)
        {
            // Before layout the sizes are 0, and dividing by them would give NaN or infinity.
            if (ActualWidth <= 0 || ActualHeight <= 0) return;

            // For example, X = 300 on a width of 240 gives 1.25 and is clamped to 1, and X = -10
            // is clamped to 0.
            var x = Math.Max(0, Math.Min(1, position.X / ActualWidth));
            var y = Math.Max(0, Math.Min(1, position.Y / ActualHeight));
            SelectedColor = FromHsv(x * 360, 1 - y);
        }

        /// <summary>The colour of the hue (degrees) at full saturation and the brightness given (0..1).</summary>
        private static Color FromHsv(double hue, double value)
        {
            // For hue 90 and value 1, sector is 1.5 and f is 0.5, so v = 255 and q = 128, and case
            // 1 gives (128, 255, 0).
            var sector = hue / 60 % 6;
            var f = sector - Math.Floor(sector);
            byte v = (byte)Math.Round(value * 255), p = 0;
            byte q = (byte)Math.Round(value * (1 - f) * 255), t = (byte)Math.Round(value * f * 255);
            switch ((int)sector)
            {
                case 0: return Color.FromRgb(v, t, p);
                case 1: return Color.FromRgb(q, v, p);
                case 2: return Color.FromRgb(p, v, t);
                case 3: return Color.FromRgb(p, q, v);
                case 4: return Color.FromRgb(t, p, v);
                default: return Color.FromRgb(v, p, q);
            }
        }
    }
}
