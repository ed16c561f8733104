using System.Collections.Generic;
using System.Linq;
using Common;
using Xunit;
using ZenreVex.Common;

namespace CalsaLia.Tests.ZenreVexCommon
{
    public class ListViewModelTests
    {
        public class Note
        {
            public string Text;
        }

        public class NoteViewModel : ViewModelBase<Note>
        {
            public NoteViewModel(Note model, bool setModel = true, object parent = null) : base(model, setModel, parent)
            {
            }

            public string Text { get; set; }

            public override void SetModel(Note model) => Text = model.Text;

            public override Note GetModel(Note model)
            {
                model.Text = Text;
                return model;
            }
        }

        [Fact]
        public void RemovedItemComesBackAtItsPlaceOnUndoAndEditsReachTheModels()
        {
            var list = new ListViewModel<Note, NoteViewModel>(new List<Note> { new Note { Text = "fish" }, new Note { Text = "reg" }, new Note { Text = "nit" } });
            var reg = list.Items[1];
            Assert.Same(list, reg.Parent);

            list.RemoveItem(reg);
            list.AddItem(list.CreateViewModelInstance(new Note { Text = "maniac" }));
            Assert.Equal(new[] { "fish", "nit", "maniac" }, list.GetModel().Select(x => x.Text));

            list.UndoRedoManager.Undo();
            list.UndoRedoManager.Undo();
            reg.Text = "regular";
            Assert.Equal(new[] { "fish", "regular", "nit" }, list.GetModel().Select(x => x.Text));

            list.UndoRedoManager.Redo();
            Assert.Equal(new[] { "fish", "nit" }, list.GetModel().Select(x => x.Text));
        }
    }
}
