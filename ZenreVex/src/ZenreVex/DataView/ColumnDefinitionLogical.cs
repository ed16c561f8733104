/*
 * Plain holder of a grid column's width, unit type and minimum width, turned into a WPF
 * ColumnDefinition by ToColumnDefinition.
 */
using System.Windows;
using System.Windows.Controls;
namespace ZenreVex.DataView
{
	public class ColumnDefinitionLogical
	{
		public double Width;
		public double MinWidth;
		public GridUnitType GridUnitType;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ColumnDefinition ToColumnDefinition()
		{
			return new ColumnDefinition
			{
				Width = new GridLength(Width, GridUnitType),
				MinWidth = MinWidth
			};
		}
	}
}
