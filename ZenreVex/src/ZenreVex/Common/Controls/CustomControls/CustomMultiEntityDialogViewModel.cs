using Common;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// The custom entity dialog of a saved entity (a filter of a range report): it is set and edited through the editor
    /// of its type that Workflow holds.
    /// </summary>
    public class CustomMultiEntityDialogViewModel<T> : CustomEntityDialogViewModel<T> where T : MultiEntity
    {
        /// <summary>
        /// The editor registered for T must also implement IEditorService&lt;T&gt;; otherwise the
        /// cast throws InvalidCastException.
        /// </summary>
        public CustomMultiEntityDialogViewModel(T entity)
            : base(entity, (IEditorService<T>)Workflow.Get<IMultiEntityEditorService<T>>())
        {
        }
    }
}
