namespace ZenreVex.Common
{
    /// <summary>
    /// Opens the editor window of an entity
    /// </summary>
    public interface IEditorService<T>
    {
        /// <summary>
        /// Returns nothing, unlike ShowEditorDialog, so the result of the edit is not given back.
        /// </summary>
        void ShowEditor(T entity);

        /// <summary>
        /// Edits the entity in a modal window; gives the edited entity, or null when the edit is cancelled
        /// </summary>
        T ShowEditorDialog(T entityToEdit);
    }
}
