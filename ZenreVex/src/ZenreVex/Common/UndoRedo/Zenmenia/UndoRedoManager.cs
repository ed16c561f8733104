/*
 * Keeps two record stacks and routes each pushed record by state: into the open transaction if one
 * exists, else onto the redo stack during an undo, onto the undo stack during a redo, and
 * otherwise onto the undo stack with the redo stack cleared. Undo and Redo pop one record and run
 * it inside a fresh UndoTransaction, so every revert the record pushes while running is gathered
 * into one step that lands on the opposite stack.
 */
using System.Collections.Generic;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// Undo and redo stacks of one editor. A change pushes the operation that reverts it; while an undo runs,
    /// the operations it pushes form the redo step, and while a redo runs they form the undo step.
    /// </summary>
    public class UndoRedoManager
    {
        private readonly List<IUndoRedoRecord> _undoStack = new List<IUndoRedoRecord>();
        private readonly List<IUndoRedoRecord> _redoStack = new List<IUndoRedoRecord>();
        /// <summary>
        /// The outermost open transaction; while set, every record but itself is gathered into it
        /// instead of being stacked.
        /// </summary>
        private UndoTransaction _currentTransaction;
        private bool _isUndoing;
        private bool _isRedoing;

        public bool HasUndoOperations => _undoStack.Count > 0;

        public bool HasRedoOperations => _redoStack.Count > 0;

        public void Push<T>(UndoRedoOperation<T> undoOperation, T undoData, string description = "")
        {
            AddRecord(new UndoRedoRecord<T>(undoOperation, undoData, description));
        }

        public void StartTransaction(UndoTransaction transaction)
        {
            // a transaction started inside another joins the outer one
            if (_currentTransaction == null)
                _currentTransaction = transaction;
        }

        public void EndTransaction(UndoTransaction transaction)
        {
            // An inner transaction's end is ignored: its records already went into the outer one,
            // which is stacked when it ends.
            if (_currentTransaction != transaction)
                return;

            // Cleared before AddRecord so the transaction is stacked rather than added to itself;
            // an empty transaction leaves both stacks unchanged.
            _currentTransaction = null;
            if (transaction.HasOperations)
                AddRecord(transaction);
        }

        public void Undo()
        {
            if (!HasUndoOperations)
                return;

            // Popped before running, so a record that throws is dropped from the stack; the
            // finally still resets the flag.
            var record = _undoStack.Pop();
            _isUndoing = true;
            try
            {
                Execute(record);
            }
            finally
            {
                _isUndoing = false;
            }
        }

        public void Redo()
        {
            if (!HasRedoOperations)
                return;

            var record = _redoStack.Pop();
            _isRedoing = true;
            try
            {
                Execute(record);
            }
            finally
            {
                _isRedoing = false;
            }
        }

        /// <summary>
        /// The using block disposes the transaction while the caller's undo or redo flag is still
        /// set, so AddRecord sends the gathered step to the opposite stack.
        /// </summary>
        private void Execute(IUndoRedoRecord record)
        {
            using (new UndoTransaction(this, record.OperationName))
                record.Execute();
        }

        private void AddRecord(IUndoRedoRecord record)
        {
            if (_currentTransaction != null && record != _currentTransaction)
            {
                _currentTransaction.AddUndoRedoOperation(record);
                return;
            }

            // Example: a change pushes revert r; Undo runs r inside transaction T, r pushes its
            // own reverse r2 into T, and T lands on the redo stack; Redo then runs T and its
            // reverse lands on the undo stack.
            if (_isUndoing)
            {
                _redoStack.Push(record);
            }
            else if (_isRedoing)
            {
                _undoStack.Push(record);
            }
            else
            {
                _undoStack.Push(record);
                // A new change outside undo or redo makes the stored redo steps stale, so they are
                // dropped.
                _redoStack.Clear();
            }
        }
    }
}
