/*
 * Orders report rows by tournament type, taken from the Title of a TournamentWinningsRow or else
 * from the Type of a LastTournamentsReportRow.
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
	public class TournamentTypeSorter : ICustomSorter, IComparer
	{
		public ListSortDirection SortDirection { get; set; }

		public int Compare(object x, object y)
		{
			// An object of neither row type makes the fallback read Type from null.
			TournamentType t1 = (x as TournamentWinningsRow != null) ? x.Cast<TournamentWinningsRow>().Title
				.Cast<TournamentType>() : (x as LastTournamentsReportRow).Type;
			TournamentType t2 = (y as TournamentWinningsRow != null) ? y.Cast<TournamentWinningsRow>().Title
				.Cast<TournamentType>() : (y as LastTournamentsReportRow).Type;
			// Ascending swaps the operands, giving the reverse of TournamentType's CompareTo
			// order; any other direction keeps that order.
			if (SortDirection == ListSortDirection.Ascending)
			{
				return t2.CompareTo(t1);
			}
			return t1.CompareTo(t2);
		}
	}
}
