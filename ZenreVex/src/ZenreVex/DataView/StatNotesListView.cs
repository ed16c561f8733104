using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using System.Linq;
using System.Collections.Generic;

namespace ZenreVex.DataView;
/// <summary>
/// Responsible for notes observation for the specific popup window instance.
/// </summary>
public partial class StatNotesListView : UserControl
{
    /// <summary>
    /// The FilterId of notes in its ItemsControl.
    /// </summary>
    private readonly int filterId;

    /// <summary>
    /// Server data providing statistic.
    /// </summary>
    private readonly StatisticsViewData data;

    /// <summary>
    /// Statistics data and UI information.
    /// </summary>
    private readonly StatisticsViewContext context;

    /// <summary>
    /// The width for the note box.
    /// </summary>
    private readonly double width;

    /// <summary>
    /// The height of a text in the note box (approximately).
    /// </summary>
    private readonly double height;

    /// <summary>
    /// All notes data sorted by date.
    /// </summary>
    private List<Note> playerNotes;

    /// <summary>
    /// Observable nickname.
    /// </summary>
    private NicknameRoom nickname;

    /// <summary>
    /// The flag indicating whether to save notes later after the view has been closed.
    /// </summary>
    public bool RequiresSave = false;

    /// <summary>
    /// The last focused note view.
    /// </summary>
    public NoteManualView LastFocusedNoteView;
    /// <summary>
    /// Gets note views from the items control.
    /// </summary>
    public IEnumerable<NoteManualView> NoteViews => NotesItemsControl.Items.OfType<NoteManualView>();

    /// <summary>
    /// Runs only once: the handler removes itself, so a second Loaded does not add the notes again
    /// or hook Closing twice. Each note is queued at Background priority instead of being added
    /// here.
    /// </summary>
    private void StatNotesListView_Loaded(object sender, RoutedEventArgs e)
    {
        playerNotes.ForEach(InitializeNote);
        this.FindParentWindow().Closing += NotesEditor_Closing;
        this.Loaded -= StatNotesListView_Loaded;
    }

    private void NotesEditor_Closing(object sender, CancelEventArgs e)
    {
        // The flag is never cleared after saving, so once an edit sets it, every later Closing
        // saves again.
        if (this.RequiresSave)
            this.SaveNotes();
    }

    /// <summary>
    /// Adds note at the bottom.
    /// </summary>
    /// <param name="note">Note to set.</param>
    public NoteManualView AddNote(Note note) => InsertNote(note, NoteViews.Count());

    /// <summary>
    /// Separator rule: a view shows a separator when another view follows it. With views A,B,
    /// inserting at 0 finds no previous view and B at index 1, so the new view gets the separator.
    /// </summary>
    public NoteManualView InsertNote(Note note, int index)
    {
        NoteManualView noteView = new NoteManualView(note, nickname, width, height).AlignLeftTop();
        noteView.NoteBox.IsEmptyChanged += EmptyNoteBoxCreated;
        NotesItemsControl.Items.Insert(index, noteView);
        noteView.NoteBox.TextChanged += NoteTextChanged;
        noteView.NoteBox.GotFocus += (s, e) => LastFocusedNoteView = noteView;

        // An index of -1 when inserting at the top yields null here rather than throwing.
        var previousNoteView = NoteViews.ElementAtOrDefault(index - 1);
        if (previousNoteView != null)
        {
            previousNoteView.ShowSeparator = true;
        }
        else if (NoteViews.ElementAtOrDefault(index + 1) != null)
        {
            noteView.ShowSeparator = true;
        }

        noteView.Loaded += NoteView_Loaded;
        noteView.NoteBox.HorizontalAlignment = HorizontalAlignment.Left;
        return noteView;
    }

    private void NoteView_Loaded(object sender, RoutedEventArgs e)
    {
        var nView = (NoteManualView)sender;
        nView.NoteBox.AdjustMinWidthToHandViews();
        // One-shot, so reloading a note view does not adjust it again.
        nView.Loaded -= NoteView_Loaded;
    }

    /// <summary>
    /// Adds a new emtpy notebox if there is no empty notebox.
    /// </summary>
    /// <param name="noteBox">Empty notebox.</param>
    private void EmptyNoteBoxCreated(NoteBox noteBox)
    {
        // True only when no box is empty; a new empty note is then put at the top, so one empty
        // box stays available for typing.
        bool hasEmptyNote = NoteViews.All(x => !x.NoteBox.IsEmpty);
        if (hasEmptyNote)
            InsertNote(CreateEmptyNote(), 0);
    }

    /// <summary>
    /// Creates a new empty note with filterId equals to that of this ListView.
    /// </summary>
    /// <returns>A new empty note.</returns>
    public Note CreateEmptyNote() => new Note() { FilterId = filterId };

    /// <summary>
    /// Checks if there is at least one empty note box.
    /// </summary>
    /// <returns>True if there is, otherwise false.</returns>
    public bool HasEmptyNoteBox() => NoteViews.Any(x => x.NoteBox.IsEmpty);
    /// <summary>
    /// Saves all notes to the database.
    /// </summary>
    public void SaveNotes()
    {

        PlayerNotes playerNotes;

        playerNotes = Workflow.Get<PlayerNotesProvider>().GetNotes(this.nickname);
        // Only notes of this filterId are replaced; notes of other filters for the same nickname
        // are kept. Empty boxes are left out by GetNotes.
        playerNotes.Notes.RemoveAll(x => x.FilterId == filterId);
        playerNotes.Notes.AddRange(GetNotes());

        Workflow.Get<PlayerNotesProvider>().SaveNotes(playerNotes);

        // Published after SaveNotes, so listeners get the list as it was passed to the provider.
        Workflow
            .EventAggregator
            .GetEvent<NotesOnStatSaved>()
            .Publish(new NotesSavedEventArgs()
            {
                Player = nickname,
                PlayerNotes = playerNotes,
                FilterId = filterId
            });
    }

    /// <summary>
    /// Gets notes from their ItemsControl.
    /// </summary>
    public IEnumerable<Note> GetNotes() => NoteViews
        .Where(x => !x.NoteBox.IsEmpty)
        .Select(x => x.GetNote());

    /// <summary>
    /// Gets the note view with caret.
    /// </summary>
    /// <returns>Manual note view.</returns>
    public NoteManualView GetNoteViewWithCaret() => NoteViews.FirstOrDefault(x => x.NoteBox.IsFocused);

    /// <summary>
    /// Sets RequiresSave to `true`.
    /// </summary>
    private void NotesEditor_MouseLeave(object sender, MouseButtonEventArgs e) => this.RequiresSave = true;

    /// <summary>
    /// Sets RequiresSave to `true`.
    /// </summary>
    private void NoteBox_LostMouseCapture(object sender, MouseButtonEventArgs e) => this.RequiresSave = true;

    private void InitializeNote(Note n)
    {
        // Background priority lets each note be added in its own dispatcher pass rather than all
        // inside Loaded.
        DispatcherHelper.Invoke(() => {
            var note = n;
            AddNote(note);
        }, DispatcherPriority.Background);
    }

    /// <summary>
    /// Sets RequiresSave to `true`.
    /// </summary>
    private void NoteTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) => this.RequiresSave = true;
}
