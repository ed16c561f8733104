/*
 * Declares a boolean attached property, IsAllItemsInGroupSelected, that defaults to false. It has
 * static get and set accessors and no change callback, so setting it only stores the value.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public class GroupedSelectable
    {
        public static readonly DependencyProperty IsAllItemsInGroupSelectedProperty =
            DependencyProperty.RegisterAttached("IsAllItemsInGroupSelected", typeof(bool), typeof(GroupedSelectable),
                                                new PropertyMetadata(false));

        public static bool GetIsAllItemsInGroupSelected(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAllItemsInGroupSelectedProperty);
        }

        public static void SetIsAllItemsInGroupSelected(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAllItemsInGroupSelectedProperty, value);
        }
    }
}
