/*
 * Builds a note from optional text and an optional hand view, puts it at the front of the player's
 * notes, saves them, and then publishes QuickNoteAdded with the new note.
 */
using System.Windows;
using System.Windows.Documents;
using static Common.Workflow;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
  public partial class QuickNotesService
  {
    private readonly PlayerNotesProvider m_playerNotesProvider;

    public void AddQuickNote(NicknameRoom player, NoteGroup noteGroup, string text, ParseAndProcess.Hand hand)
    {
      FlowDocument flowDocument = new FlowDocument();

      Paragraph paragraph = new Paragraph();
      flowDocument.Blocks.Add(paragraph);

      if (!string.IsNullOrWhiteSpace(text))
      {
        paragraph.Inlines.Add(new Run(text));
      }

      if (hand != null)
      {
        // The line break is added only when text and a hand are both present, so a hand-only note
        // starts with the hand view.
        if (!string.IsNullOrWhiteSpace(text))
        {
          paragraph.Inlines.Add(new LineBreak());
        }

        paragraph.Inlines.Add(new InlineUIContainer(new HandView(new HandViewProps
        {
          Hand = hand,
          PlayerInFocus = player.Nickname
        })));
      }

      var newNote = new Note
      {
        DateWritten = System.DateTime.Now,
        NoteGroupId = noteGroup.Id,
        NoteGroupName = noteGroup.Title,
        NoteBoxData = new NoteDocumentConverter(player.Nickname).Convert(flowDocument)
      };

      var notes = m_playerNotesProvider.GetNotes(player);
      // Inserting at index 0 keeps the newest note first.
      notes.Notes.Insert(0, newNote);
      m_playerNotesProvider.SaveNotes(notes);

      // The event is published only after SaveNotes returns, so subscribers receive a note that
      // has already been handed to storage.
      EventAggregator.GetEvent<QuickNoteAdded>().Publish(new QuickNoteAddedEventArgs
      {
        NoteGroupId = noteGroup.Id,
        Player = player,
        Note = newNote,
      });
    }

  }
}
