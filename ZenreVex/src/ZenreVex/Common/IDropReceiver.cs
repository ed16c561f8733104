namespace ZenreVex.Common
{
    /// <summary>A view model that items of type T can be dragged onto (DragDropController): whether it takes the item, and taking it.</summary>
    public interface IDropReceiver<T>
    {
        /// <summary>
        /// True when the item would be taken. Receive is what takes it.
        /// </summary>
        bool OnDragOver(T obj);

        void Receive(T obj);
    }
}
