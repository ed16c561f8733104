namespace ZenreVex.Common
{
    /// <summary>
    /// A popup or HUD element (cell content, hands container, diagram) that shows the hands of one filter
    /// </summary>
    public interface IFilterContainer
    {
        int FilterId { get; set; }
    }

    public static class FilterContainerExtensions
    {
        /// <summary>
        /// Reads the id through the interface, whichever way the class implements it.
        /// </summary>
        public static int GetFilterId(this IFilterContainer container) => container.FilterId;
    }
}
