/*
 * Orders hand rows by EvNetWon, for use as an ICustomSorter. SortDirection decides which argument
 * goes on the left of the comparison.
 */
using System.ComponentModel;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class HandsInTabEvNetWonSorter : ICustomSorter
    {
        private ListSortDirection sortDirection;

        /// <summary>
        /// Descending compares x's EvNetWon to y's, and any other direction swaps the operands. For
        /// example, 5 against 2 gives 1 when the direction is Descending and -1 otherwise. Both
        /// arguments must be HandInTabsData, or the cast throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (sortDirection == ListSortDirection.Descending)
            {
                HandInTabsData x1 = (HandInTabsData)x;
                var stack = x1.EvNetWon;
                HandInTabsData y1 = (HandInTabsData)y;
                return stack.CompareTo(y1.EvNetWon);
            }
            else
            {
                HandInTabsData x1 = (HandInTabsData)y;
                var stack = x1.EvNetWon;
                HandInTabsData y1 = (HandInTabsData)x;
                return stack.CompareTo(y1.EvNetWon);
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
