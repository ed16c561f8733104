/*
 * Attaches an IActualSizeObserver to a WPF element and copies the element's ActualHeight and
 * ActualWidth into it whenever SizeChanged fires. Assigning the attached property runs
 * SetActualSize, which reads the observer back and subscribes a lambda that captures both element
 * and observer.
 */
using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Позволяет задать интерфейс, в котором будут храниться актуальные размеры элемента. 
    /// </summary>
    public class ActualSizeHelper
    {
        public static readonly DependencyProperty ActualSizeObserverProperty =
            DependencyProperty.RegisterAttached("ActualSizeObserver", typeof(IActualSizeObserver), typeof(ActualSizeHelper),
                new PropertyMetadata(null, SetActualSize));

        public static IActualSizeObserver GetActualSizeObserver(DependencyObject obj)
        {
            return (IActualSizeObserver)obj.GetValue(ActualSizeObserverProperty);
        }

        public static void SetActualSizeObserver(DependencyObject obj, IActualSizeObserver value)
        {
            obj.SetValue(ActualSizeObserverProperty, value);
        }

        /// <summary>
        /// A null observer subscribes nothing. Each non-null assignment adds a separate handler
        /// bound to that observer, and the observer gets values only once the element's size
        /// changes.
        /// </summary>
        static void SetActualSize(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            var el = s as FrameworkElement;
            var observer = GetActualSizeObserver(s);
            if (observer != null)
            {
                el.SizeChanged += (o, e1) =>
                {
                    observer.ActualHeight = el.ActualHeight;
                    observer.ActualWidth = el.ActualWidth;
                };
            }
        }
    }
}
