using System;
using System.IO;
using System.Linq;
using System.Windows;
using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Services
{
    [Collection("Settings")] // sets the settings folder and the program's root folder
    public class ServicesTests : IDisposable
    {
        private readonly string previousSettings = SingleFileObject.Directory;
        /// <summary>
        /// Saved with the settings folder, as both are changed here and restored in Dispose.
        /// </summary>
        private readonly string previousRoot = Directories.Root;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-services-" + Guid.NewGuid().ToString("N"));
        private readonly NicknameRoom player = new NicknameRoom { Nickname = "Villain 1", Room = Rooms.PokerStars };

        public ServicesTests()
        {
            // Settings and Root both go under this one folder, so Dispose removes them together.
            Directory.CreateDirectory(directory);
            SingleFileObject.Directory = Path.Combine(directory, "Settings");
            Directories.Root = Path.Combine(directory, "Root");
        }

        public void Dispose()
        {
            Directories.Root = previousRoot;
            SingleFileObject.Directory = previousSettings;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        // The reg helper keeps each player's answer; a colour marker the user sets on the player changes it at once.
        [Fact]
        public void APlayersRegAnswerFollowsTheMarkerTheUserSets()
        {
            var regHelper = new RegHelper();
            // The reg helper is given to the markers provider, which updates it as markers are
            // set.
            var markers = new ColorMarkersProvider(new ColorMarkersRepository(), regHelper);
            Workflow.RegisterInstance<IColorMarkersProvider>(markers);
            // First throws if the default markers hold no reg marker or no non-reg one.
            var all = new ConfigColorMarkers().Default().ColorMarkers;

            markers.SetMarker(player, all.First(x => !x.IsReg));
            Assert.False(regHelper.IsReg(player.Nickname, player.Room, null));

            markers.SetMarker(player, all.First(x => x.IsReg));
            Assert.True(regHelper.IsReg(player.Nickname, player.Room, null));
        }

        // A marker set on a player is kept where the 2.0 converter puts the players' markers (PathsProvider's folder,
        // "nickname,room" and its extension) and is read back from there at the next start.
        [Fact]
        public void APlayersMarkerIsKeptWhereTheConverterPutsMarkers()
        {
            var marker = new ConfigColorMarkers().Default().ColorMarkers.First(x => x.IsReg);
            new ColorMarkersProvider(new ColorMarkersRepository(), new RegHelper()).SetMarker(player, marker);

            Assert.True(File.Exists(Path.Combine(PathsProvider.GetAbsoluteDir<PlayerColorMarker>(),
                "Villain 1," + Rooms.PokerStars.ToAbbreviation() + PathsProvider.GetExtension<PlayerColorMarker>())));
            // A new repository reads the files again, as at the next start.
            var restarted = new ColorMarkersRepository();
            restarted.LoadAll();
            Assert.Equal(marker.Id, restarted.Get(player).ColorMarker.Id);
        }

        // HUD elements moved by the user: shifts of one element add up, are saved and loaded back; a seat's delta of an
        // element that no HUD profile holds any more is dropped on loading, a delta of the whole table is kept.
        [Fact]
        public void HudDeltasAddUpAndLoadBackWithoutThoseOfElementsGone()
        {
            var gameType = new GameType();
            // Seat 0 is the delta of the whole table and 3 is a seat's delta. Both elements are
            // new ids that no HUD profile holds.
            var onTable = new HudDeltaParams(Rooms.PokerStars, 6, gameType, 0, Guid.NewGuid(), false);
            var onSeat = new HudDeltaParams(Rooms.PokerStars, 6, gameType, 3, Guid.NewGuid(), false);

            var deltas = new ConfigHudDeltas().Load();
            // An element never moved has the zero delta.
            Assert.Equal(default(Point), deltas.GetDelta(onTable));
            deltas.ShiftDelta(onTable, new Point(5, 2));
            deltas.ShiftDelta(onTable, new Point(1, -4));
            deltas.ShiftDelta(onSeat, new Point(7, 7));
            Assert.Equal(new Point(7, 7), deltas.GetDelta(onSeat));
            Assert.True(deltas.Save());

            var loaded = new ConfigHudDeltas().Load();
            // Shifts add up: (5 + 1, 2 - 4) = (6, -2).
            Assert.Equal(new Point(6, -2), loaded.GetDelta(onTable));
            // The seat's delta was dropped on loading, so the zero delta comes back.
            Assert.Equal(default(Point), loaded.GetDelta(onSeat));
        }

        /// <summary>
        /// Pot: the 0.01 small blind plus 0.06 each from PlayerA and Hero makes 0.13, with no rake.
        /// The unmatched 0.20 flop bet goes back to Hero.
        /// </summary>
        internal const string CashHand =
            "PokerStars Hand #230000000001:  Hold'em No Limit ($0.01/$0.02 USD) - 2021/11/20 16:15:30 CET [2021/11/20 10:15:30 ET]\n" +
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

        // The players' repository (the player dialogs' list) takes the players of each hand auto-imported and forgets
        // them all when the statistics are cleared.
        [Fact]
        public void AutoImportedHandsAddTheirPlayersUntilTheStatisticsAreCleared()
        {
            // Made before the hand is published, so the hand reaches it.
            var repository = new PlayersRepository();
            var villain = new NicknameRoom { Nickname = "PlayerA", Room = Rooms.PokerStars };
            Assert.False(repository.ContainsPlayer(villain));

            // NoRegs counts no player as reg.
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Publish(Hand.FromHandHistoryOrThrow(CashHand, iRegHelper: new NoRegs()));
            Assert.True(repository.ContainsPlayer(villain));
            // Three players (PlayerA, PlayerB, Hero) from one cash hand.
            Assert.Equal(3, repository.PlayersCount);
            Assert.Equal(1, repository.CashHandsCount);

            // Clearing forgets every player, not only those of this hand.
            Workflow.EventAggregator.GetEvent<StatisticsCleared>().Publish(null);
            Assert.False(repository.ContainsPlayer(villain));
            Assert.Equal(0, repository.PlayersCount);
        }

        private class NoRegs : IRegHelper
        {
            public bool IsReg(string nickname, Rooms room, GameTypeOption gameTypeOption) => false;
        }
    }
}
