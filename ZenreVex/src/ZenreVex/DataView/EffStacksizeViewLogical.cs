/*
 * Shows a player's effective stack in big blinds, reusing StacksizeViewLogical's clamping and
 * rounding but reading EffStacksizeInBBDynamic.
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
	public class EffStacksizeViewLogical : StacksizeViewLogical
	{
		public EffStacksizeViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context) : base(statCellContent, data, context) { }

		/// <summary>
		/// A null here makes the inherited GetStatValueString show "--".
		/// </summary>
		public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
		{
			return data.PlayerInHand.EffStacksizeInBBDynamic;
		}

		public override string StatName => "Effective stack size in big blinds";
	}
}
