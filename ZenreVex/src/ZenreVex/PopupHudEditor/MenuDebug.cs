/*
 * Adds an attached boolean Enable property, default false. Each change of its value, in either
 * direction, attaches four empty mouse-button handlers to the element.
 */
namespace ZenreVex.PopupHudEditor
{
    using System.Windows;

    public class MenuDebug
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(MenuDebug), new PropertyMetadata(false, OnEnableChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws InvalidCastException if the property is set on a DependencyObject
            // that is not a FrameworkElement.
            var lvElement = (FrameworkElement)d;
            // The handlers are added on every value change and never removed, so toggling Enable
            // several times stacks copies of them.
            lvElement.MouseLeftButtonDown += (s, e1) =>
            {

            };

            lvElement.PreviewMouseLeftButtonDown += (s, e1) =>
            {

            };

            lvElement.MouseLeftButtonUp += (s, e1) =>
            {

            };

            lvElement.PreviewMouseLeftButtonUp += (s, e1) =>
            {

            };
        }
    }
}
