using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Dragged data that changes with the element it is dragged over
    /// </summary>
    public interface IDependsOnDropTarget
    {
        /// <summary>
        /// Called for the element under the drag, so the data may change many times in one drag.
        /// </summary>
        void OnDragOver(FrameworkElement dropTarget);
    }
}
