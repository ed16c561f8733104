using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Notes
{
    [Collection("Settings")] // sets the program's root folder, where the notes are kept
    public class PlayerNotesTests : IDisposable
    {
        /// <summary>
        /// Root is static; it is put back in Dispose, and the Settings collection keeps tests that
        /// share it from running together.
        /// </summary>
        private readonly string previousRoot = Directories.Root;
        /// <summary>
        /// xUnit builds one instance per test, so each test gets a fresh temp folder of its own.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-notes-" + Guid.NewGuid().ToString("N"));
        private readonly NicknameRoom player = new NicknameRoom { Nickname = "Villain 1", Room = Rooms.PokerStars };

        public PlayerNotesTests()
        {
            Directory.CreateDirectory(directory);
            // Root sits inside the temp folder, so Dispose deletes everything the notes wrote.
            Directories.Root = Path.Combine(directory, "Root");
        }

        public void Dispose()
        {
            Directories.Root = previousRoot;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        private static Note TextNote(string text)
        {
            return new Note
            {
                Id = Guid.NewGuid(),
                NoteGroupName = "Preflop notes",
                DateWritten = new DateTime(2026, 12, 1, 20, 0, 0),
                NoteBoxData = new NoteBoxData { DocumentsXaml = text, NotedHands = new List<NotedHand>() }
            };
        }

        // The notes' job as the notes window and the HUD's popup do it: the player's notes are asked of the provider,
        // a note is added and saved; the program started again reads it back from its file.
        [Fact]
        public void ANoteSavedForAPlayerIsReadBackAfterARestart()
        {
            var provider = new PlayerNotesProvider();
            Assert.False(provider.HasNotes(player));
            var notes = provider.GetNotes(player);
            Assert.Empty(notes.Notes);

            notes.Notes.Insert(0, TextNote("3-bets light from the button"));
            provider.SaveNotes(notes);

            // A second provider has nothing held in memory, so it reads the saved file.
            var restarted = new PlayerNotesProvider();
            Assert.True(restarted.HasNotes(player));
            var read = restarted.GetNotes(player);
            Assert.Equal(player, read.Player);
            Assert.Equal("3-bets light from the button", Assert.Single(read.Notes).NoteBoxData.DocumentsXaml);
            // The same nickname in another room is another player and has no notes.
            Assert.False(restarted.HasNotes(new NicknameRoom { Nickname = "Villain 1", Room = Rooms.PartyPoker }));
        }

        // Notes left with no text are not kept: their file goes, and the player has no notes any more.
        [Fact]
        public void NotesEmptiedOfTextRemoveThePlayersFile()
        {
            var provider = new PlayerNotesProvider();
            var notes = provider.GetNotes(player);
            notes.Notes.Add(TextNote("limps a lot"));
            provider.SaveNotes(notes);

            // Text of whitespace alone counts as no text.
            notes.Notes[0].NoteBoxData.DocumentsXaml = " ";
            provider.SaveNotes(notes);

            Assert.False(File.Exists(new PlayerNotesSaveLoad().GetPath(player)));
            // Both a fresh provider and the one that saved report no notes; what the saving
            // provider held is dropped too.
            Assert.False(new PlayerNotesProvider().HasNotes(player));
            Assert.False(provider.HasNotes(player));
        }

        // A note kept only on a stat (its filter) does not make the player's notes icon show.
        [Fact]
        public void NotesOnStatsOnlyAreNotThePlayersNotes()
        {
            var provider = new PlayerNotesProvider();
            var notes = provider.GetNotes(player);
            var onStat = TextNote("folds to 3-bets");
            // A FilterId marks a note as kept on a stat.
            onStat.FilterId = 12;
            notes.Notes.Add(onStat);
            provider.SaveNotes(notes);

            Assert.False(new PlayerNotesProvider().HasNotes(player));
            // The stat note is still saved and read back with its filter; only HasNotes leaves it
            // out.
            Assert.Equal(12, new PlayerNotesProvider().GetNotes(player).Notes[0].FilterId);
        }

        // Each note made has an Id of its own, kept through a restart: the notes window puts the player's notes back
        // by their Ids (SaveNotesInWindowHelper), so that a note saved again replaces itself and no other.
        [Fact]
        public void EachNoteMadeKeepsAnIdOfItsOwn()
        {
            var provider = new PlayerNotesProvider();
            var notes = provider.GetNotes(player);
            // No Id is set here, yet the two notes end up with different Ids that are the same in
            // memory and in the file.
            notes.Notes.Add(new Note { NoteGroupName = "Preflop notes", NoteBoxData = new NoteBoxData { DocumentsXaml = "opens wide", NotedHands = new List<NotedHand>() } });
            notes.Notes.Add(new Note { FilterId = 12, NoteBoxData = new NoteBoxData { DocumentsXaml = "folds to 3-bets", NotedHands = new List<NotedHand>() } });
            provider.SaveNotes(notes);

            var read = new PlayerNotesProvider().GetNotes(player).Notes;
            Assert.Equal(notes.Notes.Select(x => x.Id), read.Select(x => x.Id));
            Assert.NotEqual(read[0].Id, read[1].Id);
        }
    }
}
