using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// Owns the undo/redo history of the elements below it
    /// </summary>
    public interface IUndoRedoScope
    {
        /// <summary>
        /// The undo history shared by every element below the scope.
        /// </summary>
        UndoRedoManager UndoRedoManager { get; }
    }
}
