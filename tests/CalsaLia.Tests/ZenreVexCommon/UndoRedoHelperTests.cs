/*
 * Checks that UndoRedoHelper.ExecuteUndo and ExecuteRedo, called on a nested element, reach the
 * UndoRedoManager of the IUndoRedoScope that the element's Parent links lead to.
 */
using Xunit;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace CalsaLia.Tests.ZenreVexCommon
{
    public class UndoRedoHelperTests
    {
        private class Editor : IUndoRedoScope
        {
            public UndoRedoManager UndoRedoManager { get; } = new UndoRedoManager();
        }

        /// <summary>
        /// Pushes each old text onto the manager of its parent's parent, so it works only for an
        /// element set directly in a group that sits in the editor.
        /// </summary>
        private class Element : IHasParent
        {
            private string text = "";

            public object Parent { get; set; }

            public string Text
            {
                get => text;
                set
                {
                    // The old value is captured before the assignment so that the pushed action
                    // restores it.
                    var old = text;
                    ((IUndoRedoScope)((Element)Parent).Parent).UndoRedoManager.Push(x => x.Text = old, this, "Text");
                    text = value;
                }
            }
        }

        [Fact]
        public void UndoAndRedoFromAnElementReachTheEditorAboveIt()
        {
            var editor = new Editor();
            var group = new Element { Parent = editor };
            var cell = new Element { Parent = group };
            cell.Text = "VPIP";
            cell.Text = "PFR";

            UndoRedoHelper.ExecuteUndo(cell);
            Assert.Equal("VPIP", cell.Text);

            UndoRedoHelper.ExecuteUndo(cell);
            // Two edits give two entries. After three undos the text is empty again: "VPIP", then
            // the initial "".
            UndoRedoHelper.ExecuteUndo(cell);
            Assert.Equal("", cell.Text);

            UndoRedoHelper.ExecuteRedo(cell);
            UndoRedoHelper.ExecuteRedo(cell);
            Assert.Equal("PFR", cell.Text);
            // Two redos restore "PFR", and no redo entry remains.
            Assert.False(editor.UndoRedoManager.HasRedoOperations);
        }
    }
}
