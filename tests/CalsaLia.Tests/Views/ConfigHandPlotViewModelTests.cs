using System;
using System.IO;
using Common;
using Xunit;
using ZenreVex.DataView;

namespace CalsaLia.Tests.Views
{
    [Collection("Settings")]
    public class ConfigHandPlotViewModelTests
    {
        // The hand plot window's options: one changed there is saved and told, so the plot is drawn again with it.
        [Fact]
        public void AnOptionChangedInTheHandPlotIsSavedAndTold()
        {
            // This is a new settings folder per run, so the load below reads only what this test
            // saved.
            SingleFileObject.Directory = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", Guid.NewGuid().ToString("N"));
            var options = new ConfigHandPlotViewModel(ConfigHandPlot.I);
            var told = 0;
            options.Changed += () => told++;

            // The current value is flipped, so the setter always sees a change.
            options.HideNicknames = !ConfigHandPlot.I.HideNicknames;

            Assert.Equal(1, told);
            // A new instance loads from the file, so this checks what was saved and not the shared
            // instance.
            Assert.Equal(options.HideNicknames, new ConfigHandPlot().Load().HideNicknames);
        }
    }
}
