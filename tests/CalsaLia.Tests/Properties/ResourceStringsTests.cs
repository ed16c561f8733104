using Xunit;

namespace CalsaLia.Tests.Properties
{
    public class ResourceStringsTests
    {
        /// <summary>
        /// Read through the resource class the program itself uses, so the text is checked as the
        /// program gets it.
        /// </summary>
        [Fact]
        public void RangeResearchProgressTextResolvesFromTheEmbeddedResource()
        {
            // The range research build shows "{found}/{total} players found" (RangeReportBuildObserver).
            Assert.Equal("players found", ZenreVex.Properties.RangeResearch.PlayersFound);
        }
    }
}
