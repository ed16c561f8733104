using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ObteTia
{
    public static class ItemsControlExentensions
    {
        /// <summary>Set on an items control while one of its items is being moved to another place: the item's
        /// container is made again, and the control must not treat it as a new item.</summary>
        public static readonly DependencyProperty IsMovingItemProperty = DependencyProperty.RegisterAttached(
            "IsMovingItem", typeof(bool), typeof(ItemsControlExentensions), new PropertyMetadata(false));

        public static bool GetIsMovingItem(DependencyObject element)
        {
            return (bool)element.GetValue(IsMovingItemProperty);
        }

        public static void SetIsMovingItem(DependencyObject element, bool value)
        {
            element.SetValue(IsMovingItemProperty, value);
        }

        /// <summary>Moves the item at <paramref name="fromIndex"/> to <paramref name="toIndex"/> (in the items source when
        /// there is one), keeps it selected if it was, and lets a material control move its selection marker to the
        /// slot the item ends in.</summary>
        public static void MoveItem(ItemsControl itemsControl, int fromIndex, int toIndex, Rect finalSlotBounds)
        {
            if (itemsControl == null) throw new ArgumentNullException(nameof(itemsControl));
            if (fromIndex == toIndex) return;

            var list = itemsControl.ItemsSource as IList ?? (itemsControl.ItemsSource == null ? itemsControl.Items : null);
            if (list == null)
                throw new InvalidOperationException("The items source of the control cannot be reordered.");

            var selector = itemsControl as Selector;
            var item = list[fromIndex];
            var wasSelected = selector != null && Equals(selector.SelectedItem, item);

            SetIsMovingItem(itemsControl, true);
            try
            {
                var moveMethod = list.GetType().GetMethod("Move", new[] { typeof(int), typeof(int) });
                if (moveMethod != null)
                {
                    moveMethod.Invoke(list, new object[] { fromIndex, toIndex });
                }
                else
                {
                    list.RemoveAt(fromIndex);
                    list.Insert(toIndex, item);
                }

                if (wasSelected)
                    selector.SelectedItem = item;
            }
            finally
            {
                SetIsMovingItem(itemsControl, false);
            }

            if (wasSelected && itemsControl is IMaterialItemsControl materialItemsControl)
                materialItemsControl.AnimateSelectionMarker(finalSlotBounds);
        }
    }
}
