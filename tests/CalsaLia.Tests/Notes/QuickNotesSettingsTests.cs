using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Xunit;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace CalsaLia.Tests.Notes
{
    [Collection("Settings")] // sets the settings directory, where the quick notes are kept
    public class QuickNotesSettingsTests : IDisposable
    {
        /// <summary>
        /// SingleFileObject.Directory is static; Dispose puts it back for the other tests of the
        /// Settings collection.
        /// </summary>
        private readonly string previousDirectory = SingleFileObject.Directory;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-quicknotes-" + Guid.NewGuid().ToString("N"));

        public QuickNotesSettingsTests()
        {
            SingleFileObject.Directory = directory;
        }

        public void Dispose()
        {
            SingleFileObject.Directory = previousDirectory;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        // the quick notes of a group saved in its settings window are told of, so that the group's quick note menus
        // show them (QuickNoteMenu.OnQuickNotesChanged); the empty ones are dropped
        [Fact]
        public void TheQuickNotesSavedForAGroupAreToldOfToItsMenus()
        {
            // The repository is registered before Save, which must store the group in it (see
            // Assert.Same below).
            Workflow.RegisterInstance(new QuickNotesRepository());
            var group = Guid.NewGuid();
            var settings = new QuickNotesSettingsViewModel(new NoteGroupQuickNotes
            {
                GroupId = group,
                QuickNotes = new List<QuickNote> { new QuickNote { Text = "limps weak aces" }, new QuickNote { Text = " " } }
            });
            NoteGroupQuickNotes told = null;
            Action<NoteGroupQuickNotes> onChanged = x => told = x;
            // The subscription is made before Save, so the event raised by Save is caught.
            Workflow.EventAggregator.GetEvent<QuickNotesChanged>().Subscribe(onChanged);

            settings.Save();

            Assert.Equal(group, told.GroupId);
            Assert.Equal("limps weak aces", Assert.Single(told.QuickNotes).Text);
            // The object sent with the event is the same one the repository holds.
            Assert.Same(told, Workflow.Get<QuickNotesRepository>().Get(group));
        }
    }
}
