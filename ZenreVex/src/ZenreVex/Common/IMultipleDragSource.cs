using System.Collections.Generic;

namespace ZenreVex.Common
{
    /// <summary>
    /// A drag source that carries several data at once (a stats table cell: the cell itself and the filter it shows),
    /// so that each drop target takes the one it can receive
    /// </summary>
    public interface IMultipleDragSource : IDragSource
    {
        /// <summary>
        /// Every datum the drag carries, for the drop targets to choose from.
        /// </summary>
        List<object> GetDragDatas();
    }
}
