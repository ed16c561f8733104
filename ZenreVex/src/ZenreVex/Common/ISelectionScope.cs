namespace ZenreVex.Common
{
    /// <summary>
    /// Decides the selection of the selectable elements below it when one of them is clicked
    /// </summary>
    public interface ISelectionScope
    {
        /// <summary>
        /// Called when an element below the scope is clicked; the scope then sets each element's
        /// selection.
        /// </summary>
        void OnSelectionInitiated(SelectionInitiatedArgs args);
    }
}
