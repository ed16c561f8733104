/*
 * Checks that quick notes survive a trip through files. Notes saved for a group by one repository
 * are found by group id in a fresh repository after LoadAll, and a file there that cannot be
 * parsed is passed over. xUnit makes a new instance of the class for each test, so every test sets
 * its own temporary folder as the static SingleFileObject.Directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Xunit;
using ZenreVex.Model;

namespace CalsaLia.Tests.Common
{
    [Collection("Settings folder")]
    public class KeyValueRepositoryTests : IDisposable
    {
        private readonly string previousDirectory = SingleFileObject.Directory;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-repository-" + Guid.NewGuid().ToString("N"));

        public KeyValueRepositoryTests()
        {
            SingleFileObject.Directory = directory;
        }

        /// <summary>
        /// Restores the shared static directory before deleting the folder, so later tests don't
        /// point at a folder that no longer exists.
        /// </summary>
        public void Dispose()
        {
            SingleFileObject.Directory = previousDirectory;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        [Fact]
        public void QuickNotesSavedForAGroupAreFoundByTheGroupAfterLoading()
        {
            var group = Guid.NewGuid();
            // Saving through one instance and reading through another makes the lookup come from
            // disk, not from memory.
            new QuickNotesRepository().Save(new NoteGroupQuickNotes
            {
                GroupId = group,
                QuickNotes = new List<QuickNote> { new QuickNote { Text = "calls wide", NoteGroupId = 4 } }
            });

            var repository = new QuickNotesRepository();
            repository.LoadAll();

            Assert.Equal("calls wide", repository.Get(group).QuickNotes[0].Text);
            // A group id that was never saved gives null rather than throwing.
            Assert.Null(repository.Get(Guid.NewGuid()));
            Assert.Single(repository.Values);
        }

        [Fact]
        public void AnUnreadableFileIsSkipped()
        {
            var repository = new QuickNotesRepository();
            Directory.CreateDirectory(repository.Directory);
            // A file that is not JSON sits beside the saved one. The single value loaded shows
            // that LoadAll skipped it and did not fail.
            File.WriteAllText(Path.Combine(repository.Directory, "broken.json"), "{ not json");
            repository.Save(new NoteGroupQuickNotes { GroupId = Guid.NewGuid(), QuickNotes = new List<QuickNote>() });

            var loaded = new QuickNotesRepository();
            loaded.LoadAll();

            Assert.Single(loaded.Values);
        }
    }
}
