/*
 * Multi-binding converter that turns an item into its position among the containers its
 * ItemsControl has generated. It expects values[0] to be the control and values[1] to be the item.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.Common {
    public class IndexOfConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            var itemsControl = values[0] as ItemsControl;
            if (itemsControl == null) {
                return Binding.DoNothing;
            }
            var item = values[1];
            var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item);
            // An item that has no generated container yet gives no index, so the binding keeps its
            // current value.
            if (container == null) {
                return Binding.DoNothing;
            }

            return itemsControl.ItemContainerGenerator.IndexFromContainer(container);
        }

        /// <summary>
        /// Works one way only: every target gets Binding.DoNothing.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            return targetTypes.Select(t => Binding.DoNothing).ToArray();
        }
    }
}
