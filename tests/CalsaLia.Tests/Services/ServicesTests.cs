using System;
using System.IO;
using System.Linq;
using System.Windows;
using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Services
{
    [Collection("Settings")] // sets the settings folder and the program's root folder
    public class ServicesTests : IDisposable
    {
        private readonly string previousSettings = SingleFileObject.Directory;
        private readonly string previousRoot = Directories.Root;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-services-" + Guid.NewGuid().ToString("N"));
        private readonly NicknameRoom player = new NicknameRoom { Nickname = "Villain 1", Room = Rooms.PokerStars };

        public ServicesTests()
        {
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
            var markers = new ColorMarkersProvider(new ColorMarkersRepository(), regHelper);
            Workflow.RegisterInstance<IColorMarkersProvider>(markers);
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
            var onTable = new HudDeltaParams(Rooms.PokerStars, 6, gameType, 0, Guid.NewGuid(), false);
            var onSeat = new HudDeltaParams(Rooms.PokerStars, 6, gameType, 3, Guid.NewGuid(), false);

            var deltas = new ConfigHudDeltas().Load();
            Assert.Equal(default(Point), deltas.GetDelta(onTable));
            deltas.ShiftDelta(onTable, new Point(5, 2));
            deltas.ShiftDelta(onTable, new Point(1, -4));
            deltas.ShiftDelta(onSeat, new Point(7, 7));
            Assert.Equal(new Point(7, 7), deltas.GetDelta(onSeat));
            Assert.True(deltas.Save());

            var loaded = new ConfigHudDeltas().Load();
            Assert.Equal(new Point(6, -2), loaded.GetDelta(onTable));
            Assert.Equal(default(Point), loaded.GetDelta(onSeat));
        }
    }
}
