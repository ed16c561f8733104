/*
 * Orders winnings report rows by their Title converted to int, ascending or descending according
 * to SortDirection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class FishCountReportSorter : ICustomSorter, IComparer
    {
        public int Compare(object x, object y)
        {
            // Both arguments must be WinningsReportRow instances, or the cast throws
            // InvalidCastException.
            var xValue = ((WinningsReportRow)x).Title.Cast<int>();
            var yValue = ((WinningsReportRow)y).Title.Cast<int>();

            // Descending order comes from swapping the operands rather than negating the result.
            return SortDirection == ListSortDirection.Ascending ? xValue.CompareTo(yValue) : yValue.CompareTo(xValue);
        }

        public ListSortDirection SortDirection { get; set; }
    }
}
