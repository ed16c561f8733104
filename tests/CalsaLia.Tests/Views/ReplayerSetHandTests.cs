using System;
using System.IO;
using System.Linq;
using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace CalsaLia.Tests.Views
{
    /// <summary>The replayer's "Set hand": a hand history pasted and replayed.</summary>
    [Collection("Settings")] // sets the settings folder and the program's root folder
    public class ReplayerSetHandTests : IDisposable
    {
        private readonly string previousSettings = SingleFileObject.Directory;
        private readonly string previousRoot = Directories.Root;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-sethand-" + Guid.NewGuid().ToString("N"));

        public ReplayerSetHandTests()
        {
            Directory.CreateDirectory(directory);
            SingleFileObject.Directory = Path.Combine(directory, "Settings");
            Directories.Root = Path.Combine(directory, "Root");

            // the hand's players are processed as regs or fish by their colour markers (the base stats are not loaded here)
            var markers = new ColorMarkersProvider(new ColorMarkersRepository(), new RegHelper());
            Workflow.RegisterInstance<IColorMarkersProvider>(markers);
            var fish = new ConfigColorMarkers().Default().ColorMarkers.First(x => !x.IsReg);
            foreach (var nickname in new[] { "PlayerA", "PlayerB", "Hero" })
                markers.SetMarker(new NicknameRoom { Nickname = nickname, Room = Rooms.PokerStars }, fish);
        }

        public void Dispose()
        {
            Directories.Root = previousRoot;
            SingleFileObject.Directory = previousSettings;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        private const string PastedHand =
            "PokerStars Hand #230000000002:  Hold'em No Limit ($0.01/$0.02 USD) - 2021/11/20 16:20:30 CET [2021/11/20 10:20:30 ET]\n" +
            "Table 'Aalbert II' 6-max Seat #1 is the button\n" +
            "Seat 1: PlayerA ($2.00 in chips)\n" +
            "Seat 2: PlayerB ($2.10 in chips)\n" +
            "Seat 3: Hero ($1.95 in chips)\n" +
            "PlayerB: posts small blind $0.01\n" +
            "Hero: posts big blind $0.02\n" +
            "*** HOLE CARDS ***\n" +
            "Dealt to Hero [Ah Kd]\n" +
            "PlayerA: raises $0.04 to $0.06\n" +
            "PlayerB: folds\n" +
            "Hero: calls $0.04\n" +
            "*** FLOP *** [2c 7s 9h]\n" +
            "Hero: bets $0.20\n" +
            "PlayerA: folds\n" +
            "Uncalled bet ($0.20) returned to Hero\n" +
            "Hero collected $0.13 from pot\n" +
            "*** SUMMARY ***\n" +
            "Total pot $0.13 | Rake $0\n" +
            "Board [2c 7s 9h]\n" +
            "Seat 1: PlayerA (button) folded on the Flop\n" +
            "Seat 2: PlayerB (small blind) folded before Flop\n" +
            "Seat 3: Hero (big blind) collected ($0.13)\n";

        // The dialog's OK gives the hand pasted, which the replayer replays from its first step to its last street,
        // the hero's cards shown as the replayer's toggle says. (The replayer then keeps it as the editor's preview hand,
        // ConfigPopupHudEditor.PreviewedHandHistory, which does not load under Mono.)
        [Fact]
        public void AHandPastedIsAcceptedAndReplayedWithTheHerosCardsShown()
        {
            var dialog = new HandHistoryDialogViewModel { HandHistory = PastedHand };
            string pasted = null;
            dialog.DialogSuccess += () => pasted = dialog.DialogResult;
            dialog.OkCommand.Execute(null);
            Assert.Equal(PastedHand, pasted);

            var showHerosCards = ConfigReplayer.I.ShowHerosCards;
            ConfigReplayer.I.ShowHerosCards = true;
            try
            {
                var hand = Hand.FromHandHistory(pasted);
                var states = ReplayHandStatesHelper.GetStates(hand, hand.HeroPlayer.Nickname);

                Assert.True(states.First().IsFirstState);
                Assert.Equal(Streets.Flop, states.Last().Street);
                Assert.True(states.Last(x => !x.IsFinalState).GetSeatState("Hero").IsCardsVisible);
            }
            finally
            {
                ConfigReplayer.I.ShowHerosCards = showHerosCards;
            }
        }
    }
}
