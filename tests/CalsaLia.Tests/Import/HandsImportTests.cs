using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ClientServerCommon;
using Common;
using Gurock.SmartInspect;
using Xunit;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Import
{
    // Needs the PostgreSQL server on this machine that ConfigDbServer's defaults name (.ci/run starts it).
    [Collection("Settings")] // tests that set the settings directory, ConfigDbServer or ConnectionProvider run one at a time
    public class HandsImportTests : IDisposable
    {
        /// <summary>
        /// A database of its own for each test instance, dropped in Dispose, so no test sees
        /// another's hands.
        /// </summary>
        private readonly string databaseName = "calsalia_hands_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// The folder the auto import watches, deleted in Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "calsalia_autoimport_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Read on each use, as the constructor changes ConfigDbServer.I's settings before it is
        /// first used.
        /// </summary>
        private static ServerConnection Server => ConfigDbServer.I.ServerConnection;

        /// <summary>
        /// A six-max PokerStars hand: the opener raises to $0.06 and both others fold, so the
        /// opener wins and puts money in preflop while Hero, the big blind, does not.
        /// </summary>
        private static string Hand(long number, string opener) =>
            $"PokerStars Hand #{number}:  Hold'em No Limit ($0.01/$0.02 USD) - 2021/11/20 16:15:30 CET [2021/11/20 10:15:30 ET]\r\n" +
            "Table 'Aalbert II' 6-max Seat #1 is the button\r\n" +
            "Seat 1: PlayerA ($2.00 in chips)\r\n" +
            "Seat 2: PlayerB ($2.10 in chips)\r\n" +
            "Seat 3: Hero ($1.95 in chips)\r\n" +
            "PlayerB: posts small blind $0.01\r\n" +
            "Hero: posts big blind $0.02\r\n" +
            "*** HOLE CARDS ***\r\n" +
            "Dealt to Hero [Ah Kd]\r\n" +
            $"{opener}: raises $0.04 to $0.06\r\n" +
            "PlayerB: folds\r\n" +
            "Hero: folds\r\n" +
            $"Uncalled bet ($0.04) returned to {opener}\r\n" +
            $"{opener} collected $0.05 from pot\r\n" +
            "*** SUMMARY ***\r\n" +
            "Total pot $0.05 | Rake $0\r\n" +
            "Seat 1: PlayerA (button) collected ($0.05)\r\n" +
            "Seat 2: PlayerB (small blind) folded before Flop\r\n" +
            "Seat 3: Hero (big blind) folded before Flop\r\n";

        public HandsImportTests()
        {
            // Settings are read from and written to a temporary folder rather than the program's.
            SingleFileObject.Directory = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", "Config");
            // The bundled server is used, with this test's database as its database.
            ConfigDbServer.I.IsUsingCustomServer = false;
            ConfigDbServer.I.BundledServerDatabaseName = databaseName;
            // off xunit's synchronization context, which the Loader's awaits would come back to while Wait blocks it
            Task.Run(() => DatabaseLoader.CreateDatabaseIfNotExists(databaseName, Server, null)).Wait();
            // From here on, connections go to ConfigDbServer, and so to this database.
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
            DatabaseService.UpdateDatabase();
            // DatabaseModule.Initialize's steps and services (its telemetry at the end loads WPF, which Mono lacks)
            UpdateDbHelper.Update();
            LargeObjectsTableHelper.CreateTableIfNotExists();
            // the hands' static RegHelpers (Hand's, HandHelper's) may have taken the base stats from Workflow in an earlier
            // test and wait on them: loaded (from the new, empty database), then a fresh one is registered as the program does
            Workflow.Get<PlayersBaseStatsRepository>().Load();
            Workflow.RegisterInstance(new PlayersBaseStatsRepository()).Load(); // in the background in the program
            var markers = Workflow.RegisterInstance(new ColorMarkersRepository());
            markers.LoadAll();
            var regHelper = Workflow.RegisterInstance<IRegHelper>(new RegHelper());
            Workflow.RegisterInstance<IColorMarkersProvider>(new ColorMarkersProvider(markers, (RegHelper)regHelper));
            // One cache is registered under both its own type and the interface.
            var psdCache = Workflow.RegisterInstance(new PsdCache { ClearOnManualImportStopped = true });
            Workflow.RegisterInstance<IPlayerStatisticsDataProvider>(psdCache);
            Workflow.RegisterInstance(new CheckDuplicates());
            Workflow.RegisterInstance(new ProcessedSummariesProvider());
            Workflow.RegisterInstance(new PlayersRepository()).Load(); // in the background in the program
            Workflow.RegisterInstance(new TournamentInfoRepository());
            // ModelModule's repositories (none of the product's filters here, profiles with empty popups) and profile provider
            Workflow.RegisterInstance(new Repository<HudProfile>(new SaveLoadObjectProto(), folder, ".hud", folder)).ListObjects.Add(new HudProfile { Popup = new Popup() });
            Workflow.RegisterInstance(new Repository<PopupProfile>(new SaveLoadObjectProto(), folder, ".pp", folder)).ListObjects.Add(new PopupProfile(new Popup()));
            Workflow.RegisterInstance(new Repository<Filter>(new SaveLoadObjectProto(), folder, ".flt", folder));
            Workflow.RegisterInstance(new Repository<FilterGroup>(new SaveLoadObjectProto(), folder, ".fg", folder));
            Workflow.RegisterInstance<IProfileForGametypeProvider>(new ProfilesForGametypeProvider());
            // Created before the settings name it and before the worker is started.
            Directory.CreateDirectory(folder);
            // saved first: the defaults' folders name the Windows system drive, which Mono has not
            new ConfigAutoImport { AutoImportFolders = new[] { folder }.ToList() }.Save();
            // The singleton may already have been loaded before the save, so it is given the same
            // folder too.
            ConfigAutoImport.I.AutoImportFolders = new[] { folder }.ToList();
            ConfigAutoImport.I.EnableArchive = false;
            ConfigAutoImport.I.EnableImportFromSideTracker = false;
            // Initialized after the settings and services above are in place.
            new ImportModule().Initialize();
            // LicenseModule's sender, never connected here: no licence nor trial is known, the hands built are the free ones
            Workflow.RegisterInstance<IEncryptedMessageSender>(new EncryptedMessageSender(new MessageSenderClient("127.0.0.1", 1, 1000),
                new Session(new SmartInspect("CalsaLia.Tests"), "Network"),
                new ClientPacketHeader("fingerprint", null, null, Environment.MachineName, null, ClientVersionInfo.Parse("3.2.1.177")), null));

        }

        public void Dispose()
        {
            // The folder and database are removed only if they exist, so a constructor that failed
            // partway leaves no error here.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            if (PgDatabaseHelper.DatabaseExists(databaseName, Server))
                PgDatabaseHelper.DropDatabase(Server, databaseName);
        }

        // What the program does at the main window's load (ApplicationLoaded) and at its closing (ApplicationClosing).
        private static void StartAndStop()
        {
            // The tests read the database straight after Stop, so the folder's files are taken in
            // before it returns.
            AutoImportWorker.Instance.Start();
            Assert.True(AutoImportWorker.IsStarted);
            AutoImportWorker.Instance.Stop();
            Assert.False(AutoImportWorker.IsStarted);
        }

        // The auto import takes the hand history files of its folder at its start: the hands go into handhistory (the
        // hands lists read them back), their players with their base statistics into players (the reg/fish marks and
        // HUDs read them). Its building of the hands' statistics reads ConfigPostflopDiagram, a WPF type Mono lacks:
        // player_pdi and the built hands count stay out of reach here.
        [Fact]
        public void AutoImportTakesTheHandsOfItsFolderIntoTheDatabase()
        {
            // Two hands separated by a blank line, in a file named with the date and table.
            File.WriteAllText(Path.Combine(folder, "HH20211120 Aalbert II.txt"),
                Hand(230000000001, "PlayerA") + "\r\n\r\n" + Hand(230000000002, "PlayerA") + "\r\n");

            StartAndStop();

            var hands = DatabaseService.GetAllHands().OrderBy(x => x.GameNumber).ToList();
            // Sorted, as the database gives no fixed order.
            Assert.Equal(new[] { 230000000001L, 230000000002L }, hands.Select(x => x.GameNumber));
            Assert.All(hands, x => Assert.Equal(Rooms.PokerStars, x.Room));
            // Players come back in seat order.
            Assert.Equal(new[] { "PlayerA", "PlayerB", "Hero" }, hands[1].Players.Select(x => x.Nickname));
            Assert.Equal(2, DatabaseService.GetHandsCount());
            Assert.Empty(Workflow.Get<IUnbuiltHandsProvider>().GetUnbuiltHands()); // saved under the import number: built as they came, not again

            var baseStats = new PlayersBaseStatsRepository();
            baseStats.Load();
            // Three rows: PlayerA, PlayerB and Hero, each once though they played two hands.
            Assert.Equal(3, "select count(*) from players".ExecuteInt());
            var playerA = baseStats.Get("PlayerA", Rooms.PokerStars);
            // PlayerA opened both hands: 2 hands, 2 VPIP, 2 PFR, 2 opportunities.
            Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { playerA.Hands, playerA.VpipCases, playerA.PfrCases, playerA.VpipOpps });
            var hero = baseStats.Get("Hero", Rooms.PokerStars);
            // Hero folded the big blind both times: 2 opportunities, but no VPIP and no PFR.
            Assert.Equal(new[] { 2, 0, 0, 2 }, new[] { hero.Hands, hero.VpipCases, hero.PfrCases, hero.VpipOpps });
            // One file read gives one imported_files row.
            Assert.Equal(1, "select count(*) from imported_files".ExecuteInt());
        }

        // A hand already in the database is not imported again when a later file holds it too; the new one is.
        [Fact]
        public void AHandAlreadyImportedIsNotImportedTwice()
        {
            File.WriteAllText(Path.Combine(folder, "HH20211120 Aalbert II.txt"), Hand(230000000011, "PlayerA") + "\r\n");
            StartAndStop();
            File.WriteAllText(Path.Combine(folder, "HH20211121 Aalbert II.txt"),
                Hand(230000000011, "PlayerA") + "\r\n\r\n" + Hand(230000000012, "PlayerB") + "\r\n");
            // The second file holds hand 11 again, plus the new hand 12.
            StartAndStop();

            Assert.Equal(new[] { 230000000011L, 230000000012L }, DatabaseService.GetAllHands().Select(x => x.GameNumber).OrderBy(x => x));
            // Hero counts 2 hands, not 3: the repeated hand added nothing to the players.
            Assert.Equal(2, "select hands from players where nickname = 'Hero'".ExecuteInt());
        }

        // The manual import's check of duplicates tells the hands in the database (read once, from the first number
        // asked down to the one before) and the hands met twice in the import from the new ones.
        [Fact]
        public void TheManualImportTellsHandsInTheDatabaseFromNewOnes()
        {
            File.WriteAllText(Path.Combine(folder, "HH20211120 Aalbert II.txt"),
                Hand(230000000041, "PlayerA") + "\r\n\r\n" + Hand(230000000043, "PlayerA") + "\r\n");
            StartAndStop();

            var checkDuplicates = Workflow.Get<CheckDuplicates>();
            checkDuplicates.Reset(); // as LightManualImportHelper does at its start
            // The first number asked, 43, sets where the single read of the database starts.
            Assert.True(checkDuplicates.DoesHandsExistsInDb(Rooms.PokerStars, 230000000043));
            // Hand 42 is not in the database, but it is now counted as met in this import.
            Assert.False(checkDuplicates.DoesHandsExistsInDb(Rooms.PokerStars, 230000000042));
            // Asked again, 42 is a hand met twice.
            Assert.True(checkDuplicates.DoesHandsExistsInDb(Rooms.PokerStars, 230000000042));
            Assert.True(checkDuplicates.DoesHandsExistsInDb(Rooms.PokerStars, 230000000041));
            // Below the hands in the database.
            Assert.False(checkDuplicates.DoesHandsExistsInDb(Rooms.PokerStars, 230000000040));
            Assert.False(checkDuplicates.DoesHandsExistsInDb(Rooms.PokerStars, 230000000044));
            // The same number in another room is another hand.
            Assert.False(checkDuplicates.DoesHandsExistsInDb(Rooms.PartyPoker, 230000000043));

            // After ClearCache the next question reads the database again, starting from 41.
            checkDuplicates.ClearCache(); // read again from the database
            Assert.True(checkDuplicates.DoesHandsExistsInDb(Rooms.PokerStars, 230000000041));
            Assert.False(checkDuplicates.DoesHandsExistsInDb(Rooms.PokerStars, 230000000045));
        }

        // The main window's manual import (ImportViewModel) of all the hands: its stop is offered while it runs.
        [Fact]
        public void AManualImportOfAllTheHandsCanBeStopped()
        {
            ConfigImport.I.LastMonthsToImport = 0;
            var import = new ImportViewModel();
            ImportViewModel._cancellationTokenSource = new CancellationTokenSource(); // as an import's start sets it
            import.IsImporting = true;
            try
            {
                Assert.True(import.StopCommand.CanExecute(null));
            }
            finally
            {
                // Reset so the static source does not reach other tests.
                ImportViewModel._cancellationTokenSource = null;
            }
        }

        // The import profiles dialog (ImportProfilesDialogService) offers each game type every HUD and popup profile.
        [Fact]
        public void TheImportProfilesDialogOffersEveryProfile()
        {
            var gameTypes = new ConfigGameTypesViewModel(ConfigGameTypes.I, true, null);

            Assert.NotEmpty(gameTypes.GameTypes.Items);
            Assert.All(gameTypes.GameTypes.Items, x =>
            {
                // Each game type is offered the whole lists, in the repositories' order.
                Assert.Equal(Workflow.Get<Repository<HudProfile>>().ListObjects, x.AvailableHuds);
                Assert.Equal(Workflow.Get<Repository<PopupProfile>>().ListObjects, x.AvailablePopups);
            });
        }

        // A hand that cannot be read is skipped: the hands around it in the file are imported.
        [Fact]
        public void ABrokenHandIsSkipped()
        {
            // The header's game and date are replaced with "??" so this hand cannot be read; hands
            // 21 and 23 sit on either side of it.
            string broken = Hand(230000000022, "PlayerA").Replace("Hold'em No Limit ($0.01/$0.02 USD) - 2021/11/20 16:15:30 CET [2021/11/20 10:15:30 ET]", "??");
            File.WriteAllText(Path.Combine(folder, "HH20211120 Aalbert II.txt"),
                Hand(230000000021, "PlayerA") + "\r\n\r\n" + broken + "\r\n\r\n" + Hand(230000000023, "PlayerA") + "\r\n");

            StartAndStop();

            Assert.Equal(new[] { 230000000021L, 230000000023L }, DatabaseService.GetAllHands().Select(x => x.GameNumber).OrderBy(x => x));
        }
    }
}
