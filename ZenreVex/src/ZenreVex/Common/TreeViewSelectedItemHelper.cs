/*
 * Mirrors a TreeView's selection in a bindable SelectedItem attached property once Enable is set.
 * Enabling hooks SelectedItemChanged so that the tree's selection is copied into the property.
 * Setting the property searches the tree recursively for the item's container and selects it.
 * FindContainer also serves TreeViewHelper.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class TreeViewSelectedItemHelper
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(TreeViewSelectedItemHelper),
                new PropertyMetadata(false, EnableChanged));

        public static readonly DependencyProperty SelectedItemProperty =
              DependencyProperty.RegisterAttached("SelectedItem", typeof(object), typeof(TreeViewSelectedItemHelper),
                  new PropertyMetadata(null, SelectedItemChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object GetSelectedItem(DependencyObject obj)
        {
            return obj.GetValue(SelectedItemProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetSelectedItem(DependencyObject obj, object value)
        {
            obj.SetValue(SelectedItemProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void EnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if Enable is set on anything other than a TreeView.
            var treeView = (TreeView)d;
            treeView.SelectedItemChanged += (s, e1) =>
            {
                // This comparison stops the echo. After a property change has selected the
                // container, the tree's SelectedItem already equals the property, so no second set
                // follows.
                if (GetSelectedItem(d) != treeView.SelectedItem)
                    SetSelectedItem(treeView, treeView.SelectedItem);
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = FindContainer((TreeView)d, GetSelectedItem(d));
            // If the item's container has not been generated, nothing is selected and no retry
            // follows.
            if (item == null) return;
            item.IsSelected = true;
        }

        /// <summary>
        /// Searches depth-first: it checks the parent's direct items, then descends into each
        /// item's container. For root A with child B, looking for B misses on the TreeView, then
        /// asks A's container and finds B there.
        /// </summary>
        internal static TreeViewItem FindContainer(ItemsControl parent, object item)
        {
            // A null parent comes from an item that has no generated container, and it ends that
            // branch.
            if (parent == null) return null;
            var container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            if (container != null) return container;
            foreach (var child in parent.Items)
            {
                // Children that are collapsed or virtualized have no container, so their subtrees
                // are not searched.
                var found = FindContainer(parent.ItemContainerGenerator.ContainerFromItem(child) as ItemsControl, item);
                if (found != null) return found;
            }
            return null;
        }
    }
}
