using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Xunit;
using ZenreVex.Database;

namespace CalsaLia.Tests.Database
{
    // What the main window's players list (PlayersListViewModel) rests on: its filters kept in ConfigPlayersList, and the
    // word of the base stats loaded in the background, which it waits for to fill itself.
    [Collection("Settings")] // tests that set the settings directory, ConfigDbServer or ConnectionProvider run one at a time
    public class PlayersListTests : IDisposable
    {
        private readonly string previousDirectory = SingleFileObject.Directory;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-config-" + Guid.NewGuid().ToString("N"));

        public PlayersListTests()
        {
            // The constructor points the settings at an empty directory, so the first Load sees
            // nothing saved.
            SingleFileObject.Directory = directory;
        }

        public void Dispose()
        {
            SingleFileObject.Directory = previousDirectory;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        // Nothing saved, the filters let every player through; a filter saved is read back as saved.
        [Fact]
        public void TheFiltersLetEveryPlayerThroughUntilOneIsSaved()
        {
            var fresh = new ConfigPlayersList().Load();
            Assert.True(fresh.PlayersCashFilter.IsDefault());
            Assert.True(fresh.PlayersTournamentsFilter.IsDefault());

            // The range runs from 100 to infinity, meaning at least 100 hands.
            fresh.PlayersCashFilter.HandsRange = new ZenreVex.Common.Range(100, double.PositiveInfinity);
            Assert.True(fresh.Save());
            var loaded = new ConfigPlayersList().Load();

            Assert.False(loaded.PlayersCashFilter.IsDefault());
            Assert.Equal(100, loaded.PlayersCashFilter.HandsRange.Left);
            // Saving the cash filter must leave the tournaments filter as it was.
            Assert.True(loaded.PlayersTournamentsFilter.IsDefault());
        }

        [Fact]
        public void TheBaseStatsTellThePlayersListOnceTheyAreLoaded()
        {
            var repository = new PlayersBaseStatsRepository();
            var loadedWhenTold = new List<bool>();
            // This records IsLoaded at the moment the event arrives, to show the flag is set
            // before the event is published.
            Action<int> onLoaded = _ => loadedWhenTold.Add(repository.IsLoaded);
            Workflow.EventAggregator.GetEvent<PlayerBaseStatsLoaded>().Subscribe(onLoaded);

            repository.Load();
            // Unsubscribing stops later publishes of the event from adding to this list. The use
            // here also keeps onLoaded reachable through Load.
            Workflow.EventAggregator.GetEvent<PlayerBaseStatsLoaded>().Unsubscribe(onLoaded);

            // Exactly one event, published within Load, with IsLoaded already true when it
            // arrived.
            Assert.Equal(new[] { true }, loadedWhenTold);
        }
    }
}
