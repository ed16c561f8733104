using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.DataView.Reports;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.Poker;
using CalsaLia.Tests.Stats;

namespace CalsaLia.Tests.Reports
{
    /// <summary>
    /// Tests in the "Settings" collection change the same static folders and instances, so xUnit
    /// runs them one at a time.
    /// </summary>
    [Collection("Settings")]
    public class CashGraphReportTests : IDisposable
    {
        private readonly string previousDirectory = SingleFileObject.Directory;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a folder of its own, removed
        /// in Dispose.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-graph-report-" + Guid.NewGuid().ToString("N"));

        public CashGraphReportTests()
        {
            SingleFileObject.Directory = directory;
            Workflow.RegisterInstance(new ReportFilterFileInfoRepository(new ReportFilterSaveLoad()));
            StatsTestData.Init();
        }

        public void Dispose()
        {
            SingleFileObject.Directory = previousDirectory;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        // The cash graph report of the reports window, over Hero's two hands (the raise hand and the walk, as the import
        // keeps them): its filters are those kept for the graphs, so the positions report's filter (hands to the river
        // only) leaves both hands in its graph, summed in big blinds as the winnings report sums them (8 won).
        [Fact]
        public async Task TheCashGraphDrawsThePlayersHandsUnderItsOwnFilters()
        {
            var toRiver = new ReportFilter();
            toRiver.ReportHandDataFilter.ActionFilter.LastStreet = Streets.River;
            ConfigReports.I.SetLastFiltersInfo(ReportTypes.Positions, false,
                new ReportFiltersStateInfo { CustomFilter = toRiver, LastFiltersFiles = new List<string>() });

            var table = new TablePsdCacheData(new TablePsdCacheId());
            var graph = new FiltersGraph { RootNodes = new List<FiltersGraphNode>() };
            foreach (var hh in new[] { HandStatsTests.RaiseHand, HandStatsTests.WalkHand })
            {
                var hand = StatsTestData.Parse(hh);
                // Every player's data of each hand goes into the table cache under the nickname,
                // so Hero's entry holds both hands.
                foreach (var playerData in new BuildStatsDataHelper().GetBuildStatsHandData(hand, null, graph).PlayerDatas)
                    table.UpdateData(playerData.Player.Nickname, playerData, hand);
            }

            var report = new GraphReportViewModel();
            report.FilterState = new ReportFilterStateViewModel(report, ConfigReports.I.GetLastFiltersInfo(report.Type, report.IsTourney));
            report.Psd = table.FindData("Hero");
            report.Update();
            // The update runs in the background. It is polled every 50 ms, up to 200 times (10
            // seconds), before the results are checked.
            for (var i = 0; i < 200 && !report.IsUpdated; i++)
                await Task.Delay(50);

            var summary = Assert.IsType<WinGraphSummary>(report.WinGraph.SummaryDetails);
            Assert.Equal(2, summary.HandsCount);
            // Compared to 6 decimal places, as the sum is a floating-point value.
            Assert.Equal(8, summary.NetWon, 6);
            Assert.False(report.WinGraph.Graph.IsEmpty);
        }
    }
}
