/*
 * Tests the tournament summary repository against a real PostgreSQL database made for each test.
 * The constructor creates a uniquely named database on the bundled server, builds its tables and
 * points ConnectionProvider at ConfigDbServer. Dispose drops the database and the temporary
 * settings folder. One test saves a summary as the import does and finds it through the
 * repository; the other makes the first load fail and checks that the next request loads again.
 */
using System;
using System.IO;
using Common;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Database.Providers;
using ZenreVex.Database.Queries;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Services
{
    // Needs the PostgreSQL server on this machine that ConfigDbServer's defaults name (.ci/run starts it).
    [Collection("Settings")] // sets the settings directory, ConfigDbServer and ConnectionProvider
    public class TournamentSummaryRepositoryTests : IDisposable
    {
        private readonly string previousSettings = SingleFileObject.Directory;
        /// <summary>
        /// Eight lowercase hex digits of a new Guid keep each test's database apart.
        /// </summary>
        private readonly string databaseName = "calsalia_services_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private static ServerConnection Server => ConfigDbServer.I.ServerConnection;

        public TournamentSummaryRepositoryTests()
        {
            SingleFileObject.Directory = Path.Combine(Path.GetTempPath(), "calsalia-services-" + Guid.NewGuid().ToString("N"));
            ConfigDbServer.I.IsUsingCustomServer = false;
            ConfigDbServer.I.BundledServerDatabaseName = databaseName;
            // Creating the database needs a connection made without it; its tables are then built
            // over a connection to the new database.
            using (var conn = Server.Open())
                CreateDatabaseQueries.CreateDatabase(databaseName).ExecuteNonQuery(conn);
            using (var conn = Server.Open(databaseName))
                CreateDatabaseQueries.BuildDatabase().ExecuteNonQuery(conn);
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
        }

        public void Dispose()
        {
            // Checked first, so Dispose does not fail when the database is already gone.
            if (PgDatabaseHelper.DatabaseExists(databaseName, Server))
                PgDatabaseHelper.DropDatabase(Server, databaseName);
            if (Directory.Exists(SingleFileObject.Directory)) Directory.Delete(SingleFileObject.Directory, true);
            SingleFileObject.Directory = previousSettings;
        }

        // The replayer and the reports' export find a tournament's summary (the one the import saved) in the
        // repository, which reads the database's summaries when first asked; a summary is kept once only.
        [Fact]
        public void SummariesTheImportSavedAreFoundByTournamentAndRoom()
        {
            var parsed = new TournamentSummaryParseData { TournamentId = 3100200300, Room = Rooms.PokerStars, BuyIn = 10, Rake = 1, TotalPlayers = 9 };
            using (var saver = new SaveTournamentSummaryCopyIn(1))
                saver.Write(new TournamentSummarySaveData { ParseData = parsed, SummaryText = "PokerStars Tournament #3100200300" });

            var repository = new TournamentSummaryRepository();
            // This first lookup is what loads the database's summaries.
            Assert.Equal(9, repository.FindSummary(3100200300, Rooms.PokerStars).TotalPlayers);
            Assert.True(repository.IsLoaded);
            // A summary is found by tournament id and room together.
            Assert.Null(repository.FindSummary(3100200300, Rooms.PartyPoker));

            // A summary already held cannot be added twice.
            Assert.Throws<InvalidOperationException>(() => repository.Add(parsed));
            repository.Add(new TournamentSummaryParseData { TournamentId = 3100200301, Room = Rooms.PokerStars, TotalPlayers = 6 });
            Assert.Equal(6, repository.FindSummary(3100200301, Rooms.PokerStars).TotalPlayers);
        }

        // A load that fails (here the summaries' table is away) leaves the repository to load again when next asked.
        [Fact]
        public void ALoadThatFailsIsTriedAgain()
        {
            // Renaming the table makes the first load's query fail.
            using (var conn = Server.Open(databaseName))
                "alter table tournament_summaries rename to tournament_summaries_away".ExecuteNonQuery(conn);
            var repository = new TournamentSummaryRepository();
            Assert.ThrowsAny<Exception>(() => repository.FindSummary(3100200300, Rooms.PokerStars));
            // The failed load does not leave the repository marked as loading.
            Assert.False(repository.IsLoading);

            using (var conn = Server.Open(databaseName))
                "alter table tournament_summaries_away rename to tournament_summaries".ExecuteNonQuery(conn);
            // The table is back but empty in this test's database, so the retried load finds
            // nothing and completes.
            Assert.Null(repository.FindSummary(3100200300, Rooms.PokerStars));
            Assert.True(repository.IsLoaded);
        }
    }
}
