/*
 * Shows a player's stack size in big blinds as text, clamped to zero and rounded by size;
 * subclasses change only the source value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
	public partial class StacksizeViewLogical : SystemStatViewLogical
	{
		private readonly SystemStatCellContent statCellContent;
		private readonly StatisticsViewContext context;

		/// <summary>
		/// Replaces Data with the changed player and reruns the base Update; RequiresUpdate is true
		/// only when the shown text changes, so going from 12.3 to 12.4 BB (both "12") leaves it
		/// false.
		/// </summary>
		private void Update(PlayerInHand playerInHand)
		{
			this.Data = new StatisticsViewData
			{
				PlayerInHand = playerInHand
			};

			var oldStr = this.StatValueString;
			this.Update(statCellContent, this.Data, this.context);

			this.RequiresUpdate = oldStr != this.StatValueString;
		}

		public override double? GetValue(StatisticsViewData data, StatisticsViewContext context)
		{
			return Math.Max(0, data.PlayerInHand.StacksizeInBBDynamic);
		}

		public override string GetStatValueString(StatisticsViewData data, StatisticsViewContext context)
		{
			var statValue = this.GetValue(data, context);
			if (!statValue.HasValue)
				return "--";

			// Clamped again because overrides of GetValue return their own values, which may be
			// negative.
			statValue = Math.Max(0, statValue.Value);

			// Values above 10 get 0 digits, others 1: 12.34 takes Rounded(0), while 10 and 7.25
			// take Rounded(1).
			var value = statValue > 10 ? statValue.Value.Rounded(0) : statValue.Value.Rounded(1);

			return value.ToString(CultureInfo.InvariantCulture);
		}

		public override string StatName => "Stack size in big blinds";
	}
}
