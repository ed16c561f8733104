namespace ZenreVex.Common
{
    /// <summary>
    /// Is told when the popup that holds its view closes (PopupHelper.ParentPopupClosedObserver)
    /// </summary>
    public interface IParentPopupClosedObserver
    {
        /// <summary>
        /// Called when the popup holding the view has closed and no longer shows it.
        /// </summary>
        void OnParentPopupClosed();
    }
}
