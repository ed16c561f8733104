/*
 * Edits the quick-note list of one note group through a ListViewModel with its own undo/redo
 * manager, and Save writes the result to QuickNotesRepository and then publishes
 * QuickNotesChanged.
 */
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Database;
using ZenreVex.Model;


namespace ZenreVex.DataView
{
    public class QuickNotesSettingsViewModel : ViewModelBase<NoteGroupQuickNotes>
    {
        private ListViewModel<QuickNote, QuickNoteViewModel> quickNotes;

        public QuickNotesSettingsViewModel(NoteGroupQuickNotes model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public override void SetModel(NoteGroupQuickNotes model)
        {
            // Each edit session gets a new UndoRedoManager, so undo history is not shared with
            // other dialogs.
            QuickNotes = new ListViewModel<QuickNote, QuickNoteViewModel>(model.QuickNotes, new UndoRedoManager(), x => new QuickNoteViewModel(x));
        }

        public override NoteGroupQuickNotes GetModel(NoteGroupQuickNotes model)
        {
            // Notes whose text is null, empty or only whitespace are dropped, so a note of "  "
            // added in the dialog is never stored.
            model.QuickNotes = QuickNotes.GetModel().Where(x => !string.IsNullOrWhiteSpace(x.Text)).ToList();
            return model;
        }

        public ListViewModel<QuickNote, QuickNoteViewModel> QuickNotes
        {
            get { return quickNotes; }
            set
            {
                quickNotes = value;
                RaisePropertyChanged("QuickNotes");
            }
        }

        public void Save()
        {
            var groupQuickNotes = GetModel();
            Workflow.Get<QuickNotesRepository>().Save(groupQuickNotes);
            // Publishing after the save means a handler that rereads the repository, as
            // QuickNoteMenu.OnQuickNotesChanged does, sees the new list.
            Workflow.EventAggregator.GetEvent<QuickNotesChanged>().Publish(groupQuickNotes);
        }
    }
}
