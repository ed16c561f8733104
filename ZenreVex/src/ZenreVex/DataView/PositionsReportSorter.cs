/*
 * Orders winnings report rows by their Title cast to Positions. Straddle always sorts first. Other
 * positions follow SortDirection by the enum's order.
 */
using System.Collections;
using System.ComponentModel;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PositionsReportSorter : ICustomSorter, IComparer
    {
        public int Compare(object x, object y)
        {
            var type1 = x.Cast<WinningsReportRow>().Title.Cast<Positions>();
            var type2 = y.Cast<WinningsReportRow>().Title.Cast<Positions>();
            if (type1 == type2) return 0;

            // Straddle is checked before the direction, so it stays at the top in both ascending
            // and descending order.
            if (type1 == Positions.Straddle) return -1;
            if (type2 == Positions.Straddle) return 1;

            if (SortDirection == ListSortDirection.Ascending)
                return type1 > type2 ? 1 : -1;
            //descending
            return type1 < type2 ? 1 : -1;
        }

        public ListSortDirection SortDirection { get; set; }
    }
}
