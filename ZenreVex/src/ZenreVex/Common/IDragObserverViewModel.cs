using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// View model of an element moved or resized by dragging its thumbs
    /// </summary>
    public interface IDragObserverViewModel
    {
        void OnDragStarted(double actualWidth, double actualHeight);

        /// <summary>
        /// The thumb's alignments tell which edge or corner the shift applies to, so the same shift
        /// can move the element or resize it.
        /// </summary>
        void OnDragDelta(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlignment);

        void OnDragCompleted();
    }
}
