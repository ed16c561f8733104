/*
 * Checks that SyncObservableCollection mirrors an ObservableCollection through a converter,
 * applying insert, remove, replace, move and clear at the same positions.
 */
using System.Collections.ObjectModel;
using Common;
using Xunit;
using ZenreVex.Common.Infrastructure;

namespace CalsaLia.Tests.ZenreVexCommon
{
    public class SyncObservableCollectionTests
    {
        [Fact]
        public void ConvertedItemsFollowTheSourceInPlace()
        {
            var source = new ObservableCollection<int> { 1, 2 };
            var synced = new SyncObservableCollection<int, string>(source, new Converter<int, string>(x => "#" + x));
            Assert.Equal(new[] { "#1", "#2" }, synced);

            // [1, 2] with 5 inserted at index 1 gives [1, 5, 2], and removing index 0 leaves [5,
            // 2].
            source.Insert(1, 5);
            source.RemoveAt(0);
            Assert.Equal(new[] { "#5", "#2" }, synced);

            // Replacing gives [7, 2] and the move gives [2, 7].
            source[0] = 7;
            source.Move(0, 1);
            Assert.Equal(new[] { "#2", "#7" }, synced);

            source.Clear();
            Assert.Empty(synced);
        }
    }
}
