/*
 * Groups records into one step that replays them in stored order. Built with a manager, it becomes
 * that manager's open transaction at once and hands itself back on Dispose, so a using block
 * brackets the records it gathers.
 */
using System;
using System.Collections.Generic;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
    /// <summary>
    /// Groups the operations pushed between its start and end into one undo step
    /// </summary>
    public class UndoTransaction : IDisposable, IUndoRedoRecord
    {
        private readonly List<IUndoRedoRecord> _undoRedoOperations = new List<IUndoRedoRecord>();
        private readonly UndoRedoManager _undoRedoManager;

        public UndoTransaction(string name = "")
        {
            OperationName = name;
        }

        public UndoTransaction(UndoRedoManager undoRedoManager, string name = "") : this(name)
        {
            _undoRedoManager = undoRedoManager;
            // With no manager the transaction only collects and replays records and registers
            // nowhere.
            _undoRedoManager?.StartTransaction(this);
        }

        public string OperationName { get; }

        public bool HasOperations => _undoRedoOperations.Count > 0;

        internal void AddUndoRedoOperation(IUndoRedoRecord operation)
        {
            // the last change is reverted first
            _undoRedoOperations.Push(operation);
        }

        public void Execute()
        {
            foreach (var operation in _undoRedoOperations)
                operation.Execute();
        }

        public void Dispose()
        {
            // Without Dispose the manager keeps this transaction open and goes on gathering every
            // pushed record into it.
            _undoRedoManager?.EndTransaction(this);
        }
    }
}
