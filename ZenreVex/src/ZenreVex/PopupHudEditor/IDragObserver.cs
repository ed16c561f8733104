namespace ZenreVex.PopupHudEditor
{
    /// <summary>Follows an editor item being dragged (StatPageItemDragObserver moves it between stat pages).</summary>
    public interface IDragObserver
    {
        void OnDragStarted();

        /// <summary>
        /// Called repeatedly while the item moves, between OnDragStarted and OnDragCompleted.
        /// </summary>
        void OnDragDelta();

        void OnDragCompleted();
    }
}
