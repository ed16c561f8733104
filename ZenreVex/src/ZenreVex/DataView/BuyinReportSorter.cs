/*
 * Orders tournament winnings rows by the BuyInTotal of the BuyinRake held in each row's Title,
 * counting a null total as 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class BuyinReportSorter : ICustomSorter, IComparer
	{
		public ListSortDirection SortDirection { get; set; }

		public int Compare(object x, object y)
		{
			BuyinRake bi1 = x.Cast<TournamentWinningsRow>().Title.Cast<BuyinRake>();
			BuyinRake bi2 = y.Cast<TournamentWinningsRow>().Title.Cast<BuyinRake>();
			double d1 = bi1.BuyInTotal ?? 0;
			double? tmp = bi2.BuyInTotal;
			// Any direction other than Ascending flips the sign, e.g. totals 5.5 and 11 give -1
			// ascending and 1 descending.
			return d1.CompareTo(tmp ?? 0) * (SortDirection == ListSortDirection.Ascending ? 1 : -1);
		}
	}
}
