/*
 * Builds and updates WPF views by hand from logical element objects, attaching each view's logical
 * owner through the LogicalView attached property. BuildVisualTree creates views recursively for
 * uninitialized elements. AddRootViewToParent creates one attached view without filling it, and
 * BuildNotInitializedChildren fills in children that are still missing. UpdateVisualTree walks an
 * initialized tree, applies updates and reconciles child views against the current logical
 * children. The IsInitialized flag ties these together: once it is set, an element is not rebuilt
 * and becomes eligible for updates.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Логическое дерево, выбираем именно руками, без bindings так быстрее
    /// </summary>
    public static class ManualTreeHelper
    {
        /// <summary>
        /// Links a view back to its logical element. UpdateVisualTree uses it to decide which child
        /// views belong to which logical child; views that never had it set read as null.
        /// </summary>
        public static readonly DependencyProperty LogicalViewProperty = DependencyProperty.RegisterAttached(
            "LogicalView",
            typeof(FrameworkElementLogical),
            typeof(ManualTreeHelper),
            new PropertyMetadata(null)
        );

        public static FrameworkElementLogical GetLogicalView(DependencyObject obj)
        {
            return (FrameworkElementLogical)obj.GetValue(LogicalViewProperty);
        }

        public static void SetLogicalView(DependencyObject obj, FrameworkElementLogical value)
        {
            obj.SetValue(LogicalViewProperty, value);
        }

        /// <summary>Рекурсивно обезает Children</summary>
        public static FrameworkElement BuildVisualTree(FrameworkElement parentView, FrameworkElementLogical logicalElement, Func<bool> cancellactionCondition = null)
        {
            // An already initialized element is left unchanged and null is returned, so repeated
            // build calls have no effect.
            if (!logicalElement.IsInitialized)
            {
                // The view returned by SetProperties, not the raw one from GetRootView, becomes
                // the stored root.
                var rootView = logicalElement.SetProperties(logicalElement.GetRootView());
                logicalElement.RootView = rootView;
                SetLogicalView(rootView, logicalElement);

                // With a parent element, the view is attached through the parent's AddChild.
                // Without one, it is attached only when parentView is a Grid; any other parentView
                // leaves the view unattached.
                if (logicalElement.Parent != null && parentView != null)
                    logicalElement.Parent.AddChild(parentView, rootView);

                if (logicalElement.Parent == null)
                    (parentView as Grid)?.Children.Add(rootView);

                // The root view is populated after it is attached and before any children are
                // built.
                logicalElement.PopulateRootView(rootView);

                // Первый ребенок инициализируется не асинхронно
                // Остальные  ребенок инициализируется асинхронно
                if (logicalElement is PopupViewLogical)
                {
                    // For popups, child 0 is built now and the rest are queued at background
                    // priority. The cancellation condition is checked when each queued item runs,
                    // not when it is queued. For example, with three tabs, tab 0 is built
                    // immediately, and tabs 1 and 2 are built later unless the condition returns
                    // true by then.
                    for (int i = 0; i < logicalElement.Children.Count; i++)
                    {
                        var child = logicalElement.Children[i];
                        if (i == 0)
                            BuildVisualTree(rootView, child, cancellactionCondition);
                        else
                        {
                            DispatcherHelper.Invoke(() =>
                            {
                                if (cancellactionCondition != null)
                                {
                                    if (cancellactionCondition.Invoke())
                                        return;
                                }
                                BuildVisualTree(rootView, child, cancellactionCondition);
                            },  System.Windows.Threading.DispatcherPriority.Background);
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Other elements build their children depth-first and synchronously. An
                        // InvalidOperationException during enumeration is logged, the remaining
                        // children are skipped, and the element is still marked initialized.
                        foreach (var child in logicalElement.Children)
                        {
                            BuildVisualTree(rootView, child, cancellactionCondition);
                        }
                    }
                    catch (InvalidOperationException ex)
                    {
                        LogSessions.Main.LogException("In BuildVisualTree on logicalElement.Children enumeration", ex);
                    }

                }

                // Set after the children are built or queued, so for a popup the queued tabs may
                // not exist yet when this flag is true.
                logicalElement.IsInitialized = true;

                return rootView;
            }
            else
                return null;
        }

        /// <summary>
        /// Unlike BuildVisualTree, this does not call SetProperties or PopulateRootView, builds no
        /// children and leaves IsInitialized unchanged. It attaches the view through
        /// parentViewLogical rather than through logicalElement.Parent.
        /// </summary>
        public static FrameworkElement AddRootViewToParent(FrameworkElementLogical logicalElement, FrameworkElement parentView, FrameworkElementLogical parentViewLogical)
        {
            FrameworkElement rootView = logicalElement.GetRootView();
            SetLogicalView(rootView, logicalElement);

            logicalElement.RootView = rootView;
            parentViewLogical.AddChild(parentView, rootView);

            return rootView;
        }

        /// <summary>Вставка ранее невставленных обьектов,
        /// например одноименные обьекты были удалены, а затем вставлены заново</summary>
        public static void BuildNotInitializedChildren(FrameworkElement parentView, FrameworkElementLogical parentViewLogical, Func<bool> cancellactionCondition = null)
        {
            // Only children whose IsInitialized is false are built, and the flag is then set on
            // each of them.
            foreach (var child in parentViewLogical.Children.Where(x => x.IsInitialized == false))
            {
                ManualTreeHelper.BuildVisualTree(parentView, child, cancellactionCondition);
                child.IsInitialized = true;
            }
        } 

        /// <summary>
        /// Вызывается в UIThread
        /// </summary>
        public static bool UpdateVisualTree(FrameworkElementLogical logicalElement, Func<bool> cancellactionCondition = null)
        {
            // The result becomes true if this element or any descendant required an update.
            bool result = false;

            try
            {
                // Uninitialized elements are skipped together with their whole subtree.
                if (logicalElement.IsInitialized)
                {
                    if (logicalElement.RequiresUpdate)
                    {
                        result = true;

                        // UpdateRootView may return a different view. If it does, that view
                        // replaces the old one in the parent and takes over the LogicalView link;
                        // replacement is supported only for elements with no children.
                        var newView = logicalElement.UpdateRootView(logicalElement.RootView);
                        if (!object.Equals(newView, logicalElement.RootView))
                        {// Если RootView был изменен, то стараемся заменить его в логическом дереве
                            logicalElement.Parent.RemoveChild(logicalElement.Parent.RootView, logicalElement.RootView);
                            logicalElement.Parent.AddChild(logicalElement.Parent.RootView, newView);
                            logicalElement.RootView = newView;
                            SetLogicalView(newView, logicalElement);

                            if (logicalElement.Children.Count > 0)
                                throw new NotImplementedException("Не реализовано построение дочерних обьектов, если rootView был заменен при апдейте логического элеемнта");
                        }
                            
                        // Удаляем обьекты
                        logicalElement.GetChildrenViews(logicalElement.RootView)
                            .ToList()
                            .Where(x => (GetLogicalView(x) != null) && 
                                        (!logicalElement.Children.Contains(GetLogicalView(x))))
                            .ForEach(x => logicalElement.RemoveChild(logicalElement.RootView, x));

                        // Добавляем обьекты
                        BuildNotInitializedChildren(logicalElement.RootView, logicalElement, cancellactionCondition);
                    }

                    // The |= operator still visits every child after the result is already true,
                    // so the whole subtree is updated.
                    foreach (var child in logicalElement.Children)
                        result |= UpdateVisualTree(child);
                }

                return result;
            }
            catch (NullReferenceException ex)
            {
                // A NullReferenceException anywhere in the walk is logged once on the Hud session,
                // and the result gathered so far is returned.
                LogSessions.Hud.LogExceptionUnique("in ManualTreeHelper.UpdateVisualTree", ex);
                return result;
            }
        }
    }
}
