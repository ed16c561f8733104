namespace ZenreVex.Common
{
    /// <summary>
    /// Is given the actual size of its view (ActualSizeHelper.ActualSizeObserver)
    /// </summary>
    public interface IActualSizeObserver
    {
        /// <summary>
        /// The setters are how the size arrives; the observer does not measure anything itself.
        /// </summary>
        double ActualWidth { get; set; }

        double ActualHeight { get; set; }
    }
}
