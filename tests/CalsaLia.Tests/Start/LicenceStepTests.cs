/*
 * Runs the loader's trial path against a local product server. The constructor points servers.txt
 * at the server's port. The test then builds and registers an encrypted sender, requests a key and
 * then the trial answer, and stores the answer and the sender's decryptor in LicenseProvider. The
 * decoded trial is inactive, and LicenseProvider.Hits is checked with and without it at two
 * stakes. Dispose clears each static the test set and deletes servers.txt, so tests that follow
 * see neither this server nor this trial.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using ClientServerCommon;
using Common;
using Gurock.SmartInspect;
using ProductServerStandIn;
using Xunit;
using ZenreVex;
using ZenreVex.ParseAndProcess;

namespace CalsaLia.Tests.Start
{
    // The loader's licence step without a serial key: the trial the server answers is what the HUD and the import check.
    public class LicenceStepTests : IDisposable
    {
        /// <summary>
        /// A two-seat hand where the small blind folds to Hero's big blind; NewHand fills in $SB
        /// and $BB, so one history serves any stakes.
        /// </summary>
        private const string HandHistory =
            "PokerStars Hand #230000000001:  Hold'em No Limit ($SB/$BB USD) - 2021/11/20 16:15:30 CET [2021/11/20 10:15:30 ET]\n" +
            "Table 'Aalbert II' 6-max Seat #1 is the button\n" +
            "Seat 1: PlayerA ($200 in chips)\n" +
            "Seat 2: Hero ($200 in chips)\n" +
            "PlayerA: posts small blind $SB\n" +
            "Hero: posts big blind $BB\n" +
            "*** HOLE CARDS ***\n" +
            "Dealt to Hero [Ah Kd]\n" +
            "PlayerA: folds\n" +
            "Uncalled bet ($SB) returned to Hero\n" +
            "Hero collected $BB from pot\n" +
            "*** SUMMARY ***\n" +
            "Total pot $BB | Rake $0\n" +
            "Seat 1: PlayerA (button) (small blind) folded before Flop\n" +
            "Seat 2: Hero (big blind) collected ($BB)\n";

        /// <summary>
        /// Built with 0 as its port; the constructor writes whatever Port then reports into
        /// servers.txt.
        /// </summary>
        private readonly ProductServer server = new ProductServer(0);

        public LicenceStepTests()
        {
            File.WriteAllText("servers.txt", $"127.0.0.1:{server.Port}");
            ServersProvider.ServerInfo = null;
        }

        public void Dispose()
        {
            LicenseProvider.TrialInfoAnswer = null;
            LicenseProvider.Decryptor = null;
            Workflow.RegisterInstance<IEncryptedMessageSender>(null);
            server.Dispose();
            File.Delete("servers.txt");
            ServersProvider.ServerInfo = null;
        }

        /// <summary>
        /// Each placeholder becomes a dollar sign followed by the amount: NewHand("0.50", "1")
        /// gives blinds of $0.50/$1 and Hero collecting $1.
        /// </summary>
        private static Hand NewHand(string sb, string bb) =>
            Hand.FromHandHistoryUnprocessed(new StringBuilder(HandHistory.Replace("$SB", "$" + sb).Replace("$BB", "$" + bb)));

        [Fact]
        public async Task TheTrialTheServerRefusesProhibitsStatisticsAboveTheFreeStakes()
        {
            // as LicenseModule makes the sender and registers it
            var sender = new EncryptedMessageSender(
                new MessageSenderClient(ServersProvider.ServerInfo.ServerIp, ServersProvider.ServerInfo.Port, 10000),
                new Session(new SmartInspect("CalsaLia.Tests"), "Network"),
                new ClientPacketHeader("fingerprint", null, null, Environment.MachineName, null, ClientVersionInfo.Parse("3.2.1.177")),
                null);
            Workflow.RegisterInstance<IEncryptedMessageSender>(sender);

            // as Loader.LoadAsync does when there is no serial key
            Task loaded = Task.Run(async () =>
            {
                // Same order as the loader: the key request completes before the trial request,
                // and the decryptor is taken after both, for TrialInfo to read the answer with.
                await sender.RequestKeyUntilConnectedAsync(null);
                LicenseProvider.TrialInfoAnswer = await sender.RequestUntilConnectedAsync<TrialInfoAnswer>(new TrialInfoRequest(), null);
                LicenseProvider.Decryptor = sender.Decryptor;
            });
            // WhenAny returns whichever task finishes first, so this fails when the 60-second
            // delay wins instead of letting the test hang; awaiting loaded afterwards rethrows any
            // exception it ended with.
            Assert.Same(loaded, await Task.WhenAny(loaded, Task.Delay(TimeSpan.FromSeconds(60))));
            await loaded;

            TrialInfo trial = LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor);
            Assert.False(trial.IsActive);

            Hand micro = NewHand("0.01", "0.02");
            Hand high = NewHand("0.50", "1");
            Assert.Equal(1, high.BBAmount, 6);

            // the HUD shows no statistics on any table
            Assert.False(LicenseProvider.Hits(micro));
            Assert.False(LicenseProvider.Hits(high));
            // the import builds statistics of the free stakes only
            Assert.True(LicenseProvider.Hits(micro, trial, null));
            Assert.False(LicenseProvider.Hits(high, trial, null));
        }
    }
}
