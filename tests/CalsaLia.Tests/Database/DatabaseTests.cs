using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Xunit;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Database.Queries;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Database
{
    // Needs the PostgreSQL server on this machine that ConfigDbServer's defaults name (.ci/run starts it):
    // without it these tests fail.
    [Collection("Settings")] // tests that set the settings directory, ConfigDbServer or ConnectionProvider run one at a time
    public class DatabaseTests : IDisposable
    {
        private readonly string databaseName = "calsalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private static ServerConnection Server => ConfigDbServer.I.ServerConnection;

        public DatabaseTests()
        {
            ConfigDbServer.I.IsUsingCustomServer = false;
            ConfigDbServer.I.BundledServerDatabaseName = databaseName;
        }

        public void Dispose()
        {
            if (PgDatabaseHelper.DatabaseExists(databaseName, Server))
                PgDatabaseHelper.DropDatabase(Server, databaseName);
        }

        // Loader's database steps on the settings' server: the database is made and built (as DatabaseService.CreateDatabase
        // does it), the program's queries then go to it through ConnectionProvider, the update runs and the version is read.
        [Fact]
        public void LoaderMakesBuildsAndUpdatesTheSettingsDatabase()
        {
            Assert.False(PgDatabaseHelper.DatabaseExists(ConfigDbServer.I.DatabaseName, Server));

            using (var conn = Server.Open())
                CreateDatabaseQueries.CreateDatabase(ConfigDbServer.I.DatabaseName).ExecuteNonQuery(conn);
            using (var conn = Server.Open(databaseName))
                CreateDatabaseQueries.BuildDatabase().ExecuteNonQuery(conn);
            using (var conn = Server.Open(databaseName))
                CreateDatabaseQueries.PostBuild().ExecuteNonQuery(conn);

            Assert.True(PgDatabaseHelper.DatabaseExists(databaseName, Server));
            Assert.True(PgDatabaseHelper.TableExists("handhistory", databaseName, Server));
            Assert.True(PgDatabaseHelper.GetAllDatabases(Server).Contains(databaseName));

            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
            CreateDatabaseQueries.UpdateDatabase();
            CreateDatabaseQueries.UpdateDatabase();

            Assert.StartsWith("PostgreSQL", PgDatabaseHelper.GetVersion());
            Assert.Equal("20160521", "select value from key_value where key = 'dbversion'".ExecuteString());
            Assert.Equal(0, "select value from key_value where key = 'built_hands_count'".ExecuteInt());
            Assert.Equal(1, "select count(*) from information_schema.columns where table_name = 'player_pdi' and column_name = 'winnings_summary'".ExecuteInt());
            // a database of before the column gets it as the bytes that the players' summaries are saved and read as
            "alter table player_pdi drop column winnings_summary".ExecuteNonQuery();
            CreateDatabaseQueries.UpdateDatabase();
            Assert.Equal("bytea", "select data_type from information_schema.columns where table_name = 'player_pdi' and column_name = 'winnings_summary'".ExecuteString());

            PgDatabaseHelper.DropDatabase(Server, databaseName);
            Assert.False(PgDatabaseHelper.DatabaseExists(databaseName, Server));
        }

        // A name with a quote reaches the server as the name, not as SQL.
        [Fact]
        public void NamesWithQuotesAreNotSql()
        {
            string name = databaseName + "\"'x";
            using (var conn = Server.Open())
                CreateDatabaseQueries.CreateDatabase(name).ExecuteNonQuery(conn);
            try
            {
                Assert.True(PgDatabaseHelper.DatabaseExists(name, Server));
                Assert.False(PgDatabaseHelper.DatabaseExists(databaseName, Server));
            }
            finally
            {
                PgDatabaseHelper.DropDatabase(Server, name);
            }
            Assert.False(PgDatabaseHelper.DatabaseExists(name, Server));
        }

        // A player added while the players' insert waits on the table is counted for the next flush, which writes it.
        [Fact]
        public void PlayersAddedDuringAFlushAreWrittenByTheNext()
        {
            using (var conn = Server.Open())
                CreateDatabaseQueries.CreateDatabase(databaseName).ExecuteNonQuery(conn);
            using (var conn = Server.Open(databaseName))
                CreateDatabaseQueries.BuildDatabase().ExecuteNonQuery(conn);
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
            var inserts = new InsertPlayersCash();
            inserts.Add(new Player { Nickname = "first", Room = Rooms.PokerStars, BaseStats = new BaseStats() });

            Task flush;
            using (var locker = Server.Open(databaseName))
            {
                "begin; lock table players".ExecuteNonQuery(locker);
                flush = Task.Run(() => inserts.Execute());
                for (int i = 0; i < 200 && "select count(*) from pg_locks where not granted".ExecuteInt() == 0; i++)
                    Thread.Sleep(50);
                inserts.Add(new Player { Nickname = "second", Room = Rooms.PokerStars, BaseStats = new BaseStats() });
                "commit".ExecuteNonQuery(locker);
            }
            flush.Wait();
            inserts.Execute();

            Assert.Equal(2, "select count(*) from players".ExecuteInt());
        }
    }
}
