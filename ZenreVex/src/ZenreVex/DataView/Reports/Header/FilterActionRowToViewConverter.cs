/*
 * Converts a filter action row view model into a WPF Grid that shows its action texts side by
 * side, one column per action. Every text except the last is followed by a thin vertical
 * separator. All columns join the shared size group "FilterActionRows", so grids built here for
 * different rows can line up their column widths under a common shared-size scope.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView.Reports.Header
{
	public class FilterActionRowToViewConverter : MarkupConverter
	{
		private static Brush SeparatorBrush = "#80000000".ToBrush();

		public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			var actionList = ((IFilterActionRowViewModel) value).Actions;
			var panel = new Grid();
			
			for (var i = 0; i < actionList.Count; i++)
			{
				var actionText = actionList[i];
				
				panel.ColumnDefinitions.Add(new ColumnDefinition { SharedSizeGroup = "FilterActionRows" });
				// The last action gets a bare TextBlock, so no separator trails the row.
				if (i == actionList.Count - 1)
				{
					panel.AddChild(new TextBlock { Text = actionText }.AlignToCenter(), i);
					continue;
				}
				
				panel.AddChild(
					new StackPanel().WithChildren(
						new TextBlock { Text = actionText }.AlignToCenter(),
						new Separator { Background = SeparatorBrush, Width = 1, Height = 20}.WithMargin(4, 0, 4, 0).AlignToCenter()),
					i);
			}
			
			return panel;
		}
	}
}
