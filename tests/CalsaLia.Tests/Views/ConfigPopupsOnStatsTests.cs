using System;
using System.IO;
using Common;
using Xunit;
using ZenreVex.DataView;

namespace CalsaLia.Tests.Views
{
    [Collection("Settings")]
    public class ConfigPopupsOnStatsTests
    {
        // The stat popups keep which of their sections are open (boards, bet sizings) in this config, each in its own field.
        [Fact]
        public void TheOpenSectionsOfTheStatPopupsAreKeptApart()
        {
            // A new folder is used, so no earlier run's file is read back.
            SingleFileObject.Directory = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", Guid.NewGuid().ToString("N"));
            // The two fields get different values, so one written into the other's place fails a
            // check below.
            Assert.True(new ConfigPopupsOnStats { IsBoardsExpanded = true, IsBetSizingsExpanded = false }.Save());

            var loaded = new ConfigPopupsOnStats().Load();

            Assert.True(loaded.IsBoardsExpanded);
            Assert.False(loaded.IsBetSizingsExpanded);
        }
    }
}
