/*
 * Gives a TreeView a bindable, two-way SelectedItem, since the control's own SelectedItem is
 * read-only, plus a per-item flag that scrolls a selected item into view. A static dictionary
 * keeps one TreeViewHelperObject per TreeView. The first change of SelectedItem creates that
 * object, which hooks the tree's SelectedItemChanged and writes user selections back into the
 * attached property. Setting the property looks up the item's container and selects it. If the
 * container has not been generated yet, it waits for the next LayoutUpdated and tries once more.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class TreeViewHelper
    {
        /// <summary>
        /// Holds one helper per TreeView, created the first time SelectedItem changes on that tree.
        /// User selections are not mirrored until this entry exists.
        /// </summary>
        private static Dictionary<DependencyObject, TreeViewHelperObject> _dictionary = new Dictionary<DependencyObject, TreeViewHelperObject>();

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.RegisterAttached("SelectedItem", typeof(object), typeof(TreeViewHelper),
                new UIPropertyMetadata(null, SelectedItemChanged));

        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
          DependencyProperty.RegisterAttached("IsBroughtIntoViewWhenSelected", typeof(bool), typeof(TreeViewHelper), new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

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
        private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not TreeViews are ignored.
            if (!(d is TreeView)) return;
            if (!_dictionary.ContainsKey(d))
                _dictionary.Add(d, new TreeViewHelperObject(d as TreeView));

            // A user click reaches here through the lambda in the helper's constructor. Setting
            // IsSelected on a container that is already selected raises no new change, so the
            // round trip ends.
            _dictionary[d].SetItem(e.NewValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem)
        {
            return (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem, bool value)
        {
            treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            TreeViewItem item = depObj as TreeViewItem;
            if (item == null)
                return;

            // Guards the cast below against a value that is not a boolean.
            if (e.NewValue is bool == false)
                return;

            if ((bool)e.NewValue)
                item.Loaded += OnTreeViewItemLoaded;
            else
                item.Loaded -= OnTreeViewItemLoaded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnTreeViewItemLoaded(object sender, RoutedEventArgs e)
        {
            object o = sender;
            object o1 = e.OriginalSource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnTreeViewItemSizeChanged(object sender, SizeChangedEventArgs e)
        {
            (sender as TreeViewItem).SizeChanged -= OnTreeViewItemSizeChanged;
            (sender as TreeViewItem).BringIntoView();
        }

        /// <summary>
        /// Holds the state for one TreeView: the view and the most recently requested item, so that
        /// a selection that cannot be made yet can be retried after layout.
        /// </summary>
        private class TreeViewHelperObject
        {
            TreeView _view;
            object _prevItem;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void SetItem(object item)
            {
                TreeViewItem tvItem;
                // Stored before the lookup so that OnLayoutUpdated retries with the newest
                // request.
                _prevItem = item;

                // Only containers that already exist are found. Items under collapsed or
                // virtualized parents return null.
                tvItem = TreeViewSelectedItemHelper.FindContainer(_view, item);
                if (tvItem != null)
                {
                    tvItem.IsSelected = true;
                    if (TreeViewHelper.GetIsBroughtIntoViewWhenSelected(tvItem))
                        tvItem.BringIntoView();
                }
                else
                {
                    // Removing before adding keeps a single subscription when several items are
                    // set before layout runs. Only the last item stored is then selected.
                    _view.LayoutUpdated -= OnLayoutUpdated;
                    _view.LayoutUpdated += OnLayoutUpdated;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void OnLayoutUpdated(object sender, EventArgs e)
            {
                TreeViewItem item;
                // Unsubscribes first so that the retry runs once. If the container is still
                // missing, the request is dropped until SetItem is called again.
                _view.LayoutUpdated -= OnLayoutUpdated;
                // A null request selects nothing and leaves the current selection unchanged.
                if (_prevItem != null)
                {
                    item = TreeViewSelectedItemHelper.FindContainer(_view, _prevItem);
                    if (item == null)
                        return;
                    item.IsSelected = true;

                    if (TreeViewHelper.GetIsBroughtIntoViewWhenSelected(item))
                        item.BringIntoView();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal TreeViewHelperObject(TreeView view)
            {
                _view = view;
                // Sends user selection changes back into the attached property, which a binding
                // can then pass to its source.
                _view.SelectedItemChanged += (sender, e) => TreeViewHelper.SetSelectedItem(view, e.NewValue);
            }
        }
    }
}
