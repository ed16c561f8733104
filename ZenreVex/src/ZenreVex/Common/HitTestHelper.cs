/*
 * Finds the element under the mouse pointer, climbing from content elements such as text runs up
 * to the nearest UIElement that owns them.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    public class HitTestHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DependencyObject GetDependencyObjectUnderMouse()
        {
            // Null when the pointer is over no element of this application.
            return (DependencyObject) (Mouse.DirectlyOver);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UIElement GetElementUnderMouse()
        {
            return FindParentUiElement(Mouse.DirectlyOver);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UIElement FindParentUiElement(object element)
        {
            if (element is UIElement)
            {
                return (UIElement)element;
            }

            if (element is FrameworkContentElement)
            {
                // Follows the logical Parent and returns null when the chain ends without reaching
                // a UIElement.
                return FindParentUiElement(element.Cast<FrameworkContentElement>().Parent);
            }

            return null;
        }
    }
}
