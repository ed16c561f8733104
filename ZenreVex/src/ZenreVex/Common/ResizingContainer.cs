/*
 * Hosts resizing thumbs taken from its control template's RootGrid and forwards their drag events
 * to a bound IDragObserverViewModel. OnApplyTemplate wires up every thumb found in RootGrid. When
 * a drag starts, the control adds a shadow effect and raises its parent's z-index so the container
 * draws above its siblings, and drag completion undoes both. Hovering over a thumb fades all
 * thumbs in, and leaving one fades them all out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Common;
using ZenreVex.Common;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class ResizingContainer : Control
    {
        /// <summary>
        /// Registered with default metadata, so DragObserver is null until bound, and every
        /// forwarding call uses ?. to cover that case.
        /// </summary>
        public static readonly DependencyProperty DragObserverProperty =
            DependencyProperty.Register("DragObserver", typeof(IDragObserverViewModel), typeof(ResizingContainer),
                new PropertyMetadata());

        public IDragObserverViewModel DragObserver
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (IDragObserverViewModel) GetValue(DragObserverProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(DragObserverProperty, value); }
        }

        /// <summary>
        /// Null before the template is applied or when the template has no Grid named RootGrid.
        /// </summary>
        public Grid RootGrid => GetTemplateChild("RootGrid") as Grid;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            foreach (var thumb in GetChildThumbs().NotNull())
            {
                // Passes the sending thumb's alignments along with the change, so the observer can
                // tell which thumb in the grid was dragged.
                thumb.DragDelta += (a, b) => DragObserver?.OnDragDelta(b.HorizontalChange, b.VerticalChange,
                    (a as Thumb).HorizontalAlignment, (a as Thumb).VerticalAlignment);
                thumb.DragStarted += thumb_DragStarted;
                thumb.DragCompleted += thumb_DragCompleted;
                thumb.MouseEnter += thumb_MouseEnter;
                thumb.MouseLeave += thumb_MouseLeave;

                // This runs inside the loop, so it takes effect only when at least one thumb
                // exists.
                SnapsToDevicePixels = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // ZIndex orders an element among its own panel's siblings. That is why the visual
            // parent, raised in thumb_DragStarted, is the element reset here.
            var gridContainer = VisualTreeHelper.GetParent(this) as UIElement;

            if (gridContainer != null)
                Panel.SetZIndex(gridContainer, 0);

            Effect = null;
            DragObserver?.OnDragCompleted();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // An existing effect is kept. FindResource searches the thumb's resource scope and
            // throws if no resource has this key.
            if (Effect == null)
                Effect = (Effect)(sender as Thumb)?.FindResource("DraggingShadow");

            var gridContainer = VisualTreeHelper.GetParent(this) as UIElement;

            if (gridContainer != null)
                Panel.SetZIndex(gridContainer, 1);

            // Reports the container's size as measured before any drag delta is applied.
            DragObserver?.OnDragStarted(ActualWidth, ActualHeight);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void thumb_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // Failures while animating are logged instead of being propagated out of the mouse
                // event.
                foreach (var thumb in GetChildThumbs())
                    thumb?.AnimateOpacity(0, 200, new ExponentialEase {EasingMode = EasingMode.EaseIn});
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogException("in ResizingContainer.thumb_mouseLeave", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void thumb_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            foreach (var thumb in GetChildThumbs())
                thumb?.AnimateOpacity(1, 200, new ExponentialEase {EasingMode = EasingMode.EaseOut});
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Thumb> GetChildThumbs()
        {
            // Returns an empty list when RootGrid or its children are missing, so callers can loop
            // without null checks.
            return RootGrid?.Children?.OfType<Thumb>().Select(child => child) ?? new List<Thumb>();
        }
    }
}
