/*
 * Attached properties turn WPF elements into drag sources and drop targets. Marking a source hooks
 * StartDragEvent's initiated events, and StartDrag builds the payload from the element's
 * DataContext through DragDropCastHelper, runs the blocking DragDrop.DoDragDrop and restores the
 * window afterwards. While the drag runs, a DraggedAdorner rendered from the source's
 * AdornerTemplate follows the mouse through the window and target DragOver handlers. Drop targets
 * ask DragDropCastHelper whether their DataContext accepts the payload and hand it over on drop.
 * All drag state sits in static fields, so one drag runs at a time, guarded by _isDragInProgress.
 */
using Common;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public class DragDropController
    {
        /// <summary>
        /// Window holding the source; its coordinates are used for adorner placement, and its
        /// AllowDrop is forced true for the drag.
        /// </summary>
        static Window _window;
        /// <summary>
        /// Mouse position in window coordinates when the drag began; subtracted from later
        /// positions to get the movement so far.
        /// </summary>
        static Point _initialMousePosition;
        static Point _initialElementOffsetFromMouse; //needed to preserve cursor position over dragged control
        /// <summary>
        /// Payload of the current drag; null outside a drag with data, which makes the target
        /// handlers do nothing.
        /// </summary>
        static DragInfo _dragData;
        static bool _originalWindowAllowDropValue;
        static DraggedAdorner _draggedAdornerTemplate;
        static FrameworkElement _source; //The UI that is being dragged around
        static Point _uiOffsetFromMouse;
        /// <summary>
        /// Re-entrancy guard set for the whole of StartDrag.
        /// </summary>
        static bool _isDragInProgress = false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DragDropController()
        {}

        #region Attached properties

        /// <summary>
        /// The change callback wires drag detection on the element; it does not inspect the new
        /// value.
        /// </summary>
        public static readonly DependencyProperty IsDragSourceProperty =
            DependencyProperty.RegisterAttached("IsDragSource", typeof(bool),
                                            typeof(DragDropController),
                                            new PropertyMetadata(false, OnIsDragSourcePropertyChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsDragSource(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDragSourceProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsDragSource(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragSourceProperty, value);
        }

        /// <summary>
        /// Template for the visual that follows the cursor; when it is null on the source, no
        /// adorner is shown.
        /// </summary>
        public static readonly DependencyProperty AdornerTemplateProperty =
            DependencyProperty.RegisterAttached("AdornerTemplate", typeof(DataTemplate),
                                            typeof(DragDropController));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTemplate GetAdornerTemplate(DependencyObject obj)
        {
            return (DataTemplate)obj.GetValue(AdornerTemplateProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAdornerTemplate(DependencyObject obj, DataTemplate value)
        {
            obj.SetValue(AdornerTemplateProperty, value);
        }

        /// <summary>
        /// Only a change to true on a FrameworkElement has an effect, enabling drops and attaching
        /// the Drop and DragOver handlers.
        /// </summary>
        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool),
                                            typeof(DragDropController),
                                            new PropertyMetadata(false, OnIsDropTarget));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsDropTarget(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDropTargetProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsDropTarget(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDropTargetProperty, value);
        }

        /// <summary>
        /// Set on the source by StartDrag for the length of a drag that has data, and reset when
        /// StartDrag finishes.
        /// </summary>
        public static readonly DependencyProperty IsDraggingProperty =
            DependencyProperty.RegisterAttached("IsDragging", typeof(bool),
                                            typeof(DragDropController),
                                            new PropertyMetadata(false));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsDragging(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDraggingProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsDragging(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDraggingProperty, value);
        }

        /// <summary>
        /// Read only by the two-argument GetAdornerTemplate, where a converter takes precedence
        /// over the plain template.
        /// </summary>
        public static readonly DependencyProperty AdornerTemplateConverterProperty =
            DependencyProperty.RegisterAttached("AdornerTemplateConverter", typeof(AdornerTemplateConverter),
                                            typeof(DragDropController));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AdornerTemplateConverter GetAdornerTemplateConverter(DependencyObject obj)
        {
            return (AdornerTemplateConverter)obj.GetValue(AdornerTemplateConverterProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAdornerTemplateConverter(DependencyObject obj, AdornerTemplateConverter value)
        {
            obj.SetValue(AdornerTemplateConverterProperty, value);
        }

        /// <summary>
        /// Defaults to Bubble; decides whether StartDrag runs from the bubbling DragInitiated event
        /// or from its tunneling preview.
        /// </summary>
        public static readonly DependencyProperty RoutingStrategyProperty =
            DependencyProperty.RegisterAttached("RoutingStrategy", typeof(RoutingStrategy),
                                            typeof(DragDropController), new PropertyMetadata(RoutingStrategy.Bubble));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RoutingStrategy GetRoutingStrategy(DependencyObject obj)
        {
            return (RoutingStrategy)obj.GetValue(RoutingStrategyProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRoutingStrategy(DependencyObject obj, RoutingStrategy value)
        {
            obj.SetValue(RoutingStrategyProperty, value);
        }
        #endregion region

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnIsDropTarget(DependencyObject sender, DependencyPropertyChangedEventArgs e)	
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;
            // NewValue is boxed, so Equals(true) compares the bool value rather than the
            // reference.
            if (e.NewValue.Equals(true) && frameworkElement != null)
            {
                frameworkElement.AllowDrop = true;
                frameworkElement.Drop += FrameworkElement_Drop;
                frameworkElement.DragOver += FrameworkElement_DragOver;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FrameworkElement_DragOver(object sender, DragEventArgs e)
        {
            // Until a drag has started from this controller _source is null, and the event is left
            // to default handling.
            if (_source == null)
                return;

            UpdateDraggedAdorner(e.GetPosition(_window));
            var el = sender as FrameworkElement;

            if (_dragData != null)
            {
                // Payload items implementing IDependsOnDropTarget are told about the element under
                // the cursor before CanDrop is evaluated.
                _dragData.GetDatasDependantOnDropTarget().ForEach(x => x.OnDragOver(el));

                if (DragDropCastHelper.CanDrop(el.DataContext, _dragData))
                {
                    e.Effects = DragDropEffects.Move;
                    // Marking the event handled only when dropping is allowed keeps it from
                    // reaching Window_DragOver, which would otherwise reset the effect to None.
                    e.Handled = true;
                }
                else
                {        
                    e.Effects = DragDropEffects.None;
                }                
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FrameworkElement_Drop(object sender, DragEventArgs e)
        {
            if (_source == null)
                return;

            // The adorner is removed before the drop logic runs, even when the target then refuses
            // the drop.
            Clean();

            var el = sender as FrameworkElement;

            if (_dragData != null)
            {
                // The drop point is relative to the target; for a ScrollViewer it is shifted by
                // the current scroll offsets so it refers to the scrolled content rather than the
                // visible viewport.
                _dragData.DropPoint = e.GetPosition(el);
                if (el is ScrollViewer)
                {
                    _dragData.DropPoint = _dragData.DropPoint.Shift(((ScrollViewer)el).ContentHorizontalOffset, ((ScrollViewer)el).ContentVerticalOffset);
                }

                // Acceptance is checked again at drop time; a refused drop leaves the event
                // unhandled.
                if (DragDropCastHelper.CanDrop(el.DataContext, _dragData))
                {
                    DragDropCastHelper.Drop(el.DataContext, _dragData);
                    e.Handled = true;
                }
            }
        }

        #region Drag Source

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnIsDragSourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Both handlers are attached; each acts only when the element's RoutingStrategy
            // matches its event, so StartDrag runs once per gesture.
            StartDragEvent.SetEnabled(sender, true);
            StartDragEvent.AddDragInitiatedHandler(sender, OnDragInitiated);
            StartDragEvent.AddPreviewDragInitiatedHandler(sender, OnPreviewDragInitiated);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnDragInitiated(object sender, RoutedEventArgs args)
        {
            if (GetRoutingStrategy(sender as DependencyObject) == RoutingStrategy.Bubble)
            {
                StartDrag(sender as FrameworkElement);
                // Handling the event keeps an enclosing drag source from starting its own drag for
                // the same gesture.
                args.Handled = true;
            }
            //else the sender would have already handled the tunneling event and called StartDrag
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnPreviewDragInitiated(object sender, RoutedEventArgs args)
        {
            if (GetRoutingStrategy(sender as DependencyObject) == RoutingStrategy.Tunnel)
            {
                StartDrag(sender as FrameworkElement);
                args.Handled = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartDrag(FrameworkElement el)
        {
            // DoDragDrop runs a modal loop that keeps pumping messages, so a second initiation
            // during a drag can arrive here and is ignored.
            if (_isDragInProgress)
                return;
            _isDragInProgress = true;

            _source = el;
            //Get the Window containing el
            _window = Window.GetWindow(_source);
            // The window's setting is saved and forced true so it takes part in drag events; it is
            // restored after the drag whether or not one ran.
            _originalWindowAllowDropValue = _window.AllowDrop;
            _window.AllowDrop = true;

            //determine the location of the mouse relative to the UIElement being dragged
            _initialMousePosition = Mouse.GetPosition(_window);
            // Besides the window-relative start point, the cursor's offset inside the source is
            // kept so the adorner can keep the same relation to the cursor.
            _initialElementOffsetFromMouse = Mouse.GetPosition(_source);

            //set data for drop target
            _dragData = DragDropCastHelper.GetDragData(_source.DataContext);
            // With no payload from DragDropCastHelper no drag starts, but the window's AllowDrop
            // is still restored below.
            if (_dragData != null)
            {
                SetIsDragging(_source, true);
                _window.DragEnter += Window_DragEnter;

                _window.DragOver += Window_DragOver;
                _window.DragLeave += Window_DragLeave;
                try
                {
                    //begin drag operation
                    DragDrop.DoDragDrop(_source, _dragData, DragDropEffects.All);
                    Clean();
                }
                catch (Exception ex)
                {
                    // Exceptions from the drag are logged and swallowed, so the handler removal
                    // and state reset below still run.
                    LogSessions.Main.LogException("in DrapDropController.StartDrag", ex);
                }

                // Window handlers are removed after each drag so later drags do not stack
                // duplicate subscriptions.
                _window.DragEnter -= Window_DragEnter;
                _window.DragOver -= Window_DragOver;
                _window.DragLeave -= Window_DragLeave;

                // Clearing the payload makes later DragOver or Drop events on targets do nothing;
                // _source keeps its value until the next drag.
                _dragData = null;
            }

            _window.AllowDrop = _originalWindowAllowDropValue;
            SetIsDragging(_source, false);
            _isDragInProgress = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Window_DragEnter(object sender, DragEventArgs e)
        {
            e.Handled = true;
            // DragEnter at window level allows every effect and places the adorner at once.
            e.Effects = DragDropEffects.All;
            UpdateDraggedAdorner(e.GetPosition(_window));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Window_DragOver(object sender, DragEventArgs e)
        {
            UpdateDraggedAdorner(e.GetPosition(_window));
            // Reached only when no drop target handled DragOver, so areas that refuse the payload
            // show the no-drop cursor while the adorner keeps following.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Window_DragLeave(object sender, DragEventArgs e)
        {
            // Leaving the window only marks the event handled; the adorner stays until Clean runs.
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateDraggedAdorner(Point location)
        {
            if (GetAdornerTemplate(_source) != null)
            {
                // The adorner is created on the first update of a drag in the adorner layer of the
                // window's root content, and reused until Clean clears it.
                if (_draggedAdornerTemplate == null)
                {
                    var layer = AdornerLayer.GetAdornerLayer(_window.Content as FrameworkElement);
                    _draggedAdornerTemplate = new DraggedAdorner(_source.DataContext, GetAdornerTemplate(_source), _source, layer);
                }
                // Example: start at (100,50) with the cursor at (10,5) inside the source, adorner
                // width 40 and the cursor now at (160,80); with _uiOffsetFromMouse.Y taken as 0,
                // left is 160-100+10-20 = 50 and top is 80-50+0+15 = 45.
                double left = location.X - _initialMousePosition.X + _initialElementOffsetFromMouse.X - _draggedAdornerTemplate.ActualWidth / 2;
                _draggedAdornerTemplate.SetPosition(left, location.Y - _initialMousePosition.Y + _uiOffsetFromMouse.Y + 15);             
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Clean()
        {
            // The null check makes repeated calls do nothing, which matters because both Drop and
            // StartDrag call Clean in one drag.
            if (_draggedAdornerTemplate != null)
            {
                _draggedAdornerTemplate.Detach();
                _draggedAdornerTemplate = null;
            }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DataTemplate GetAdornerTemplate(DependencyObject d, DragInfo dragInfo)
        {
            // The converter can choose a template from the drag payload; without one, the
            // element's fixed AdornerTemplate is returned.
            if (GetAdornerTemplateConverter(d) != null)
            {
                return GetAdornerTemplateConverter(d).Convert(dragInfo);
            }
            return GetAdornerTemplate(d);
        }
    }
}
