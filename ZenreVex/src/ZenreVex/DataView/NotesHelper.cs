/*
 * Helpers for notes. One turns optional text and an optional hand into note box data by composing
 * a flow document and passing it through a converter made for the hero name. The other lazily
 * streams the notes a container should show, matching first by group id and then, outside the
 * editor's preview, by group name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class NotesHelper
    {
        public static NoteBoxData CreateNoteBoxData(string text, ZenreVex.ParseAndProcess.Hand hand, string heroname)
        {
            // The document holds a single paragraph with the text first and the hand view after
            // it, so when both are null the converter gets an empty paragraph.
            FlowDocument flowDocument = new FlowDocument();
            Paragraph paragraph = new Paragraph();
            flowDocument.Blocks.Add(paragraph);

            if (text != null)
            {
                paragraph.Inlines.Add(new Run(text));
            }

            if (hand != null)
            {
                // The line break is added only when text comes before the hand, so a note with
                // just a hand does not start with an empty line.
                if (text != null)
                {
                    paragraph.Inlines.Add(new LineBreak());
                }

                var handView = new HandView(hand, heroname);
                paragraph.Inlines.Add(new InlineUIContainer(handView));
            }

            var converter = new NoteDocumentConverter(heroname);
            return converter.Convert(flowDocument);
        }

        public static IEnumerable<Note> GetNotesToShow(string noteGroupName, Guid noteGroupId, List<Note> notes, StatisticsViewContext context)
        {
            // The containers of both profiles are looked up only when a note first matches by name
            // but not by id, then cached for the rest of the enumeration.
            List<NotesContainer> containers = null;

            //Skip notes with filter
            foreach (var note in notes.Where(x => x.FilterId == 0))
            {
                //Show notes associated with our note group
                if (note.NoteGroupId == noteGroupId)
                {
                    yield return note;
                    continue;
                }

                // In the editor's preview, notes that match only by name are skipped, and only id
                // matches are shown.
                if (note.NoteGroupName != noteGroupName || context.IsEditorsPreview)
                    continue;

                //Show notes with our group name that no container of the profiles holds
                if (containers == null)
                {
                    containers = context.PopupProfile.Popup.GetAllNotesContainers()
                        .Union(context.HudProfile?.Popup.GetAllNotesContainers() ?? new List<NotesContainer>()).ToList();
                }

                // Example: a note with our group name whose group id belongs to some container in
                // either profile is skipped, because that container shows it. A note with our name
                // and an id that no container has is shown here.
                if (containers.All(x => x.Id != note.NoteGroupId))
                {
                    yield return note;
                }
            }
        }

    }
}
