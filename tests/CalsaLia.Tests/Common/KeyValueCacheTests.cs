/*
 * Checks how KeyValueCache uses its loader: a loaded item is kept until Clear, a null from the
 * loader is not kept, an added item is returned without loading, and a cache built with no loader
 * throws on a miss.
 */
using System;
using System.Collections.Generic;
using Common;
using Xunit;

namespace CalsaLia.Tests.Common
{
    public class KeyValueCacheTests
    {
        /// <summary>
        /// Records each key it is asked for; a negative key gives null, any other gives "item" and
        /// the key, so 3 gives "item3".
        /// </summary>
        private class CountingLoader : IItemLoader<int, string>
        {
            public readonly List<int> Loaded = new List<int>();

            public string LoadItem(int key)
            {
                Loaded.Add(key);
                return key < 0 ? null : "item" + key;
            }
        }

        [Fact]
        public void AnItemIsLoadedOnceAndThenTakenFromTheCache()
        {
            var loader = new CountingLoader();
            var cache = new KeyValueCache<int, string>(loader);

            Assert.Equal("item3", cache.GetItem(3));
            Assert.Equal("item3", cache.GetItem(3));
            Assert.Equal(new[] { 3 }, loader.Loaded);

            cache.Clear();
            cache.GetItem(3);
            Assert.Equal(new[] { 3, 3 }, loader.Loaded);
        }

        [Fact]
        public void AMissingItemIsAskedForAgainUntilOneIsAdded()
        {
            var loader = new CountingLoader();
            var cache = new KeyValueCache<int, string>(loader);

            // Both calls reach the loader, so Loaded ends as -1, -1: the null from the first call
            // was not stored.
            Assert.Null(cache.GetItem(-1));
            Assert.Null(cache.GetItem(-1));
            cache.AddToCache(-1, "added");

            Assert.Equal("added", cache.GetItem(-1));
            Assert.Equal(new[] { -1, -1 }, loader.Loaded);
        }

        [Fact]
        public void WithoutALoaderACacheMissThrows()
        {
            Assert.Throws<InvalidOperationException>(() => new KeyValueCache<int, string>().GetItem(1));
        }
    }
}
