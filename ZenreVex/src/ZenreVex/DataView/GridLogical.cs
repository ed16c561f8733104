/*
 * Describes a WPF Grid whose column and row definitions are kept as logical lists. They become
 * real definitions only when GetRootView builds the Grid. Child views are added, removed and
 * listed through the Grid's Children collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
	public class GridLogical : FrameworkElementLogical
	{
		public List<ColumnDefinitionLogical> Columns = new List<ColumnDefinitionLogical>();
		public List<RowDefinitionLogical> Rows = new List<RowDefinitionLogical>();

		/// <summary>
		/// Appends count columns that share one minimum width; for example, AddColumns(3, 50) adds
		/// three columns, each at least 50 wide. A count of zero or less adds nothing.
		/// </summary>
		public void AddColumns(int count, double minWidth = 0)
		{
			for (int i = 0; i < count; i++)
			{
				Columns.Add(new ColumnDefinitionLogical() { MinWidth = minWidth });
			}
		}

		public void AddRows(int count, double minHeight = 0)
		{
			for (int i = 0; i < count; i++)
			{
				Rows.Add(new RowDefinitionLogical() { MinHeight = minHeight });
			}
		}

		public override FrameworkElement GetRootView()
		{
			var grid = new Grid();

			// Definitions are copied once, at build time. Columns or rows added later do not reach
			// a Grid that has already been built.
			Columns.ForEach(x => grid.ColumnDefinitions.Add(x.ToColumnDefinition()));
			Rows.ForEach(x => grid.RowDefinitions.Add(x.ToRowDefinition()));

			return grid;
		}

		public override void AddChild(FrameworkElement rootView, FrameworkElement child)
		{
			(rootView as Grid).Children.Add(child);
		}

		public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
		{
			(rootView as Grid).Children.Remove(child);
		}

		public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
		{
			// Enumeration throws InvalidCastException if any child is a UIElement that is not a
			// FrameworkElement.
			return (rootView as Grid).Children.Cast<FrameworkElement>();
		}
	}
}
