/*
 * Checks ObjectCopierHelper, which gives a copier for a type or null when it has no copier for it.
 */
using System.Collections.Generic;
using Common;
using Common.ObjectCopier;
using Xunit;
using ZenreVex.Model;

namespace CalsaLia.Tests.Common
{
    public class ObjectCopierTests
    {
        [Fact]
        public void APasteCopiesTheListItemsThroughTheCopierOfTheirType()
        {
            // Asked for the list type, the copier clones a single CellBackground, the item type.
            var copier = ObjectCopierHelper.GetCopier(typeof(List<CellBackground>));
            var source = new CellBackground { Background = "#123456" };

            var copy = copier.Clone(source);
            // Changing the clone leaves the source at "#123456", so Clone made a separate object.
            copy.Background = "#654321";

            Assert.Equal("#123456", source.Background);
            Assert.False(copy.IsDefault());
            Assert.True(CellBackground.Default.CloneByProto().IsDefault());
        }

        [Fact]
        public void ATypeWithoutAContractHasNoCopier()
        {
            Assert.Null(ObjectCopierHelper.GetCopier(typeof(System.IO.Stream)));
        }
    }
}
