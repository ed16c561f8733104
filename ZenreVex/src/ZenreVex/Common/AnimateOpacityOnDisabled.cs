/*
 * Fades an element's opacity as its IsEnabled changes. Setting the attached Enable property to
 * true subscribes IsEnabledChanged, which calls the shared AnimateOpacity extension with 1 on
 * enabling and .3 on disabling. Both calls pass 300 and an exponential ease-in-out.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Добавляет возможность анимации изменения прозрачности элемента при дизейбле и наоборот
    /// </summary>
    public class AnimateOpacityOnDisabled
    {
        public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached(
             "Enable", typeof(bool), typeof(AnimateOpacityOnDisabled), new PropertyMetadata(false, OnValueChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }
        static void OnValueChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
        {
            // Only a change to true acts here. A change to false leaves any existing subscription
            // in place.
            if ((bool)b.NewValue)
            {
                (a as UIElement).IsEnabledChanged += IsEnabledChanged;
            }
        }

        static void IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                sender.Cast<UIElement>()
                    .AnimateOpacity(1, 300, new ExponentialEase() { EasingMode = EasingMode.EaseInOut });
                return;
            }

            // Because of the early return above, this check is reached only when the new value is
            // false.
            if (!(bool)e.NewValue)
            {
                sender.Cast<UIElement>()
                   .AnimateOpacity(.3, 300, new ExponentialEase() { EasingMode = EasingMode.EaseInOut });
            }

        }
    }
}
