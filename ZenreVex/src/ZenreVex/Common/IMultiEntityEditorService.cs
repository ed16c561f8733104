namespace ZenreVex.Common
{
    /// <summary>
    /// Opens the editor window of a filter, badge, expression stat... (registered in Workflow per entity type)
    /// </summary>
    public interface IMultiEntityEditorService<T>
    {
        /// <summary>
        /// Opens the entity's editor; unlike ShowEditorDialog, it gives no edited entity back.
        /// </summary>
        void ShowEditor(T entity);

        /// <summary>
        /// Edits the entity in a modal window; gives the edited entity, or null when the edit is cancelled
        /// </summary>
        T ShowEditorDialog(T entityToEdit);
    }
}
