/*
 * Attached behavior that, once its Enable flag is set to true on a UIElement, keeps the element's
 * Visibility tied to IsEnabled: Collapsed while disabled, Visible while enabled.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public class CollapseOnDisabled
    {
        #region Enable

        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(CollapseOnDisabled),
                new PropertyMetadata(false, OnEnableChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        /// <summary>
        /// Applies the current state at once and then subscribes, so the element is correct even
        /// before IsEnabled next changes; a false value leaves visibility and any earlier
        /// subscription as they are.
        /// </summary>
        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var uiElement = d as UIElement;

            if (uiElement == null) return;

            if (!(bool)args.NewValue) return;

            if (uiElement.IsEnabled == false)
                uiElement.Visibility = Visibility.Collapsed;
            else
                uiElement.Visibility = Visibility.Visible;

            // Collapsed rather than Hidden, so a disabled element also gives up its layout space.
            uiElement.IsEnabledChanged += delegate(object s, DependencyPropertyChangedEventArgs e)
            {
                if (uiElement.IsEnabled == false)
                {
                    uiElement.Visibility = Visibility.Collapsed;
                }
                else
                {
                    uiElement.Visibility = Visibility.Visible;
                }
            };
        }
        #endregion Enable
    }
}
