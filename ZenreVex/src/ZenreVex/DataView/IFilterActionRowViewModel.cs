using System.Collections.Generic;

namespace ZenreVex.DataView
{
    /// <summary>A row of actions (preflop or postflop) that a report filter offers, placed in the filter's grid.</summary>
    public interface IFilterActionRowViewModel
    {
        /// <summary>
        /// Together with GridColumn, this places the action row in the filter's grid.
        /// </summary>
        int GridRow { get; set; }

        int GridColumn { get; set; }

        /// <summary>
        /// Whether the user picked this row in the filter.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>The row's actions, one text each.</summary>
        List<string> Actions { get; }
    }
}
