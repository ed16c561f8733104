/*
 * Drives the list of QuickNotesSettingsViewModel through remove, add, edit, undo and redo, and
 * after each step compares GetModel's note texts.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace CalsaLia.Tests.ZenreVexCommon
{
    public class ListViewModelTests
    {
        [Fact]
        public void QuickNotesListUndoesRemoveAndAddAndKeepsEditsOfNotes()
        {
            var model = new NoteGroupQuickNotes { QuickNotes = new List<QuickNote> { new QuickNote { Text = "fish" }, new QuickNote { Text = "reg" }, new QuickNote { Text = "nit" } } };
            var settings = new QuickNotesSettingsViewModel(model);
            var list = settings.QuickNotes;
            // Keeps the "reg" item so the test can show that the item brought back by undo is the
            // same object, whose later edits reach the model.
            var reg = list.Items[1];

            list.RemoveItem(reg);
            list.OnAddNewItemExecute();
            list.Items.Last().Text = "maniac";
            Assert.Equal(new[] { "fish", "nit", "maniac" }, settings.GetModel().QuickNotes.Select(x => x.Text));

            list.OnAddNewItemExecute();
            // The second add leaves a note with no text, which GetModel drops.
            Assert.Equal(3, settings.GetModel().QuickNotes.Count); // an empty note is not kept

            // Three undos bring the list back to fish, reg and nit, with reg in its old place.
            list.UndoRedoManager.Undo();
            list.UndoRedoManager.Undo();
            list.UndoRedoManager.Undo();
            reg.Text = "regular";
            Assert.Equal(new[] { "fish", "regular", "nit" }, settings.GetModel().QuickNotes.Select(x => x.Text));

            // One redo repeats the removal of reg, whatever its text now is.
            list.UndoRedoManager.Redo();
            Assert.Equal(new[] { "fish", "nit" }, settings.GetModel().QuickNotes.Select(x => x.Text));
        }
    }
}
