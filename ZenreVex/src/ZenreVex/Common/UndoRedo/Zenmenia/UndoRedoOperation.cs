namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// Operation that reverts a change; undoData is the object it is applied to
    /// </summary>
    public delegate void UndoRedoOperation<T>(T undoData);

    /// <summary>
    /// Binds one operation to its data. Each Execute calls the operation with that same data.
    /// </summary>
    internal class UndoRedoRecord<T> : IUndoRedoRecord
    {
        private readonly UndoRedoOperation<T> _operation;
        private readonly T _undoData;

        public UndoRedoRecord(UndoRedoOperation<T> operation, T undoData, string description)
        {
            _operation = operation;
            _undoData = undoData;
            OperationName = description;
        }

        public string OperationName { get; }

        public void Execute()
        {
            _operation(_undoData);
        }
    }
}
