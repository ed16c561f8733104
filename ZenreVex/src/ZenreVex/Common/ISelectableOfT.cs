using System;

namespace ZenreVex.Common
{
    /// <summary>A selectable item that tells its holder when it is selected and unselected.</summary>
    public interface ISelectable<T> : ISelectable
    {
        /// <summary>
        /// Raised with the item when it becomes selected; Unselected is raised when it stops being
        /// selected.
        /// </summary>
        event Action<T> Selected;

        event Action<T> Unselected;
    }
}
