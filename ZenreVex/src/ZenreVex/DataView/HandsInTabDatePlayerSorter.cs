/*
 * Orders hand rows by the date and time their hand was played, for use as an ICustomSorter. The
 * value set through SortDirection decides which argument is compared against the other.
 */
using System;
using System.ComponentModel;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class HandsInTabDatePlayerSorter : ICustomSorter
    {
        private ListSortDirection sortDirection;

        /// <summary>
        /// Descending compares x's date to y's, and any other direction swaps the operands, which
        /// flips the sign of the result. Both arguments must be HandInTabsData with HandViewProps
        /// and a Hand set, or the cast or property read throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (sortDirection == ListSortDirection.Descending)
            {
                HandInTabsData x1 = (HandInTabsData)x;
                var stack = x1.HandViewProps.Hand.DatePlayed;
                HandInTabsData y1 = (HandInTabsData)y;
                return stack.CompareTo(y1.HandViewProps.Hand.DatePlayed);
            }
            else
            {
                HandInTabsData x1 = (HandInTabsData)y;
                var stack = x1.HandViewProps.Hand.DatePlayed;
                HandInTabsData y1 = (HandInTabsData)x;
                return stack.CompareTo(y1.HandViewProps.Hand.DatePlayed);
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
