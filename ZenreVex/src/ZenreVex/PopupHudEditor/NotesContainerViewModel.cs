using System;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A notes container on a stat page: the player's notes of one note group, whose title the editor sets
    /// (renaming it is undoable); the group's id stays with the container.
    /// </summary>
    public class NotesContainerViewModel : ViewModelBase<NotesContainer>
    {
        private readonly UndoRedoManager undoRedoManager;
        private string noteGroupTitle;
        private Guid id;

        public NotesContainerViewModel(NotesContainer model, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, true, parent)
        {
            this.undoRedoManager = undoRedoManager;
        }

        /// <summary>
        /// Writes the field directly, so loading a model pushes no undo step.
        /// </summary>
        public override void SetModel(NotesContainer model)
        {
            // A container with an empty id gets a new one here; GetModel writes it to the model.
            id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id;
            noteGroupTitle = model.NoteGroupTitle;
            RaisePropertyChanged(nameof(NoteGroupTitle));
        }

        public override NotesContainer GetModel(NotesContainer model)
        {
            model.Id = id;
            model.NoteGroupTitle = NoteGroupTitle;
            return model;
        }

        public string NoteGroupTitle
        {
            get => noteGroupTitle;
            set
            {
                // Setting the same title pushes no undo step.
                if (noteGroupTitle == value)
                    return;

                // The old title is copied before the field changes, so the undo action sets it
                // back through this setter. With no manager, nothing is recorded.
                string titleBuf = noteGroupTitle;
                undoRedoManager?.Push<NotesContainerViewModel>(x => x.NoteGroupTitle = titleBuf, this, "Rename notes container");
                noteGroupTitle = value;
                RaisePropertyChanged(nameof(NoteGroupTitle));
            }
        }
    }
}
