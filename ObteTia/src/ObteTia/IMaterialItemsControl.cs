using System.Windows;

namespace ObteTia
{
    /// <summary>An items control drawn in the material style, whose items can be reordered by dragging
    /// (ChromePanel through <see cref="ItemsControlExentensions.MoveItem"/>), with a marker under the selected item.</summary>
    public interface IMaterialItemsControl
    {
        void MoveItem(int fromIndex, int toIndex, Rect finalSlotBounds);

        void AnimateSelectionMarker(Rect bounds = default(Rect));

        void ShiftSelectionMarker(double dx, double dy);

        void SetSelectionMarkerMargin(double left, double top);
    }
}
