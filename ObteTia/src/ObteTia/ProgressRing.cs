/*
 * Shows a spinning open ring while IsActive is true and collapses it otherwise. Setting IsActive
 * starts or stops an endless one-second turn of a RotateTransform that the constructor installs as
 * the render transform. The drawing never changes; OnRender draws a three-quarter arc in the
 * Foreground brush, sized from the smaller of the actual width and height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ObteTia
{
    /// <summary>
    /// A busy indicator: an open ring in the foreground brush that turns while IsActive, hidden when not
    /// (the hand plot's link button shows one while the hand is posted).
    /// </summary>
    public class ProgressRing : Control
    {
        /// <summary>
        /// The change callback runs only when the value changes, so the default false fires
        /// nothing, and the constructor has to collapse the ring itself.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            nameof(IsActive), typeof(bool), typeof(ProgressRing), new PropertyMetadata(false, OnIsActiveChanged));

        private readonly RotateTransform rotation = new RotateTransform();

        public ProgressRing()
        {
            RenderTransform = rotation;
            // Turning about the middle keeps the ring in place; without this the rotation would
            // pivot on the top-left corner.
            RenderTransformOrigin = new Point(0.5, 0.5);
            Visibility = Visibility.Collapsed;
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ring = (ProgressRing)d;
            if ((bool)e.NewValue)
            {
                ring.Visibility = Visibility.Visible;
                ring.rotation.BeginAnimation(RotateTransform.AngleProperty,
                    new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever });
            }
            else
            {
                // Passing null removes the running animation, so the angle falls back to its base
                // value of zero.
                ring.rotation.BeginAnimation(RotateTransform.AngleProperty, null);
                ring.Visibility = Visibility.Collapsed;
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Example: a 32 by 32 ring gets thickness 4 and radius 14, so the stroke stays inside
            // the bounds; below 12 pixels the thickness stays at 1.5.
            var thickness = Math.Max(1.5, Math.Min(ActualWidth, ActualHeight) / 8);
            var radius = Math.Min(ActualWidth, ActualHeight) / 2 - thickness / 2;
            if (radius <= 0)
                return;

            var center = new Point(ActualWidth / 2, ActualHeight / 2);
            var start = new Point(center.X, center.Y - radius);
            // three quarters of the ring, clockwise from the top
            var end = new Point(center.X - radius, center.Y);
            var figure = new PathFigure { StartPoint = start, IsClosed = false };
            figure.Segments.Add(new ArcSegment(end, new Size(radius, radius), 0, true, SweepDirection.Clockwise, true));
            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            drawingContext.DrawGeometry(null, new Pen(Foreground, thickness) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round }, geometry);
        }
    }
}
