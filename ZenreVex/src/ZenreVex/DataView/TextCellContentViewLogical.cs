/*
 * Text cell view that can recolour its text from a stat value and lays out its lines with fixed
 * spacing.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Model;
namespace ZenreVex.DataView
{
	public partial class TextCellContentViewLogical : TextBlockLogical
	{
		private readonly TextCellContent model;
		protected readonly StatisticsViewData Data;
		protected readonly StatisticsViewContext Context;
		protected double Opacity = 1;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void OnColorDependancyFilterDataChanged()
		{
			DataModel.StatData statData = Data.StatData;
			// Without direct stat data, the stat is looked up in the game type data by the model's
			// dependency id; if neither source yields one, the colour stays as it is.
			if (statData == null)
			{
				DataModel.GameTypeStatData gameTypeStatData = Data.GameTypeStatData;
				statData = gameTypeStatData?.GetStatData(model.ColorRangesDependancyId);
			}
			var stat = statData;
			if (stat != null)
			{
				// A null colour from the ranges keeps the current foreground, and only a real
				// change sets RequiresUpdate.
				string color = ColorRangesHelper.GetColor(model.ColorRanges, stat.StatValueDouble()) ?? FontOptions.Foreground;
				if (color != FontOptions.Foreground)
				{
					RequiresUpdate = true;
					FontOptions.Foreground = color;
				}
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override FrameworkElement GetRootView()
		{
			TextBlock view = base.GetRootView().Cast<TextBlock>();
			// Block line height equal to the font size places every line exactly one font size
			// apart.
			view.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
			view.LineHeight = FontOptions.FontSize;
			RootView = view;
			ManualTreeHelper.SetLogicalView(view, this);
			if (Opacity < 1)
			{
				view.Opacity = Opacity;
			}
			return view;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return Text;
		}
	}
}
