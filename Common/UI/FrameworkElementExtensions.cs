/*
 * Sets up elements built in code and searches the element trees around an element. The setters
 * assign layout properties and return the element so that calls chain. Ancestor searches go
 * through GetParent, which takes the visual parent of a Visual or Visual3D and otherwise the
 * logical parent; FindParentLogical walks the logical tree only. Child searches walk the visual
 * tree breadth first through Descendants, so nearer descendants are found before deeper ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common
{
    /// <summary>Fluent set-up of elements built in code: element.WithMargin(8, 0, 0, 0).AlignLeftCenter().</summary>
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// Replaces the whole margin, so any side not given becomes 0; ShiftMargin keeps the
        /// current sides instead.
        /// </summary>
        public static T WithMargin<T>(this T element, double left = 0, double top = 0, double right = 0, double bottom = 0) where T : FrameworkElement
        {
            element.Margin = new Thickness(left, top, right, bottom);
            return element;
        }

        /// <summary>Moves the element by (dx, dy) within its parent by shifting its left and top margins.</summary>
        public static T ShiftMargin<T>(this T element, double dx, double dy) where T : FrameworkElement
        {
            var margin = element.Margin;
            // Right and bottom are kept, so a margin of (10,5,0,0) shifted by (3,-2) becomes
            // (13,3,0,0).
            element.Margin = new Thickness(margin.Left + dx, margin.Top + dy, margin.Right, margin.Bottom);
            return element;
        }

        public static T WithOpacity<T>(this T element, double opacity) where T : UIElement
        {
            element.Opacity = opacity;
            return element;
        }

        /// <summary>Removes from the element's adorner layer its adorners of the type given.</summary>
        public static void RemoveAdornersByType(this UIElement element, Type adornerType)
        {
            var layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(element);
            // When there is no adorner layer, or the element has no adorners, both calls yield
            // null and nothing is removed.
            var adorners = layer?.GetAdorners(element);
            if (adorners == null) return;
            // Adorners of derived types also match. GetAdorners returns an array, so removing from
            // the layer inside the loop does not change what is iterated.
            foreach (var adorner in adorners.Where(adornerType.IsInstanceOfType))
                layer.Remove(adorner);
        }

        public static T WithMaxHeight<T>(this T element, double maxHeight) where T : FrameworkElement
        {
            element.MaxHeight = maxHeight;
            return element;
        }

        /// <summary>
        /// This takes effect only when the element's parent is a DockPanel.
        /// </summary>
        public static T WithDock<T>(this T element, Dock dock) where T : UIElement
        {
            DockPanel.SetDock(element, dock);
            return element;
        }

        public static T WithChildren<T>(this T panel, params UIElement[] children) where T : Panel
        {
            // The cast selects the IEnumerable overload rather than calling this one again.
            return panel.WithChildren((IEnumerable<UIElement>)children);
        }

        public static T WithChildren<T>(this T panel, IEnumerable<UIElement> children) where T : Panel
        {
            // Null children are skipped, so callers can pass a child that they build only on some
            // condition as null.
            foreach (var child in children.Where(x => x != null))
                panel.Children.Add(child);
            return panel;
        }

        public static T AlignLeftTop<T>(this T element) where T : FrameworkElement => Align(element, HorizontalAlignment.Left, VerticalAlignment.Top);

        public static T AlignLeftCenter<T>(this T element) where T : FrameworkElement => Align(element, HorizontalAlignment.Left, VerticalAlignment.Center);

        public static T AlignLeftBottom<T>(this T element) where T : FrameworkElement => Align(element, HorizontalAlignment.Left, VerticalAlignment.Bottom);

        public static T AlignRightTop<T>(this T element) where T : FrameworkElement => Align(element, HorizontalAlignment.Right, VerticalAlignment.Top);

        public static T AlignRightCenter<T>(this T element) where T : FrameworkElement => Align(element, HorizontalAlignment.Right, VerticalAlignment.Center);

        public static T AlignToCenter<T>(this T element) where T : FrameworkElement => Align(element, HorizontalAlignment.Center, VerticalAlignment.Center);

        public static T AlignToStretchCenter<T>(this T element) where T : FrameworkElement => Align(element, HorizontalAlignment.Stretch, VerticalAlignment.Center);

        public static T AlignToLeft<T>(this T element) where T : FrameworkElement
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            return element;
        }

        private static T Align<T>(T element, HorizontalAlignment horizontal, VerticalAlignment vertical) where T : FrameworkElement
        {
            element.HorizontalAlignment = horizontal;
            element.VerticalAlignment = vertical;
            return element;
        }

        /// <summary>The nearest ancestor of type T through the logical tree; null when there is none.</summary>
        public static T FindParentLogical<T>(this DependencyObject element) where T : DependencyObject
        {
            // The walk starts at the parent, so the element itself never matches. A null element
            // gives null.
            for (var current = element == null ? null : LogicalTreeHelper.GetParent(element); current != null; current = LogicalTreeHelper.GetParent(current))
            {
                if (current is T found) return found;
            }
            return null;
        }

        /// <summary>The ancestors whose DataContext is a T, nearest first.</summary>
        public static IEnumerable<FrameworkElement> FindParentsWithDataContext<T>(this DependencyObject element)
        {
            // The element itself is not tested. Each step takes the visual parent first and falls
            // back to the logical parent, so the walk can cross between the two trees.
            for (var current = GetParent(element); current != null; current = GetParent(current))
            {
                if (current is FrameworkElement fe && fe.DataContext is T) yield return fe;
            }
        }

        /// <summary>The nearest ancestor whose DataContext is a T; null when there is none.</summary>
        public static FrameworkElement FindParentWithDataContext<T>(this DependencyObject element)
        {
            return element.FindParentsWithDataContext<T>().FirstOrDefault();
        }

        /// <summary>The DataContext of the nearest ancestor whose DataContext is a T; default when there is none.</summary>
        public static T FindParentsDataContext<T>(this DependencyObject element)
        {
            var parent = element.FindParentWithDataContext<T>();
            // The cast holds because the ancestor was chosen for having a DataContext that is a T.
            return parent == null ? default(T) : (T)parent.DataContext;
        }

        /// <summary>The DataContexts that are T of all the ancestors, nearest first, each once (children inherit them).</summary>
        public static List<T> FindAllParentsDataContexts<T>(this DependencyObject element)
        {
            // For example, a panel and a grid that share one view model, under a window with
            // another view model, give two entries, with the shared one first.
            return element.FindParentsWithDataContext<T>().Select(x => (T)x.DataContext).Distinct().ToList();
        }

        /// <summary>The window that holds the element.</summary>
        public static Window FindParentWindow(this DependencyObject element)
        {
            // Returns the element when it is a Window. Otherwise it uses FindParent<Window>, and
            // only when that gives null and the element is not null, it uses Window.GetWindow.
            return element as Window ?? element.FindParent<Window>() ?? (element != null ? Window.GetWindow(element) : null);
        }

        /// <summary>The first descendant of type T in the visual tree (breadth first); null when there is none.</summary>
        public static T FindChild<T>(this DependencyObject element) where T : DependencyObject
        {
            return Descendants(element).OfType<T>().FirstOrDefault();
        }

        /// <summary>The first descendant named so in the visual tree; null when there is none.</summary>
        public static FrameworkElement FindChild(this DependencyObject element, string name)
        {
            return Descendants(element).OfType<FrameworkElement>().FirstOrDefault(x => x.Name == name);
        }

        private static IEnumerable<DependencyObject> Descendants(DependencyObject element)
        {
            var queue = new Queue<DependencyObject>();
            // The start element is queued but never yielded, so the searches return descendants
            // only, level by level.
            queue.Enqueue(element);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                // Objects that are neither Visual nor Visual3D count as having no children, since
                // VisualTreeHelper accepts only those two kinds.
                var count = current is Visual || current is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(current) : 0;
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    // Yielding before enqueueing lets FirstOrDefault stop at the first match
                    // without walking the rest of the tree.
                    yield return child;
                    queue.Enqueue(child);
                }
            }
        }

        /// <summary>
        /// Null gives null. For a visual, the logical parent is used only when there is no visual
        /// parent.
        /// </summary>
        internal static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null) return null;
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            // Objects that are neither Visual nor Visual3D have only their logical parent
            // consulted.
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
