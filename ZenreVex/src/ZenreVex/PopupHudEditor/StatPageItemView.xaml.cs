/*
 * Hosts one item of the popup HUD editor and relays drag gestures from its Thumb children to a
 * drag observer. The observer comes from the DragObserver property, or else from the DataContext.
 * Starting a drag adds a shadow effect and raises the parent element's Z-index, and completing the
 * drag undoes both. Drag deltas in between are throttled before being forwarded. Mouse handlers
 * swap opacity between the thumbs and the selection border.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for StatPageItemView.xaml
    /// </summary>
    public partial class StatPageItemView : UserControl
    {
        public StatPageItemView()
        {
            InitializeComponent();
        }

        /// <summary>Регистрация свойства зависимости IsMouseOverThumb.</summary>
        public static readonly DependencyProperty IsMouseOverThumbProperty =
            DependencyProperty.Register(nameof(IsMouseOverThumb), typeof(bool), typeof(StatPageItemView), new PropertyMetadata(false));

        /// <summary>DragObserver.</summary>
        public static readonly DependencyProperty DragObserverProperty =
            DependencyProperty.Register(nameof(DragObserver), typeof(IDragObserverViewModel), typeof(StatPageItemView));

        /// <summary>Получает или задает значение, показывающее над Thumb'ов находится курсор.</summary>
        public bool IsMouseOverThumb
        {
            get => (bool) GetValue(IsMouseOverThumbProperty);
            set => SetValue(IsMouseOverThumbProperty, value);
        }

        /// <summary>Интерфейс слежения за перемещением UI элемента.</summary>
        public IDragObserverViewModel DragObserver
        {
            get => (IDragObserverViewModel) GetValue(DragObserverProperty);
            set => SetValue(DragObserverProperty, value);
        }

        /// <summary>Получает интерфейс слежения за перемещением UI элемента.</summary>
        private IDragObserverViewModel GetDragObserver()
        {
            // The explicitly set DragObserver takes precedence, and DataContext is used only when
            // that property is null.
            return DragObserver ?? DataContext as IDragObserverViewModel;
        }

        private void DragObserverOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            Effect = null;

            // Z-index only affects a Panel's direct children, so it is set on the visual parent,
            // and 0 restores normal stacking.
            if (VisualTreeHelper.GetParent(this) is UIElement parent)
            {
                Panel.SetZIndex(parent, 0);
            }

            GetDragObserver().OnDragCompleted();
        }

        private void DragObserverOnDragStarted(object sender, DragStartedEventArgs e)
        {
            // The resource is looked up only when no effect is set, so a repeated start keeps the
            // existing shadow.
            if (Effect == null)
            {
                Effect = (Effect)(sender as Thumb).FindResource("DraggingShadow");
            }

            if (VisualTreeHelper.GetParent(this) is UIElement parent)
            {
                // Raising the parent to 1 draws the dragged item above its siblings at 0 until
                // DragCompleted resets it.
                Panel.SetZIndex(parent, 1);
            }

            GetDragObserver().OnDragStarted(ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Time of the last delta forwarded to the observer; it starts at DateTime's default value,
        /// so the first delta always passes.
        /// </summary>
        private DateTime _lastDragStartTime;

        private void DragObserverOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Deltas arriving within 50 ms of the last forwarded one are discarded, not
            // accumulated: with events at 0, 30 and 60 ms, the change from the 30 ms event is not
            // forwarded.
            if ((DateTime.Now - _lastDragStartTime).TotalMilliseconds < 50)
            {
                return;
            }

            _lastDragStartTime = DateTime.Now;

            // The changes are rounded by RoundDeviation and sent together with the alignments of
            // the thumb that raised the event.
            GetDragObserver().OnDragDelta(e.HorizontalChange.RoundDeviation(), e.VerticalChange.RoundDeviation(),
                (sender as Thumb).HorizontalAlignment, (sender as Thumb).VerticalAlignment);
        }

        private void ShowThumbs(object sender, MouseEventArgs e)
        {
            // Sets every Thumb directly inside RootGrid to transparent and shows the selection
            // border; HideThumbs does the reverse.
            foreach (var childThumb in RootGrid.Children.OfType<Thumb>())
            {
                childThumb.Opacity = 0;
            }

            SelectionBorder.Opacity = 1;
        }

        private void HideThumbs(object sender, MouseEventArgs e)
        {
            SelectionBorder.Opacity = 0;

            foreach (var childThumb in RootGrid.Children.OfType<Thumb>())
            {
                childThumb.Opacity = 1;
            }
        }
    }
}
