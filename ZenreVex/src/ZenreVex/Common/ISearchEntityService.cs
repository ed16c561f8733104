namespace ZenreVex.Common
{
    /// <summary>
    /// Lets the user find an entity (a filter, ...) by name in a search dialog
    /// </summary>
    public interface ISearchEntityService<out T>
    {
        /// <returns>the entity chosen, or null when the dialog is closed without one</returns>
        T Search();
    }
}
