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
        /// <summary>
        /// The settings folder and the root are static and shared by other classes. They are kept
        /// here and put back in Dispose.
        /// </summary>
        private readonly string previousSettings = SingleFileObject.Directory;
        private readonly string previousRoot = Directories.Root;
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-sethand-" + Guid.NewGuid().ToString("N"));

        public ReplayerSetHandTests()
        {
            Directory.CreateDirectory(directory);
            SingleFileObject.Directory = Path.Combine(directory, "Settings");
            Directories.Root = Path.Combine(directory, "Root");

            // the hand's players are processed as regs or fish by their colour markers (the base stats are not loaded here)
            var markers = new ColorMarkersProvider(new ColorMarkersRepository(), new RegHelper());
            Workflow.RegisterInstance<IColorMarkersProvider>(markers);
            // The first default marker that is not a reg serves as the fish marker for all three
            // players.
            var fish = new ConfigColorMarkers().Default().ColorMarkers.First(x => !x.IsReg);
            foreach (var nickname in new[] { "PlayerA", "PlayerB", "Hero" })
                markers.SetMarker(new NicknameRoom { Nickname = nickname, Room = Rooms.PokerStars }, fish);
        }

        public void Dispose()
        {
            // The static folders are restored before the temporary folder is deleted with all its
            // contents.
            Directories.Root = previousRoot;
            SingleFileObject.Directory = previousSettings;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        private const string PastedHand = Services.ServicesTests.CashHand;

        // The dialog's OK gives the hand pasted, which the replayer replays from its first step to its last street,
        // the hero's cards shown as the replayer's toggle says. (The replayer then keeps it as the editor's preview hand,
        // ConfigPopupHudEditor.PreviewedHandHistory, which does not load under Mono.)
        [Fact]
        public void AHandPastedIsAcceptedAndReplayedWithTheHerosCardsShown()
        {
            var dialog = new HandHistoryDialogViewModel { HandHistory = PastedHand };
            string pasted = null;
            dialog.DialogSuccess += () => pasted = dialog.DialogResult;
            // OK raises DialogSuccess, and the handler reads DialogResult then.
            dialog.OkCommand.Execute(null);
            Assert.Equal(PastedHand, pasted);

            // ShowHerosCards is a shared setting. It is kept here and restored in finally, so a
            // failing assert does not leave it changed for other tests.
            var showHerosCards = ConfigReplayer.I.ShowHerosCards;
            ConfigReplayer.I.ShowHerosCards = true;
            try
            {
                var hand = Hand.FromHandHistory(pasted);
                // The states are built from the hero's seat, which is why the hero's cards are the
                // ones whose visibility follows the toggle.
                var states = ReplayHandStatesHelper.GetStates(hand, hand.HeroPlayer.Nickname);

                Assert.True(states.First().IsFirstState);
                Assert.Equal(Streets.Flop, states.Last().Street);
                // The final state is excluded, so this checks the last state of play.
                Assert.True(states.Last(x => !x.IsFinalState).GetSeatState("Hero").IsCardsVisible);
                Assert.Equal(0.13, states.Last().InitialPot, 6); // the final pot in chips
            }
            finally
            {
                ConfigReplayer.I.ShowHerosCards = showHerosCards;
            }
        }
    }
}
