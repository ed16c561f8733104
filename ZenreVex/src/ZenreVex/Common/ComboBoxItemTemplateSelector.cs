/*
 * Chooses SelectedItemTemplate for the item that is the enclosing ComboBox's SelectedItem, and
 * ItemTemplate for every other item.
 */
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Common
{
	public class ComboBoxItemTemplateSelector : DataTemplateSelector
	{
		public DataTemplate SelectedItemTemplate { get; set; }
		public DataTemplate ItemTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			var parent = UIElementExtensions.FindParent<ComboBox>((FrameworkElement)container);

			// Reference comparison on object; with no ComboBox ancestor, ItemTemplate is returned.
			if (parent != null && parent.SelectedItem == item)
			{
				return SelectedItemTemplate;
			}

			return ItemTemplate;
		}
	}
}
