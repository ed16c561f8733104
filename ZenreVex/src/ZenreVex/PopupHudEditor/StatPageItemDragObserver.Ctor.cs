namespace ZenreVex.PopupHudEditor
{
    public partial class StatPageItemDragObserver
    {
        /// <summary>Follows the item dragged: over which popup's stat page it hovers, and into which it is dropped.</summary>
        public StatPageItemDragObserver(StatPageItemViewModel dragedItem)
        {
            // Only the item is stored here; its parent item and the candidate target pages are
            // gathered in OnDragStarted.
            mDragedItem = dragedItem;
        }
    }
}
