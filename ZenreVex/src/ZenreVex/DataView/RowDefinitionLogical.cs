/*
 * Plain holder of a grid row's height, unit type and minimum height, turned into a WPF
 * RowDefinition by ToRowDefinition.
 */
using System.Windows;
using System.Windows.Controls;
namespace ZenreVex.DataView
{
	public class RowDefinitionLogical
	{
		public double Height;
		public GridUnitType GridUnitType;
		public double MinHeight;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public RowDefinition ToRowDefinition()
		{
			return new RowDefinition
			{
				Height = new GridLength(Height, GridUnitType),
				MinHeight = MinHeight
			};
		}
	}
}
