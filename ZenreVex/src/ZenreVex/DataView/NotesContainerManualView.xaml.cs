/*
 * Shows the notes of one player and note group as a list of note views, keeping an empty view
 * available for new input. On load it queues each initial note through the dispatcher at
 * background priority, puts an empty note at index 0, and registers the container with a
 * per-window save helper. Save checks compare the non-empty views with InitialNotes, and GetNotes
 * returns InitialNotes until IsLoaded is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class NotesContainerManualView
    {
        private readonly double minWidth;
        private readonly double maxWidth;

        public string NoteGroupTitle { get; set; }
        public Guid NoteGroupId { get; set; }
        public NicknameRoom Player { get; set; }

        public List<Note> InitialNotes;
        public bool IsLoaded;

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unsubscribes first so this setup runs only once even if Loaded is raised again.
            Loaded -= OnLoaded;

            InitialNotes.ForEach(note => DispatcherHelper.Invoke(() => AddNote(note), System.Windows.Threading.DispatcherPriority.Background));

            // IsLoaded is set through the same background dispatcher call as the notes, and
            // GetNotes returns InitialNotes while it is false.
            DispatcherHelper.Invoke(() => IsLoaded = true, System.Windows.Threading.DispatcherPriority.Background);
            InitializeNoteView(CreateEmptyNote(), 0);

            var window = this.FindParentLogical<System.Windows.Window>();
            SaveNotesInWindowHelper.GetInstance(window).AddNotesContainer(this);
        }

        public IEnumerable<NoteManualView> NoteViews => NotesItemsControl.Items.OfType<NoteManualView>();

        private NoteManualView AddNote(Note note) => InitializeNoteView(note, NotesItemsControl.Items.Count);

        private NoteManualView AppendNote(Note note)
        {
            var view = NoteViews.FirstOrDefault();

            // If the top view is an empty input note, the new note goes just below it at index 1;
            // otherwise it becomes the first item.
            if (view != null && view.NoteBox.IsEmpty)
                return InitializeNoteView(note, 1);

            return InitializeNoteView(note, 0);
        }

        private NoteManualView InitializeNoteView(Note note, int index)
        {
            var view = new NoteManualView(note, Player, minWidth, maxWidth);
            view.NoteBox.IsEmptyChanged += NoteBoxOnIsEmptyChanged;
            NotesItemsControl.Items.Insert(index, view);

            // The view before the inserted one gets a separator; at index 0 there is none, so the
            // new view gets one only if another view follows. For example, inserting at 0 into a
            // list of two shows the separator on the new view.
            var prevView = NoteViews.ElementAtOrDefault(index - 1);

            if (prevView != null)
                prevView.ShowSeparator = true;
            else if (NoteViews.ElementAtOrDefault(index + 1) != null)
                view.ShowSeparator = true;

            view.Loaded += NoteViewOnLoaded;

            return view;
        }

        private void NoteViewOnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            NoteManualView noteView = (NoteManualView) sender;
            noteView.NoteBox.AdjustMinWidthToHandViews();
            noteView.Loaded -= NoteViewOnLoaded;
        }

        private Note CreateEmptyNote()
        {
            return new Note
            {
                NoteGroupId = NoteGroupId,
                NoteGroupName = NoteGroupTitle,
            };
        }

        private void NoteBoxOnIsEmptyChanged(NoteBox noteBox)
        {
            // Once every box has content, a fresh empty note is inserted at the top so an empty
            // one is available again.
            if(NoteViews.All(x => !x.NoteBox.IsEmpty))
                InitializeNoteView(CreateEmptyNote(), 0);
        }

        public bool RequiresSave()
        {
            var filledNotes = NoteViews.Where(x => !x.NoteBox.IsEmpty).ToList();

            // A different number of filled notes means notes were added or cleared; otherwise each
            // filled view must be clean and sit at the same position as its note in InitialNotes.
            if (filledNotes.Count != InitialNotes.Count)
                return true;

            foreach (NoteManualView noteView in filledNotes)
                if (noteView.NoteBox.IsDirty || (filledNotes.IndexOf(noteView) != InitialNotes.IndexOf(noteView.Note)))
                    return true;

            return false;
        }

        private void OnQuickNoteAdded(QuickNoteAddedEventArgs args)
        {
            // Quick notes for another group or another player are ignored.
            if (NoteGroupId != args.NoteGroupId || Player != args.Player)
                return;
            AppendNote(args.Note);
        }
        
        public IEnumerable<Note> GetNotes() => !IsLoaded ? InitialNotes : NoteViews.Where(x => !x.NoteBox.IsEmpty).Select(x => x.GetNote());
    }
}
