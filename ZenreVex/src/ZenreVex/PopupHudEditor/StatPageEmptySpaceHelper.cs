/*
 * Attached property that marks an element as a stat page's empty area. When it is set to true, a
 * mouse-down handler is attached that calls OnEmptySpaceClick on the element's StatPageViewModel
 * data context.
 */
using System.Windows;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class StatPageEmptySpaceHelper
    {
        public static readonly DependencyProperty IsEmptySpaceProviderProperty = DependencyProperty.RegisterAttached("IsEmptySpaceProvider", typeof(bool), typeof(StatPageEmptySpaceHelper), new PropertyMetadata(false, EmptySpaceCallback));

        public static bool GetIsEmptySpaceProvider(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsEmptySpaceProviderProperty);
        }

        public static void SetIsEmptySpaceProvider(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEmptySpaceProviderProperty, value);
        }

        private static void EmptySpaceCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The handler is attached when the value becomes true. Nothing is detached when it
            // later turns false.
            if ((bool)e.NewValue)
            {
                FrameworkElement el = obj as FrameworkElement;

                el.PreviewMouseDown += (s, e1) =>
                {
                    // Only presses whose routed Source is the element itself count as empty space.
                    // Presses on child elements do not.
                    if (Equals(e1.Source, el))
                    {
                        // The element's DataContext must be a StatPageViewModel at click time.
                        el.DataContext.Cast<StatPageViewModel>().OnEmptySpaceClick();
                    }
                };
            }
        }
    }
}
