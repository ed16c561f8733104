/*
 * Base for text stats in a cell: Update stores the cell settings and data, computes
 * StatValueString and picks a font colour, and GetRootView or UpdateRootView then writes these
 * into a TextBlock. Subclasses supply GetValue, which drives colouring, GetStatValueString, which
 * gives the text, and StatName, used as tooltip. Update must run before the root view is built,
 * since the view reads Font and StatValueString.
 */
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model;
using System.Windows;
using Common;
using ZenreVex.ParseAndProcess;
using System.Windows.Controls;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public abstract class SystemStatViewLogical : FrameworkElementLogical
	{
		private SystemStatCellContent statCellContent;
		protected StatisticsViewData Data;
		private StatisticsViewContext context;
		public FontOptions Font;
		public string StatValueString;

		/// <summary>
		/// Gets some value that allow to calculate stat color.
		/// </summary>
		public abstract double? GetValue(StatisticsViewData data, StatisticsViewContext context);

		/// <summary>
		/// Gets the data in form that could be presented in a single text block.
		/// </summary>
		public abstract string GetStatValueString(StatisticsViewData data, StatisticsViewContext context);

		public abstract string StatName { get; }

		public void Update(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context)
		{
			this.statCellContent = statCellContent;
			this.Data = data;
			this.context = context;
			// Falls back to FontOptions.Default when the cell has none; the colour chosen below is
			// written onto this cloned Font.
			this.Font = (statCellContent.FontOptions ?? FontOptions.Default).Clone();
			this.StatValueString = this.GetStatValueString(data, context);

			// Colouring needs ranges and either no dependency stat or no restrictions; with
			// restrictions only the first two ranges apply, and a nonzero ColorRangesDependancyId
			// colours by that game-type stat instead of GetValue.
			if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0
			                                        && (statCellContent.ColorRangesDependancyId == 0 || !context.IsRestrictionsApplied))
			{
				var color = ColorRangesHelper.GetColor(context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges, statCellContent.ColorRangesDependancyId == 0 ? this.GetValue(this.Data, this.context) : this.Data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble());
				// No matching colour keeps the font's own foreground.
				this.Font.Foreground = color ?? this.Font.Foreground;
			}
		}

		public override FrameworkElement UpdateRootView(FrameworkElement rootView)
		{
			var textBlock = (TextBlock) rootView;
			textBlock.Inlines.Clear();
			textBlock.Text = this.StatValueString;
			textBlock.WithFontOptions(this.Font);
			// Reapplies the foreground as a brush from its string form, using the default colour
			// when none is set.
			textBlock.Foreground = (textBlock.Foreground?.ToString() ?? FontOptions.Default.Foreground).ToBrush();

			return textBlock;
		}

		public override FrameworkElement GetRootView()
		{
			var textBlock = new TextBlock();
			this.UpdateRootView(textBlock);

			// BlockLineHeight with LineHeight equal to the font size gives each line exactly that
			// height.
			textBlock.LineHeight = this.Font.FontSize;
			textBlock.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
			textBlock.ToolTip = this.StatName;
			return this.SetProperties(textBlock);
		}
	}
}
