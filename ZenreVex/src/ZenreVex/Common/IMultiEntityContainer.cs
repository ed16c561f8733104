namespace ZenreVex.Common
{
    /// <summary>A content that refers to a saved multi-entity (filter, expression stat, badge) by its id.</summary>
    public interface IMultiEntityContainer
    {
        /// <summary>
        /// Only the id is held, so the entity must be looked up to use it.
        /// </summary>
        int EntityId { get; set; }
    }

    /// <summary>A content that refers to a saved multi-entity of type T by its id.</summary>
    public interface IMultiEntityContainer<T> : IMultiEntityContainer
    {
    }
}
