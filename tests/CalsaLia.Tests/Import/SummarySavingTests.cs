using System;
using System.IO;
using Common;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Database.Queries;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Import
{
    // Needs the PostgreSQL server on this machine that ConfigDbServer's defaults name (.ci/run starts it).
    [Collection("Settings")] // tests that set the settings directory, ConfigDbServer or ConnectionProvider run one at a time
    public class SummarySavingTests : IDisposable
    {
        /// <summary>
        /// A database of its own for each test instance, dropped in Dispose.
        /// </summary>
        private readonly string databaseName = "calsalia_import_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private static ServerConnection Server => ConfigDbServer.I.ServerConnection;

        public SummarySavingTests()
        {
            SingleFileObject.Directory = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", "Config");
            ConfigDbServer.I.IsUsingCustomServer = false;
            ConfigDbServer.I.BundledServerDatabaseName = databaseName;
            // Made through the server's own connection first, since the new database must exist
            // before a connection to it opens.
            using (var conn = Server.Open())
                CreateDatabaseQueries.CreateDatabase(databaseName).ExecuteNonQuery(conn);
            using (var conn = Server.Open(databaseName))
                CreateDatabaseQueries.BuildDatabase().ExecuteNonQuery(conn);
            // Set after the database is built, so the queries below run against it.
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
        }

        public void Dispose()
        {
            // Dropped only if it exists, so a constructor that failed before creating it leaves no
            // error here.
            if (PgDatabaseHelper.DatabaseExists(databaseName, Server))
                PgDatabaseHelper.DropDatabase(Server, databaseName);
        }

        // The import saves a parsed tournament summary with its text and the import number; the rows are there
        // once the saver is disposed, and the parsed data comes back from its column.
        [Fact]
        public void ImportedSummariesAreSavedWithTheImportNumber()
        {
            var parsed = new TournamentSummaryParseData { TournamentId = 3100200300, Room = Rooms.PokerStars, BuyIn = 10, Rake = 1, TotalPlayers = 9 };
            // 7 is the import number, saved into last_import_nmb.
            using (var saver = new SaveTournamentSummaryCopyIn(7))
            {
                saver.Write(new TournamentSummarySaveData { ParseData = parsed, SummaryText = "PokerStars Tournament #3100200300\r\nBuy-In: $10.00/$1.00" });
                // Nothing is written while the saver is open: the rows come only on Dispose.
                Assert.Equal(0, "select count(*) from tournament_summaries".ExecuteInt());
            }

            Assert.Equal(1, "select count(*) from tournament_summaries".ExecuteInt());
            Assert.Equal(7, "select last_import_nmb from tournament_summaries where tournament_id = 3100200300 and room_id = 10".ExecuteInt());
            // The summary's "\r\n" is saved as "\n".
            Assert.Equal("PokerStars Tournament #3100200300\nBuy-In: $10.00/$1.00", "select summary from tournament_summaries".ExecuteString());
            // The data column holds the parsed summary as ProtoHelper bytes, read back here into
            // the same type.
            var data = "select data from tournament_summaries".ExecuteQuery(dr => ProtoHelper.Deserialize<TournamentSummaryParseData>((byte[])dr[0]));
            Assert.Equal(9, Assert.Single(data).TotalPlayers);
        }

        // The import skips a summary it has saved before: the same tournament in the same room; the same number
        // in another room is another tournament.
        [Fact]
        public void ASavedSummaryIsADuplicateInItsRoomOnly()
        {
            // Made before the save: it still sees the summary saved after it.
            var duplicates = new TournamentSummaryDuplicatesService();
            Assert.False(duplicates.IsImported(3100200300, Rooms.PokerStars));

            using (var saver = new SaveTournamentSummaryCopyIn(1))
                saver.Write(new TournamentSummarySaveData(
                    new TournamentSummaryParseData { TournamentId = 3100200300, Room = Rooms.PokerStars, BuyIn = 10, Rake = 1, TotalPlayers = 9 },
                    "PokerStars Tournament #3100200300"));

            Assert.True(duplicates.IsImported(3100200300, Rooms.PokerStars));
            // The same number in another room is another tournament.
            Assert.False(duplicates.IsImported(3100200300, Rooms.Pacific));
            // Another number in the same room is another tournament too.
            Assert.False(duplicates.IsImported(3100200301, Rooms.PokerStars));
        }
    }
}
