/*
 * Gives each test instance its own PostgreSQL database, builds players' stats into it and reads
 * them back the way range research does. The constructor creates the database and its tables, then
 * makes ConfigDbServer.I the connection provider, so the services under test query that database.
 * Dispose drops it. The steps have an order: the database has to exist before its tables are
 * built, and both have to exist before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Database.Queries;
using ZenreVex.DataModel;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;

namespace CalsaLia.Tests.Stats
{
    // Needs the PostgreSQL server on this machine that ConfigDbServer's defaults name (as DatabaseTests).
    [Collection("Settings")]
    public class RangeResearchDbTests : IDisposable
    {
        /// <summary>
        /// The "N" format prints the Guid as 32 hex digits with no hyphens, and the first 8 of them
        /// keep the name short, so each instance gets a name such as "calsalia_stats_" plus 8 hex
        /// digits.
        /// </summary>
        private readonly string databaseName = "calsalia_stats_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public RangeResearchDbTests()
        {
            StatsTestData.Init();
            // The bundled server and this name are set before ServerConnection is read, so the
            // connections opened below use them.
            ConfigDbServer.I.IsUsingCustomServer = false;
            ConfigDbServer.I.BundledServerDatabaseName = databaseName;
            var server = ConfigDbServer.I.ServerConnection;
            // The database is created over the server connection, because it does not yet exist to
            // connect to.
            using (var conn = server.Open())
                CreateDatabaseQueries.CreateDatabase(databaseName).ExecuteNonQuery(conn);
            // The tables are then built inside the new database.
            using (var conn = server.Open(databaseName))
                CreateDatabaseQueries.BuildDatabase().ExecuteNonQuery(conn);
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
        }

        public void Dispose()
        {
            // The database is dropped only if it exists.
            if (PgDatabaseHelper.DatabaseExists(databaseName, ConfigDbServer.I.ServerConnection))
                PgDatabaseHelper.DropDatabase(ConfigDbServer.I.ServerConnection, databaseName);
        }

        // Range research over the players' statistics kept in the database, as RangeReportBuilder reads them for the
        // players found: the chosen players' stats of the report's game type are summed.
        [Fact]
        public void RangeResearchSumsTheChosenPlayersStatsFromTheDatabase()
        {
            // The id 1001 is the key that GetStatData reads the PFR result back by.
            var pfr = Filter.Create("PFR").PlayerRaises.Compile();
            pfr.Id = 1001;
            var graph = new ZenreVex.Import.FiltersGraph { RootNodes = new List<ZenreVex.Import.FiltersGraphNode> { new ZenreVex.Import.FiltersGraphNode(pfr, null, StatsTestData.Proxy(pfr)) } };
            var table = new TablePsdCacheData(new TablePsdCacheId());
            var gameTypeId = 0;
            // gameTypeId keeps the last hand's game type, which is the type the report reads.
            foreach (var hh in new[] { HandStatsTests.RaiseHand, HandStatsTests.WalkHand })
            {
                var hand = StatsTestData.Parse(hh);
                gameTypeId = hand.GameTypeOption.Id;
                foreach (var playerData in new ZenreVex.Import.BuildStatsDataHelper().GetBuildStatsHandData(hand, null, graph).PlayerDatas)
                    table.UpdateData(playerData.Player.Nickname, playerData, hand);
            }
            // Each player's summed data is written to the database, so the report reads it from
            // there rather than from the table in memory.
            foreach (var psd in table.Datas.Values)
                PsdSaveHelper.OverridePsdData(psd);

            var players = new[] { "PlayerA", "PlayerB" }.Select(x => x.ToNicknameRoom(Rooms.PokerStars));
            var data = new RangeResearchDbServiceOnlyPlayers().GetReportData(players, null, gameTypeId, CancellationToken.None);

            var stat = data.GetStatData(pfr.Id);
            // PlayerA and PlayerB each played both hands, giving 4 opportunities in total, and
            // only one of them raised preflop.
            Assert.Equal((1, 4), (stat.Cases, stat.Opportunities));
            Assert.Equal(4, data.HandsCount);
        }

        // A range report built earlier and opened again (the range research window makes its view model from the
        // tree): it has its result, Rebuild rather than Build, and the result's data loads back from the database.
        [Fact]
        public async System.Threading.Tasks.Task AReportBuiltEarlierOpensWithItsResult()
        {
            // The saved types are registered with protobuf-net before the first save.
            ProtoUnderMono.AddSavedEntities();
            // A new temp folder for each run keeps saved profiles and aliases from mixing between
            // runs.
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CalsaLia.Tests", Guid.NewGuid().ToString("N"));
            Workflow.RegisterInstance(new ZenreVex.Common.Repository<PopupProfile>(new SaveLoadObjectProto(), folder, ".pp", folder));
            Workflow.RegisterInstance(new ZenreVex.Common.Repository<PlayerAlias>(new SaveLoadObjectProto(), folder, ".pa", folder));
            var dbService = new RangeResearchDbServiceOnlyPlayers();
            Workflow.RegisterInstance<IRangeResearchDbService>(dbService);
            var report = new RangeReport { Id = 4242, Name = "Fish who limp", GameTypeOptionId = ConfigGameTypes.I.GameTypes.First().Id };
            dbService.SaveReport(new RangeReportResult
            {
                Header = new RangeReportResultHeader(report, 2, 3, 2, 40, DateTime.Now),
                Data = new RangeReportResultData { FoundPlayers = new List<NicknameRoom>(), Data = new GameTypeStatData { HandsCount = 40 } }
            });

            // The view model is given only the report, so the result that the assertions find
            // comes from the saved one in the database.
            var opened = new RangeReportViewModel(report);

            Assert.True(opened.HasReportResult);
            Assert.True(opened.RebuildReportCommand.CanExecute(null));
            Assert.False(opened.BuildReportCommand.CanExecute(null));
            await opened.Result.LoadAsync();
            Assert.Equal(40, opened.Result.StatisticsViewData.GameTypeStatData.HandsCount);
        }
    }
}
