using Xunit;
using ZenreVex.Database.Services;

namespace CalsaLia.Tests.Data
{
    public class ImportMemoryLimitPolicyTests
    {
        // The stats building saves its caches when the program uses more than it may, or more than the memory the
        // machine has left allows: the less is left, the less the program may use.
        [Theory]
        [InlineData(16000f, 7900f, false)]
        [InlineData(16000f, 8100f, true)]
        [InlineData(450f, 1400f, false)]
        [InlineData(450f, 1600f, true)]
        [InlineData(2500f, 6100f, true)]
        [InlineData(3500f, 5500f, false)]
        [InlineData(150f, 10f, true)]
        public void TheLimitFollowsTheMemoryLeft(float availableMb, float usedMb, bool outOfLimit)
        {
            // With 8000 MB allowed: 16000 MB left keeps the limit at 8000 (7900 is in, 8100 is
            // out). 450 MB left lowers it to between 1400 and 1600. 150 MB left puts even 10 MB
            // out.
            Assert.Equal(outOfLimit, new ImportMemoryLimitPolicy(8000).IsOutOfMemoryLimit(availableMb, usedMb));
        }
    }
}
