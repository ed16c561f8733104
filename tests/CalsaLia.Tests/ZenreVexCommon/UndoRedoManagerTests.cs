/*
 * Tests for the undo/redo manager, driven through a small list whose edits register their own
 * reverting operations with the manager. Each test makes edits, calls Undo and Redo in a set
 * order, and then checks the list contents and the HasUndoOperations and HasRedoOperations flags.
 * Transactions wrap several edits so that they count as one undo step.
 */
using System.Collections.Generic;
using Xunit;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace CalsaLia.Tests.ZenreVexCommon
{
    public class UndoRedoManagerTests
    {
        // An editable list the way the editors' view models change their models: each change pushes the operation that reverts it.
        private class EditedList
        {
            private readonly UndoRedoManager undoRedoManager;
            public readonly List<string> Items = new List<string>();

            public EditedList(UndoRedoManager undoRedoManager)
            {
                this.undoRedoManager = undoRedoManager;
            }

            public void Insert(int index, string item)
            {
                // When an undo runs this removal, Remove pushes a matching Insert, which is the
                // operation the later Redo calls in these tests apply.
                undoRedoManager.Push(new UndoRedoOperation<EditedList>(x => x.Remove(item)), this, "Insert");
                Items.Insert(index, item);
            }

            public void Remove(string item)
            {
                // The position is captured before removal so the reverting Insert puts the item
                // back where it was.
                var index = Items.IndexOf(item);
                undoRedoManager.Push(x => x.Insert(index, item), this, "Remove");
                Items.RemoveAt(index);
            }
        }

        [Fact]
        public void UndoRevertsTheLastChangeAndRedoAppliesItAgain()
        {
            var manager = new UndoRedoManager();
            var list = new EditedList(manager);
            list.Insert(0, "a");
            list.Insert(1, "b");

            // After inserting a then b, undoing once removes b, leaving ["a"].
            manager.Undo();
            Assert.Equal(new[] { "a" }, list.Items);
            Assert.True(manager.HasRedoOperations);

            manager.Undo();
            Assert.Empty(list.Items);
            Assert.False(manager.HasUndoOperations);

            manager.Redo();
            manager.Redo();
            Assert.Equal(new[] { "a", "b" }, list.Items);
            Assert.False(manager.HasRedoOperations);

            // Two undos empty the list; one redo re-inserts only a, so redo replays the oldest
            // undone step first.
            manager.Undo();
            manager.Undo();
            manager.Redo();
            Assert.Equal(new[] { "a" }, list.Items);
        }

        [Fact]
        public void NewChangeAfterUndoDropsTheRedoSteps()
        {
            var manager = new UndoRedoManager();
            var list = new EditedList(manager);
            list.Insert(0, "a");
            manager.Undo();

            list.Insert(0, "c");

            // The new insert is expected to discard the undone a, so this Redo changes nothing and
            // the list stays ["c"].
            Assert.False(manager.HasRedoOperations);
            manager.Redo();
            Assert.Equal(new[] { "c" }, list.Items);
        }

        [Fact]
        public void TransactionIsUndoneAndRedoneAsOneStepInReverseOrder()
        {
            var manager = new UndoRedoManager();
            var list = new EditedList(manager);
            list.Insert(0, "a");

            using (new UndoTransaction(manager, "Paste"))
            {
                list.Insert(1, "b");
                // The nested transaction's insert is expected to fold into the outer Paste step.
                using (new UndoTransaction(manager, "inner"))
                    list.Insert(2, "c");
                list.Remove("a");
            }

            Assert.Equal(new[] { "b", "c" }, list.Items);

            // One undo reverts all three edits in reverse: re-insert a at 0, remove c, remove b,
            // giving ["a"].
            manager.Undo();
            Assert.Equal(new[] { "a" }, list.Items);

            manager.Redo();
            Assert.Equal(new[] { "b", "c" }, list.Items);

            // Two undos suffice to empty both the list and the history, showing Paste is one step.
            manager.Undo();
            manager.Undo();
            Assert.Empty(list.Items);
            Assert.False(manager.HasUndoOperations);
        }

        [Fact]
        public void EmptyTransactionAddsNoStep()
        {
            var manager = new UndoRedoManager();
            var transaction = new UndoTransaction("");
            manager.StartTransaction(transaction);
            manager.EndTransaction(transaction);

            Assert.False(manager.HasUndoOperations);
        }
    }
}
