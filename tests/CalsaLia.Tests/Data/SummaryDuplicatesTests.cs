using System;
using System.IO;
using Common;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Database.Queries;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Data
{
    // Needs the PostgreSQL server on this machine that ConfigDbServer's defaults name (.ci/run starts it).
    [Collection("Settings")] // tests that set the settings directory, ConfigDbServer or ConnectionProvider run one at a time
    public class SummaryDuplicatesTests : IDisposable
    {
        private readonly string databaseName = "calsalia_data_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private static ServerConnection Server => ConfigDbServer.I.ServerConnection;

        public SummaryDuplicatesTests()
        {
            SingleFileObject.Directory = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", "Config");
            ConfigDbServer.I.IsUsingCustomServer = false;
            ConfigDbServer.I.BundledServerDatabaseName = databaseName;
            using (var conn = Server.Open())
                CreateDatabaseQueries.CreateDatabase(databaseName).ExecuteNonQuery(conn);
            using (var conn = Server.Open(databaseName))
                CreateDatabaseQueries.BuildDatabase().ExecuteNonQuery(conn);
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
        }

        public void Dispose()
        {
            if (PgDatabaseHelper.DatabaseExists(databaseName, Server))
                PgDatabaseHelper.DropDatabase(Server, databaseName);
        }

        // The import skips a summary it has saved before: the same tournament in the same room; the same number
        // in another room is another tournament.
        [Fact]
        public void ASavedSummaryIsADuplicateInItsRoomOnly()
        {
            var duplicates = new TournamentSummaryDuplicatesService();
            Assert.False(duplicates.IsImported(3100200300, Rooms.PokerStars));

            using (var saver = new SaveTournamentSummaryCopyIn(1))
                saver.Write(new TournamentSummarySaveData(
                    new TournamentSummaryParseData { TournamentId = 3100200300, Room = Rooms.PokerStars, BuyIn = 10, Rake = 1, TotalPlayers = 9 },
                    "PokerStars Tournament #3100200300"));

            Assert.True(duplicates.IsImported(3100200300, Rooms.PokerStars));
            Assert.False(duplicates.IsImported(3100200300, Rooms.Pacific));
            Assert.False(duplicates.IsImported(3100200301, Rooms.PokerStars));
        }
    }
}
