using System;
using System.IO;
using Common;
using Common.CompositeEvents;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Import;

namespace CalsaLia.Tests.Common
{
    [Collection("Settings folder")]
    public class SingleFileObjectTests : IDisposable
    {
        private readonly string previousDirectory = SingleFileObject.Directory;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-config-" + Guid.NewGuid().ToString("N"));

        public SingleFileObjectTests()
        {
            SingleFileObject.Directory = directory;
        }

        public void Dispose()
        {
            SingleFileObject.Directory = previousDirectory;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        [Fact]
        public void AProtoContractConfigSavedIsLoadedBackAndTheSaveIsPublished()
        {
            ConfigImport published = null;
            Action<ConfigImport> handler = x => published = x;
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigImport>>().Subscribe(handler);
            var config = new ConfigImport { LastMonthsToImport = 7, LastImportDirectory = @"D:\hands" };

            Assert.True(config.Save());
            var loaded = new ConfigImport().Load();

            Assert.Equal(7, loaded.LastMonthsToImport);
            Assert.Equal(@"D:\hands", loaded.LastImportDirectory);
            Assert.Same(config, published);
            GC.KeepAlive(handler);
        }

        [Fact]
        public void ASerializableConfigSavedIsLoadedBack()
        {
            var start = new DateTime(2020, 5, 1);
            new ConfigCustomOptions { IPokerAmountWonExcludesReturnedBetStartDate = start }.Save();

            var loaded = new ConfigCustomOptions().Load();

            Assert.Equal(start, loaded.IPokerAmountWonExcludesReturnedBetStartDate);
            Assert.Null(loaded.IPokerAmountWonExcludesReturnedBetEndDate);
        }

        [Fact]
        public void WithoutAFileOrWithABrokenOneLoadKeepsTheDefaults()
        {
            var defaults = new ConfigImport { LastMonthsToImport = 3 };
            Assert.Same(defaults, defaults.Load());

            Directory.CreateDirectory(directory);
            File.WriteAllBytes(defaults.Path, new byte[] { 0xFF, 0xFF, 0xFF });

            Assert.Same(defaults, defaults.Load());
        }

        [Fact]
        public void WindowPlacementsAreKeptByWindowTitle()
        {
            var positions = new ZenreVex.Common.ConfigWindowsPositions();
            positions.SetPlacement("Reports", "10,20,800,600");
            positions.SetPlacement("Replayer", "0,0,640,480");
            positions.SetPlacement("Reports", "30,40,800,600");
            positions.Save();

            var loaded = new ZenreVex.Common.ConfigWindowsPositions().Load();

            Assert.Equal("30,40,800,600", loaded.GetPlacement("Reports"));
            Assert.Equal("0,0,640,480", loaded.GetPlacement("Replayer"));
            Assert.Null(loaded.GetPlacement("Editor"));
        }

        [Fact]
        public void CloneIsADeepCopy()
        {
            var config = new ConfigImport { LastMonthsToImport = 2, LastImportDirectory = "a" };

            var clone = config.Clone();
            clone.LastMonthsToImport = 9;

            Assert.NotSame(config, clone);
            Assert.Equal("a", clone.LastImportDirectory);
            Assert.Equal(2, config.LastMonthsToImport);
        }
    }
}
