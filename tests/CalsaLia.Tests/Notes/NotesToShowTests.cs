using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace CalsaLia.Tests.Notes
{
    /// <summary>The player's notes a notes container of a popup shows (NotesContainerViewLogical, the notes window).</summary>
    public class NotesToShowTests
    {
        // A container shows its group's notes, and the notes of a group of the same title that no container of the
        // profiles holds; a note of the other container of that title stays in that one. The containers were compared
        // with the note's own Id, which no container has, so the other container's notes showed in both.
        [Fact]
        public void ANoteOfAnotherContainerOfTheSameTitleIsNotShown()
        {
            var ours = new NotesContainer { Id = Guid.NewGuid(), NoteGroupTitle = "Preflop notes" };
            var other = new NotesContainer { Id = Guid.NewGuid(), NoteGroupTitle = "Preflop notes" };
            // Both containers are on the popup's page, so both are containers of the profiles and
            // have the same title.
            var popup = new Popup(new[] { new StatPage { StatPageItems = { new StatPageItem(ours), new StatPageItem(other) } } });
            var context = new StatisticsViewContext { PopupProfile = new PopupProfile { Popup = popup } };
            // A note names its group by Id and by name; the name matches the containers' title.
            Note Written(Guid group) => new Note { NoteGroupId = group, NoteGroupName = "Preflop notes" };
            var inOurs = Written(ours.Id);
            var inOther = Written(other.Id);
            // This group Id is not held by any container, so its note falls to a container of the
            // same title.
            var ofAGroupGone = Written(Guid.NewGuid());

            var shown = NotesHelper.GetNotesToShow(ours.NoteGroupTitle, ours.Id, new List<Note> { inOurs, inOther, ofAGroupGone }, context).ToList();

            Assert.Equal(new[] { inOurs, ofAGroupGone }, shown);
        }
    }
}
