/*
 * Shows a player's effective stack against Hero's stack in big blinds, reusing
 * StacksizeViewLogical's formatting.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using System.Windows;
using Common;
using ZenreVex.ParseAndProcess;
using System.Windows.Controls;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class EffStacksizeVsHeroViewLogical : StacksizeViewLogical
	{
		public EffStacksizeVsHeroViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context) : base(statCellContent, data, context) { }

		public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
		{
			return data.PlayerInHand.EffStacksizeVsHeroInBBDynamic;
		}

		public override string GetStatValueString(StatisticsViewData data, StatisticsViewContext context)
		{
			// Hero's own row shows "--", as does a missing value; any other row gets the inherited
			// clamping to zero and rounding.
			if (!data.PlayerInHand.EffStacksizeVsHeroInBBDynamic.HasValue || data.PlayerInHand.IsHero)
				return "--";

			return base.GetStatValueString(data, context);
		}

		public override string StatName => "Effective stack size vs. Hero's stack in big blinds";
	}
}
