/*
 * Animates an element's background between two brushes as the mouse enters and leaves it. Setting
 * SecondaryBackground subscribes the mouse handlers. On enter the element animates to
 * SecondaryBackground and on leave back to InitialBackground, each time through the shared
 * AnimateBackground extension with 300. InitialBackground has no change callback, so setting it
 * alone starts no listening.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Позволяет добавить анимацию смены цвета(фона) элемента при наведении курсора. 
    /// </summary>
    public class BackgroundSwitchHelper
    {
        /// <summary>
        /// This is the brush restored on MouseLeave. It is read at the moment of leaving, so a
        /// later change takes effect on the next leave.
        /// </summary>
        public static readonly DependencyProperty InitialBackgroundProperty =
           DependencyProperty.RegisterAttached("InitialBackground", typeof(Brush), typeof(BackgroundSwitchHelper), new PropertyMetadata(null));

        public static Brush GetInitialBackground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(InitialBackgroundProperty);
        }

        public static void SetInitialBackground(DependencyObject obj, Brush value)
        {
            obj.SetValue(InitialBackgroundProperty, value);
        }

        public static readonly DependencyProperty SecondaryBackgroundProperty =
            DependencyProperty.RegisterAttached("SecondaryBackground", typeof(Brush), typeof(BackgroundSwitchHelper),
                new PropertyMetadata(null, ListenMouseEvents)
                );

        public static Brush GetSecondaryBackground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(SecondaryBackgroundProperty);
        }

        public static void SetSecondaryBackground(DependencyObject obj, Brush value)
        {
            obj.SetValue(SecondaryBackgroundProperty, value);
        }
        /// <summary>
        /// Runs on every change of SecondaryBackground, including a change to null. Each run adds a
        /// MouseEnter and MouseLeave pair without removing earlier ones.
        /// </summary>
        static void ListenMouseEvents(DependencyObject a, DependencyPropertyChangedEventArgs b)
        {
            (a as FrameworkElement).MouseEnter += (IsMouseEnter);
            (a as FrameworkElement).MouseLeave += (IsMouseLeave);
        }

        static void IsMouseLeave(object a, MouseEventArgs b)
        {
            a.Cast<UIElement>().AnimateBackground(GetInitialBackground(a as UIElement), 300);
        }

        /// <summary>
        /// The brush is read when the mouse enters, so the current SecondaryBackground value is the
        /// one animated to.
        /// </summary>
        static void IsMouseEnter(object a, System.Windows.Input.MouseEventArgs b)
        {
            a.Cast<UIElement>().AnimateBackground(GetSecondaryBackground(a as UIElement), 300);
        }


    }
}
