/*
 * Mirrors an element's rendered size into attached properties that bindings can read, because
 * WPF's own ActualWidth and ActualHeight are read-only and cannot be a binding target. Setting
 * Enabled to true runs OnEnabledChanged, which subscribes to a size notification. From then on,
 * each notification copies the current size into ActualWidth and ActualHeight. Until the first
 * notification arrives, both values stay at their default of 0.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class ActualSizeBindingHelper
    {
        public static readonly DependencyProperty ActualWidthProperty =
            DependencyProperty.RegisterAttached("ActualWidth", typeof(double), typeof(ActualSizeBindingHelper), new PropertyMetadata(0d));
        public static readonly DependencyProperty ActualHeightProperty =
            DependencyProperty.RegisterAttached("ActualHeight", typeof(double), typeof(ActualSizeBindingHelper), new PropertyMetadata(0d));
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(ActualSizeBindingHelper), new PropertyMetadata(false, OnEnabledChanged));

        public static double GetActualWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(ActualWidthProperty);
        }

        public static void SetActualWidth(DependencyObject obj, double value)
        {
            obj.SetValue(ActualWidthProperty, value);
        }

        public static double GetActualHeight(DependencyObject obj)
        {
            return (double)obj.GetValue(ActualHeightProperty);
        }

        public static void SetActualHeight(DependencyObject obj, double value)
        {
            obj.SetValue(ActualHeightProperty, value);
        }

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        /// <summary>
        /// Only a change to true attaches a handler, and nothing here detaches one, so setting
        /// Enabled back to false leaves the existing subscription in place.
        /// </summary>
        private static void OnEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if ((bool)args.NewValue)
            {
                // A DataGrid column is not a FrameworkElement and has no SizeChanged event, so it
                // is handled through its own ActualWidthChanged event, and only the width is
                // copied.
                if (sender is NotifyWidthChangedDataGridColumn)
                {
                    var column = sender as NotifyWidthChangedDataGridColumn;
                    column.ActualWidthChanged += () => SetActualWidth(sender, column.ActualWidth);
                }
                else
                {
                    // The direct cast throws InvalidCastException if Enabled is set on any object
                    // that is neither the column type nor a FrameworkElement.
                    var element = (FrameworkElement)sender;
                    element.SizeChanged += (s, e1) =>
                                           {
                                               SetActualWidth(element, element.ActualWidth);
                                               SetActualHeight(element, element.ActualHeight);
                                           };
                }
            }
        }
    }
}
