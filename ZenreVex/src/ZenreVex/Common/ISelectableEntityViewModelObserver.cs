namespace ZenreVex.Common
{
    /// <summary>
    /// Is told when an entity of a checkable list is checked or unchecked
    /// </summary>
    public interface ISelectableEntityViewModelObserver<T>
    {
        /// <summary>
        /// Called with the item that was just checked or unchecked.
        /// </summary>
        void OnSelectedChanged(SelectableEntityViewModel<T> item);
    }
}
