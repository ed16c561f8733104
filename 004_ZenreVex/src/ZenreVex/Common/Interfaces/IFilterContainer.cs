namespace ZenreVex.Common
{
    /// <summary>A cell content, page item or editor view model that shows the results of one filter.</summary>
    public interface IFilterContainer
    {
        int FilterId { get; set; }
    }
}
