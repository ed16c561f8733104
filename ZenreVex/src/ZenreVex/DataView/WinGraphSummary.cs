/*
 * Holds summary figures for a winnings graph: the date span, time played, hand count and hourly
 * rate, net and EV winnings, win rate, average table count and amount units. The nullable rate and
 * table average can be left unset.
 */
using ZenreVex.Common;
using ZenreVex.DataModel;
using System;

namespace ZenreVex.DataView
{
	public class WinGraphSummary
	{
		#region Properties

		public DateTime DateStarts { get; set; }
		public DateTime DateEnds { get; set; }
		public TimeSpan TimePlayed { get; set; }
		public int HandsCount { get; set; }
		public int? HandsPerHour { get; set; }
		public double NetWon { get; set; }
		public double EvNetWon { get; set; }
		public double WinRateBb100 { get; set; }
		public double? TablesCountAverage { get; set; }
		public AmountUnits AmountUnits { get; set; }

		#endregion

		#region Constructor

		public WinGraphSummary()
		{
		}

		#endregion
	}
}
