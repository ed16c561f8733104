/*
 * Declares Prism aggregator event types and the payload classes some of them carry. Each event is
 * a typed channel that code publishes and subscribes to through the event aggregator, so
 * subscribers pick an event by its type.
 */
using System;
using Microsoft.Practices.Prism.Events;
using ZenreVex.DataModel;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class UserNotedHand : CompositePresentationEvent<HandNotedEventArgs> { }

    public class NotesOnStatSaved : CompositePresentationEvent<NotesSavedEventArgs> { }

    public class QuickNoteAdded : CompositePresentationEvent<QuickNoteAddedEventArgs> { }

    /// <summary>Published with a note group's quick notes once they are saved (QuickNotesSettingsViewModel.Save).</summary>
    public class QuickNotesChanged : CompositePresentationEvent<Model.NoteGroupQuickNotes> { }

    public class PlayerNotesSaved : CompositePresentationEvent<PlayerNotes> { }

    public class UncheckedHandsCountChanged : CompositePresentationEvent<UncheckedHandsCountChangedEventArgs> { }

    /// <summary>
    /// Payload for NotesOnStatSaved: the player and their notes, plus the tag, filter and note
    /// group ids involved.
    /// </summary>
    public class NotesSavedEventArgs
    {
        public NicknameRoom Player;
        public PlayerNotes PlayerNotes;
        public Guid TagGuid;
        public int FilterId;
        public int NoteGroupId;
    }

    /// <summary>
    /// Payload for QuickNoteAdded; here the note group is a Guid, unlike the int NoteGroupId in
    /// NotesSavedEventArgs.
    /// </summary>
    public class QuickNoteAddedEventArgs
    {
        public Guid NoteGroupId;
        public NicknameRoom Player;
        public Note Note;
    }

    public class ReportFilterFileInfoChanged : CompositePresentationEvent<ReportFilterFileInfo> { }

    public class CashSessionRefreshed : CompositePresentationEvent<CashSessionViewModel> { }

    public class TournamentSessionRefreshed : CompositePresentationEvent<TournamentSessionViewModel> { }

}
