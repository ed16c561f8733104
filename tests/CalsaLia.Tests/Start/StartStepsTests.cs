/*
 * Checks start-up steps inside a fresh temporary folder: the conversion of version 2.0 settings,
 * update steps that run once per version, and the defaults and save-load round trips of several
 * settings. Each test instance captures the settings directory, the current directory and
 * Directories.Root, then points all three into its own folder. Dispose puts them back and deletes
 * the folder. The config classes' Load and Save work in that folder, so a test sees only what it
 * saved itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ConvertFrom2_0Lib;
using Xunit;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Start
{
    [Collection("Settings")] // sets the settings directory and the current directory, where the 2.0 files are looked for
    public class StartStepsTests : IDisposable
    {
        // Config\boardGroups.cg as version 2.0 wrote it (XML)
        private const string OldBoardGroups =
            "<?xml version=\"1.0\"?>\n" +
            "<ConfigBoardGroups xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n" +
            "  <FlopGroups><int>11</int><int>12</int></FlopGroups>\n" +
            "  <TurnGroups><int>21</int></TurnGroups>\n" +
            "  <RiverGroups />\n" +
            "</ConfigBoardGroups>\n";

        /// <summary>
        /// Field initializers run before the constructor body, so these hold the values from before
        /// the redirection, for Dispose to restore.
        /// </summary>
        private readonly string previousSettingsDirectory = SingleFileObject.Directory;
        private readonly string previousCurrentDirectory = Environment.CurrentDirectory;
        private readonly string previousRoot = Directories.Root;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty folder; the
        /// "N" format writes the Guid as 32 hex digits without hyphens.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-start-" + Guid.NewGuid().ToString("N"));

        public StartStepsTests()
        {
            // Created first, since setting the current directory to a folder that does not exist
            // throws.
            Directory.CreateDirectory(directory);
            SingleFileObject.Directory = Path.Combine(directory, "Settings");
            Environment.CurrentDirectory = directory;
            Directories.Root = Path.Combine(directory, "Root"); // where the converter writes the players' colour markers
        }

        public void Dispose()
        {
            // Restored before the delete, so the process no longer has the folder being removed as
            // its current directory.
            Environment.CurrentDirectory = previousCurrentDirectory;
            Directories.Root = previousRoot;
            SingleFileObject.Directory = previousSettingsDirectory;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        [Fact]
        public void TheStartConvertsTheSettingsOfVersion2()
        {
            // the converter names the file by a Windows path under the current directory
            var oldFile = Environment.CurrentDirectory + @"\Config\boardGroups.cg";
            // Outside Windows the backslash is an ordinary file name character, so this path names
            // a single file beside the test folder, called after it plus the backslashed tail, and
            // no Config folder has to exist.
            File.WriteAllText(oldFile, OldBoardGroups);

            new MainConverter().Convert();

            var saved = new ConfigBoardGroups().Load();
            Assert.Equal(new[] { 11, 12 }, saved.FlopGroups);
            Assert.Equal(new[] { 21 }, saved.TurnGroups);
            Assert.Empty(saved.RiverGroups);
            // The 2.0 file is gone after a successful conversion, even though it lies outside the
            // folder Dispose deletes.
            Assert.False(File.Exists(oldFile));
        }

        [Fact]
        public void AnOldFileThatFailsToConvertIsKeptAndOneThatConvertsIsRemoved()
        {
            // a filter of version 2.0 that can't be read, its tree marker, and a player's colour marker, in the folders
            // the converters name by Windows paths
            var filters = Directory.CreateDirectory(Environment.CurrentDirectory + @"\Config\Filters\").FullName;
            var markers = Directory.CreateDirectory(Environment.CurrentDirectory + @"\Config\Editor\FilterList").FullName;
            var colorMarkers = Directory.CreateDirectory(Environment.CurrentDirectory + @"\ColorMarkers").FullName;
            // Text that is not XML, next to an empty tree marker, makes this filter fail to
            // convert.
            File.WriteAllText(Path.Combine(filters, "Broken.filter"), "not a filter");
            File.WriteAllText(Path.Combine(markers, "Broken.f"), "");
            var colorMarker = Path.Combine(colorMarkers, "Villain.cm");
            new SaveLoadObjectXML().SaveObject(colorMarker, new ConvertFrom2_0Lib.Old.PlayerColorMarker
            {
                Player = new ConvertFrom2_0Lib.Old.PlayerNickname { Nickname = "Villain", Room = Rooms.PokerStars },
                ColorMarker = new ConvertFrom2_0Lib.Old.ColorMarker { Id = Guid.NewGuid(), Color = "#FF029B02", Description = "Whale" }
            });

            // Outside Windows these three folders, built from backslashed paths, sit beside the
            // test folder rather than in it, so Dispose would miss them; the finally removes them
            // even when an assertion fails.
            try
            {
                new MainConverter().Convert();

                Assert.True(File.Exists(Path.Combine(filters, "Broken.filter")));
                Assert.True(File.Exists(Path.Combine(markers, "Broken.f")));
                Assert.False(File.Exists(colorMarker));
            }
            finally
            {
                DirectoryHelper.DeleteIfExists(filters);
                DirectoryHelper.DeleteIfExists(markers);
                DirectoryHelper.DeleteIfExists(colorMarkers);
            }
        }

        [Fact]
        public void AnUpdateStepRunsOnTheFirstStartOfItsVersionOnly()
        {
            var step = new CountingStep();

            UpdateFirstRunner.Run(step);
            // The second run finds the version already recorded and skips the step, leaving Runs
            // at 1.
            UpdateFirstRunner.Run(step);
            Assert.Equal(1, step.Runs);

            // the next start reads what was saved
            Assert.True(new ConfigUpdates().Load().IsRunned(step.Version));
            // A version that never ran reads as not run, so the record is kept for each version
            // rather than as one flag.
            Assert.False(new ConfigUpdates().Load().IsRunned("9.9.9"));
        }

        [Fact]
        public void WithNoCurrencySettingsSavedAmountsAreInDollarsAndOtherCurrenciesConvert()
        {
            Assert.Equal(ZenreVex.DataView.AmountUnits.USD, ConfigCurrencies.MainUnits);
            Assert.Equal(10.0, 10.0.ToDollar(Currencies.Dollar));
            // Converting to dollars and back returns the amount within 6 decimals, and the
            // positive result shows that a euro rate is available with nothing saved.
            Assert.Equal(10.0, 10.0.ToDollar(Currencies.Euro).DollarTo(Currencies.Euro), 6);
            Assert.True(10.0.ToDollar(Currencies.Euro) > 0);
        }

        [Fact]
        public void ThePlayerDialogKeepsTheLastPlayersChosenNewestFirst()
        {
            var config = new ConfigPlayerDialog().Load();

            // The loop bound and the expected order both take MaxPlayersToKeep as 10: Player0 to
            // Player11 are chosen, and the two oldest, Player0 and Player1, fall out.
            for (int i = 0; i < ConfigPlayerDialog.MaxPlayersToKeep + 2; i++)
                Assert.True(config.OnPlayerSelected(new NicknameRoom("Player" + i, Rooms.PokerStars)));
            // Choosing the player who is already first returns false; Player5, kept but not first,
            // moves to the front and returns true.
            Assert.False(config.OnPlayerSelected(new NicknameRoom("Player11", Rooms.PokerStars)));
            Assert.True(config.OnPlayerSelected(new NicknameRoom("Player5", Rooms.PokerStars)));

            Assert.Equal(ConfigPlayerDialog.MaxPlayersToKeep, config.LastSelectedPlayers.Count);
            Assert.Equal(new[] { "Player5", "Player11", "Player10", "Player9" }, config.LastSelectedPlayers.Take(4).Select(x => x.Nickname));
            Assert.DoesNotContain(config.LastSelectedPlayers, x => x.Nickname == "Player1");
        }

        [Fact]
        public void AReportsDateRangeIsAllTimeUntilOneIsAppliedAndTheAppliedOneIsKept()
        {
            var config = new ConfigReports().Load();
            Assert.True(config.GetDateRange(ZenreVex.DataView.ReportTypes.Positions, false).AllTime);

            config.SetDateRange(ZenreVex.DataView.ReportTypes.Positions, new ZenreVex.DataView.ReportDateRange { IsLastDaysSelected = true, LastDaysCount = 30 }, false);
            config.Save();

            var saved = new ConfigReports().Load();
            Assert.Equal(30, saved.GetDateRange(ZenreVex.DataView.ReportTypes.Positions, false).LastDaysCount);
            // The range applied under the false flag leaves the one under the true flag at all
            // time, so a report type keeps a range for each flag value.
            Assert.True(saved.GetDateRange(ZenreVex.DataView.ReportTypes.Positions, true).AllTime);
        }

        [Fact]
        public void TheHeroOfARoomIsKeptOnceLearned()
        {
            var config = new ConfigHeronames().Load();
            Assert.Null(config.GetHeroname(Rooms.PokerStars));

            config.SetHeroname(Rooms.PokerStars, "Hero");
            config.Save();

            var saved = new ConfigHeronames().Load();
            Assert.Equal("Hero", saved.GetHeroname(Rooms.PokerStars));
            // Names are kept per room: setting one room's hero leaves another room's unset.
            Assert.Null(saved.GetHeroname(Rooms.PartyPoker));
        }

        private class CountingStep : IUpdateStartupHandler
        {
            public int Runs;

            /// <summary>
            /// The runner records the step under this version, and IsRunned reads it back from the
            /// saved ConfigUpdates.
            /// </summary>
            public string Version => "3.1.17";

            public void OnUpdatedFirstRun() => Runs++;
        }
    }
}
