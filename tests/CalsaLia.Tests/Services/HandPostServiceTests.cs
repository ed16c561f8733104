using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using HandSiteStandIn;
using Xunit;
using ZenreVex.DataView;

namespace CalsaLia.Tests.Services
{
    public class HandPostServiceTests : IDisposable
    {
        private readonly HandSite site = new HandSite(0);

        // The program's setting of the hand-sharing site, handsite.txt, pointed at the stand-in on this machine.
        public HandPostServiceTests()
        {
            File.WriteAllText("handsite.txt", site.Address);
        }

        public void Dispose()
        {
            site.Dispose();
            // Removed so the setting does not outlive the test.
            File.Delete("handsite.txt");
        }

        // "Get link": each hand posted comes back as a link of its own, whose page gives that hand.
        [Fact]
        public async Task EachHandPostedGetsTheLinkOfItsOwnHand()
        {
            // The hands differ in number, currency and cards, and keep carriage-return line ends,
            // which the downloads must return unchanged.
            const string first =
                "PokerStars Hand #230000000001:  Hold'em No Limit (€0.01/€0.02 EUR) - 2021/11/20 16:15:30 CET\r\n" +
                "Table 'Aalbert II' 6-max Seat #1 is the button\r\n" +
                "Dealt to Hero [Ah Kd]\r\n";
            const string second =
                "PokerStars Hand #230000000002:  Hold'em No Limit ($0.01/$0.02 USD) - 2021/11/20 16:16:02 CET\r\n" +
                "Table 'Aalbert II' 6-max Seat #2 is the button\r\n" +
                "Dealt to Hero [7c 7d]\r\n";

            string firstLink = await HandPostService.Post(first);
            string secondLink = await HandPostService.Post(second);

            Assert.NotEqual(firstLink, secondLink);
            // UTF-8 decoding so the euro signs of the first hand compare equal.
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                Assert.Equal(first, web.DownloadString(firstLink));
                Assert.Equal(second, web.DownloadString(secondLink));
            }
        }
    }
}
