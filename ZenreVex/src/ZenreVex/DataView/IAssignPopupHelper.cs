using System.Windows;

namespace ZenreVex.DataView
{
    /// <summary>Hangs a cell's assigned popup on the element that shows the cell (opened on click or on hover).</summary>
    public interface IAssignPopupHelper
    {
        /// <summary>
        /// AssignPopupHelper leaves the element untouched when no popup is assigned or its id is 0.
        /// </summary>
        void AssignPopup(FrameworkElement element);
    }
}
