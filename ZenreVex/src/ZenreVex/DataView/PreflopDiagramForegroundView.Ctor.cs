using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class PreflopDiagramForegroundView
	{
		/// <summary>
		/// The names of the 13x13 preflop hands (AA, AKs, AKo, ...) over a preflop diagram of the size given, in the
		/// size's font and the settings' foreground.
		/// </summary>
		public PreflopDiagramForegroundView(PreflopDiagramSize size)
		{
			// The view is square, matching the diagram edge it lies over.
			Width = size.Edge;
			Height = size.Edge;
			// There are 13 equal rows and columns, one per hand cell, lined up with the cells of
			// the rendered data.
			for (int i = 0; i < 13; i++)
			{
				ColumnDefinitions.Add(new ColumnDefinition());
				RowDefinitions.Add(new RowDefinition());
			}

			// Grey is used when the settings give no foreground.
			var foreground = (ConfigPreflopDiagram.I.Foreground ?? "#7f7f7f").ToBrush();
			for (int row = 0; row < 13; row++)
			{
				for (int column = 0; column < 13; column++)
				{
					var text = new TextBlock
					{
						Text = PreflopDiagramHelper.ToPreflopCellAbbr(row, column),
						FontSize = size.CellAbbrFontSize,
						FontWeight = size.AbbreviationFontWeight,
						Foreground = foreground,
						HorizontalAlignment = HorizontalAlignment.Center,
						VerticalAlignment = VerticalAlignment.Center
					};
					SetColumn(text, column);
					SetRow(text, row);
					Children.Add(text);
				}
			}
		}
	}
}
