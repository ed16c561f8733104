namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// One entry of the undo or redo stack
    /// </summary>
    public interface IUndoRedoRecord
    {
        /// <summary>
        /// The manager names the transaction that replays this record after this name.
        /// </summary>
        string OperationName { get; }
        void Execute();
    }
}
