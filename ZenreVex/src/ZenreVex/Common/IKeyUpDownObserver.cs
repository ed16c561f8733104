namespace ZenreVex.Common
{
    /// <summary>
    /// Moves through its items on the arrow keys pressed in its view
    /// </summary>
    public interface IKeyUpDownObserver
    {
        /// <summary>
        /// Called on the down arrow being pressed, not released.
        /// </summary>
        void OnKeyArrowDownDown();

        void OnKeyArrowUpDown();
    }
}
