/*
 * Returns the first element of a UI element collection that is a FrameworkElement and passes the
 * predicate, scanning in collection order, or null when none matches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace ZenreVex.Common.Extensions
{
    public static class UIElementCollectionExtensions
    {
        public static FrameworkElement FirstFrameworkElementOrDefault(this UIElementCollection coll, Func<FrameworkElement, bool> predicate)
        {
            foreach (var element in coll)
            {
                // Non-FrameworkElement children are skipped without calling the predicate.
                if (element is FrameworkElement && predicate((FrameworkElement)element))
                {
                    return (FrameworkElement)element;
                }
            }
            return null;
        }
    }
}
