namespace ZenreVex.Common
{
    /// <summary>
    /// Gives the data that is dragged from it
    /// </summary>
    public interface IDragSource
    {
        /// <summary>
        /// Whatever is returned here is what a drop target receives.
        /// </summary>
        object GetDragData();
    }
}
