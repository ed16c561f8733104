using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
	public partial class BlindsToStealBbSbViewLogical
	{
		// The stats are percents (0..100); the small blind acts before the big blind against a steal from the button.

		/// <summary>How often both blinds fold to the steal.</summary>
		private static double? CalculateFold(double? bbFold, double? sbFold)
		{
			if (!bbFold.HasValue || !sbFold.HasValue)
				return null;
			// For example, BB folds 60% and SB folds 50%, which gives 30.
			return bbFold.Value / 100 * (sbFold.Value / 100) * 100;
		}

		/// <summary>How often the steal is called: the small blind calls, or he folds and the big blind calls.</summary>
		private static double? CalculateCall(double? bbFold, double? sbFold, double? bbCall, double? sbCall)
		{
			if (!sbFold.HasValue || !bbCall.HasValue || !sbCall.HasValue)
				return null;
			// For example, SB calls 20%, SB folds 50% and BB calls 30%, which gives 20 + 15 = 35.
			return (sbCall.Value / 100 + sbFold.Value / 100 * (bbCall.Value / 100)) * 100;
		}

		/// <summary>How often a blind 3-bets the steal: the small blind, or the big blind when the small blind does not.</summary>
		private static double? CalculateRaise(double? bbRaise, double? sbRaise)
		{
			if (!bbRaise.HasValue || !sbRaise.HasValue)
				return null;
			// For example, SB raises 10% and BB raises 20%, which gives 10 + 0.9 × 20 = 28.
			return (sbRaise.Value / 100 + (1 - sbRaise.Value / 100) * (bbRaise.Value / 100)) * 100;
		}

		/// <summary>The value (and its opportunities when shown) as a line of text.</summary>
		public override FrameworkElement GetRootView()
		{
			var textBlock = new TextBlock();
			textBlock.Inlines.Add(new Run(StatValueString).WithFontOptions(Font));
			if (ShowOpportunities)
			{
				var opps = Opportunities.ToString(CultureInfo.InvariantCulture);
				// The opportunities are wrapped in parentheses when the config asks for it.
				textBlock.Inlines.Add(new Run(ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? "(" + opps + ")" : opps)
					.WithFontOptions(OpportunitiesFontOptions ?? Font));
			}
			return this.SetProperties(textBlock);
		}
	}
}
