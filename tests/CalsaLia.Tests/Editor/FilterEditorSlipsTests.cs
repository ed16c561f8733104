using System;
using System.IO;
using System.Linq;
using ClientServerCommon;
using Common;
using Xunit;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.FilterEditor;
using ZenreVex.Model;

namespace CalsaLia.Tests.Editor
{
    /// <summary>What the filter editor opened as a dialog rests on: the preflop tab's word on whether the filter narrows
    /// anything (its OK reads it). The editor's view models themselves hold WPF types (the hand strength tab's cells),
    /// which Mono can't load.</summary>
    public class FilterEditorSlipsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", Guid.NewGuid().ToString("N"));

        public FilterEditorSlipsTests()
        {
            Stats.ProtoUnderMono.AddSavedEntities();
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        // a filter that narrows only the preflop range: its hand details are as they come, the tab is not
        [Fact]
        public void APreflopRangeNarrowedAloneMakesThePreflopTabNotDefault()
        {
            var filter = new Filter();
            filter.HandStregth.PreflopRange[0] = false;

            var tab = new PreflopTabViewModel(filter);

            Assert.True(tab.HandDetails.IsDefault);
            Assert.False(tab.IsDefault);
        }
    }
}
