/*
 * Orders hand rows by NetWon, for use as an ICustomSorter. Both arguments are cast before the
 * direction is checked, so a non-HandInTabsData argument throws in either direction.
 */
using System.ComponentModel;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class HandsInTabNetWonSorter : ICustomSorter
    {
        private ListSortDirection sortDirection;

        public int Compare(object x, object y)
        {
            HandInTabsData x1 = (HandInTabsData)x;
            HandInTabsData y1 = (HandInTabsData)y;
            // Descending compares x to y, and any other direction compares y to x. For example, -3
            // against 4 gives -1 when the direction is Descending and 1 otherwise.
            if (sortDirection == ListSortDirection.Descending) 
            {
                double x2 = x1.NetWon;
                return x2.CompareTo(y1.NetWon);
            }
            else
            {
                var stack = y1.NetWon;
                return stack.CompareTo(x1.NetWon);
            }
        }

        public ListSortDirection SortDirection
        {
            get
            {
                return sortDirection;
            }

            set
            {
                sortDirection = value;
            }
        }
    }
}
