using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
	/// <summary>
	/// XAML style selector that allows you to use one style for folder tree view items, and another style for all other items.
	/// </summary>
	public class TreeViewStyleSelector : StyleSelector
	{
		/// <summary>
		/// Gets or sets the style to use for a TreeView item that is a folder
		/// </summary>
		public Style FolderItemStyle { get; set; }

		/// <summary>
		/// Gets or sets the style to use for a TreeView item that is not a folder
		/// </summary>
		public Style SingleItemStyle { get; set; }

		/// <summary>
		/// Determines which Style (from this object's Style properties) to return based on the item passed in
		/// </summary>
		/// <param name="item">The item whose style we need to determine</param>
		/// <param name="container">The container of the item</param>
		/// <returns>Returns a TreeView item style</returns>
		public override Style SelectStyle(object item, DependencyObject container)
		{
			// Any FolderTreeItem, subclasses included, gets the folder style; every other item,
			// null included, gets SingleItemStyle. If the chosen property was never set, null is
			// returned.
			if (item is FolderTreeItem)
				return this.FolderItemStyle;
			else
				return this.SingleItemStyle;
		}
	}
}
