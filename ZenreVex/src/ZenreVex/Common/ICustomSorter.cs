using System.Collections;
using System.ComponentModel;

namespace ZenreVex.Common
{
    /// <summary>
    /// Sorting of a DataGrid column (DataGridHelper.CustomSorter): compares rows in the direction set before the sort
    /// </summary>
    public interface ICustomSorter : IComparer
    {
        /// <summary>
        /// Compare must apply this direction itself for the sort to follow it.
        /// </summary>
        ListSortDirection SortDirection { get; set; }
    }
}
