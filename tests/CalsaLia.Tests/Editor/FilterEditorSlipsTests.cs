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
    /// anything (its OK reads it), and the repository that a new filter made there is saved to. The editor's view models
    /// themselves hold WPF types (the hand strength tab's cells), which Mono can't load.</summary>
    public class FilterEditorSlipsTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own GUID folder under a shared parent, and only that folder is
        /// deleted.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", Guid.NewGuid().ToString("N"));

        public FilterEditorSlipsTests()
        {
            // This is done in the constructor, so it is in place before either test saves or
            // loads.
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
            // Excluding one hand from the preflop range is enough to narrow the filter.
            filter.HandStregth.PreflopRange[0] = false;

            var tab = new PreflopTabViewModel(filter);

            Assert.True(tab.HandDetails.IsDefault);
            Assert.False(tab.IsDefault);
        }

        // two new filters (id 0, as the editor opened on a new filter saves them) get an id each: two files, both load back
        [Fact]
        public void NewFiltersSavedGetAnIdEachAndLoadBackBoth()
        {
            var filters = new Repository<Filter>(new SaveLoadObjectProto(), folder, PathsProvider.GetExtension<Filter>(), folder);
            var first = new Filter { Name = "Custom" };
            var second = new Filter { Name = "Custom" };

            filters.SaveObject(first);
            filters.SaveObject(second);

            // Both filters have the same name, so their distinct ids can't come from the name.
            Assert.DoesNotContain(0, new[] { first.Id, second.Id });
            Assert.NotEqual(first.Id, second.Id);
            // A new repository reads the files from disk, not the first repository's objects in
            // memory.
            var loaded = new Repository<Filter>(new SaveLoadObjectProto(), folder, PathsProvider.GetExtension<Filter>(), folder).Load().ListObjects;
            // Both sides are sorted, so the order in which files are listed doesn't matter.
            Assert.Equal(new[] { first.Id, second.Id }.OrderBy(x => x), loaded.Select(x => x.Id).OrderBy(x => x));
        }
    }

    /// <summary>The main window's licence panel over the licence the server answered.</summary>
    public class LicencePanelTests
    {
        // the product server's stand-in answers an empty licence (its end now): no subscription, not an expired one, so
        // it can be purchased and, the trial over, the free stakes are shown
        [Fact]
        public void AnEmptyLicenceIsNeitherActiveNorExpired()
        {
            var panel = new SubscriptionViewModel(new SubscriptionInfo { IsEmpty = true, DateEnds = DateTime.Now }, DateTime.Now.AddDays(-1));

            Assert.True(panel.IsSubscriptionEmpty);
            Assert.False(panel.IsSubscriptionActive);
            Assert.False(panel.IsSubscriptionExpired);
            Assert.True(panel.PurchaseCommand.CanExecute(null));
            // An empty licence shows NL25 as the limit.
            Assert.Equal("NL25", panel.NLMaxLimitString);
        }

        // a licence that ended is still shown expired, with the stakes it covered
        [Fact]
        public void ALicenceThatEndedIsExpired()
        {
            // NlCashMaxBb of 100 is shown as "NL100".
            var panel = new SubscriptionViewModel(new SubscriptionInfo { DateEnds = DateTime.Now.AddDays(-1), NlCashMaxBb = 100 }, DateTime.Now.AddDays(-1));

            Assert.True(panel.IsSubscriptionExpired);
            // An expired licence can't be purchased from the panel.
            Assert.False(panel.PurchaseCommand.CanExecute(null));
            Assert.Equal("NL100", panel.NLMaxLimitString);
        }
    }
}
