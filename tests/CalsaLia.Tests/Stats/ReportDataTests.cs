using System.Linq;
using Xunit;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Stats
{
    [Collection("Settings")]
    public class ReportDataTests
    {
        public ReportDataTests()
        {
            StatsTestData.Init();
        }

        // The report data of a player kept with the players' stats (each hand's ReportHandData), read by the reports as
        // WinningsReportViewModel.GetRows does: a filter that hits all hands is not applied, another one through
        // ReportFilterHelper; the hands kept are grouped by the report's policy (positions).
        private static PlayerReportData PlayerAReportData(string nickname = "PlayerA")
        {
            var pfr = Filter.Create("PFR").PlayerRaises.Compile();
            pfr.Id = 1001;
            var graph = new ZenreVex.Import.FiltersGraph { RootNodes = new System.Collections.Generic.List<ZenreVex.Import.FiltersGraphNode> { new ZenreVex.Import.FiltersGraphNode(pfr, null, StatsTestData.Proxy(pfr)) } };
            var table = new TablePsdCacheData(new TablePsdCacheId());
            foreach (var hh in new[] { HandStatsTests.RaiseHand, HandStatsTests.WalkHand })
            {
                var hand = StatsTestData.Parse(hh);
                foreach (var playerData in new ZenreVex.Import.BuildStatsDataHelper().GetBuildStatsHandData(hand, null, graph).PlayerDatas)
                    table.UpdateData(playerData.Player.Nickname, playerData, hand);
            }
            // ReportData is the one that UpdateData built up for this nickname over both hands.
            return table.FindData(nickname).ReportData;
        }

        [Fact]
        public void ReportFilterKeepsTheHandsItDescribesAndTheRowsFollowThePositions()
        {
            var data = PlayerAReportData().CashDatas.ToList();
            // One report entry for each of the two hands.
            Assert.Equal(2, data.Count);
            // The default filter hits all hands, so the reports do not apply it.
            Assert.True(new ReportFilter().HitsAllHands());

            var toRiver = new ReportFilter();
            toRiver.ReportHandDataFilter.ActionFilter.LastStreet = Streets.River;
            Assert.False(toRiver.HitsAllHands());
            var helper = new ReportFilterHelper(toRiver, false, null);
            var kept = data.Where(helper.ProcessReportHandData).ToList();

            // The raise hand is the earlier of the two, so it is the one with the lowest date.
            Assert.Equal(new[] { data.Min(x => x.Date) }, kept.Select(x => x.Date)); // the raise went to the river, the walk did not
            // PlayerA was on the button in the raise hand.
            Assert.Equal(new object[] { Positions.BTN }, kept.Select(new PositionsReportPolicy().GetGroup).Distinct());
        }

        // A hand's report data keeps its room apart from its straddle flag (ReportGameType names a game ", Straddle" by it).
        [Fact]
        public void ReportDataKeepsTheRoomApartFromTheStraddle()
        {
            var hand = PlayerAReportData().CashDatas.First();
            Assert.Equal(Rooms.PokerStars, hand.Room);
            Assert.False(hand.HasStraddle);
            // The room is read again after the flag is set; setting the flag must leave the room
            // as it was.
            hand.HasStraddle = true;
            Assert.Equal(Rooms.PokerStars, hand.Room);
        }

        // The length of the current session (the settings' longest break in a session, half an hour): the first hand starts
        // a session, the next one a minute later is one minute in.
        [Fact]
        public void SessionLengthFilterCountsFromTheSessionsFirstHand()
        {
            var data = PlayerAReportData().CashDatas.OrderBy(x => x.Date).ToList();
            var firstHalfMinute = new ReportFilter();
            // Minutes 0 to 0.5: the first hand is at 0 minutes and kept, while the next is 1
            // minute in and left out.
            firstHalfMinute.ReportHandDataFilter.CurrentSessionLengthMinutes = new ZenreVex.Common.Range(0, 0.5);

            var helper = new ReportFilterHelper(firstHalfMinute, false, null);
            Assert.Equal(new[] { true, false }, data.Select(helper.ProcessReportHandData));
        }

        // The cash sessions of a player's hands (the sessions window): hands a minute apart are one session, a break
        // longer than the settings' half hour starts another.
        [Fact]
        public void HandsWithinTheBreakAreOneSession()
        {
            var data = PlayerAReportData().CashDatas.OrderBy(x => x.Date).ToList();
            // The two hands are a minute apart, far below the half-hour break. The length runs
            // from the first hand to the last.
            Assert.Single(SessionsHelper.GetSessions(data, out var summary));
            Assert.Equal(System.TimeSpan.FromMinutes(1), summary.TotalLength);

            var later = data[1];
            // Two hours is longer than the half-hour break, so there are two sessions of one hand
            // each.
            later.Date = later.Date.AddHours(2);
            var sessions = SessionsHelper.GetSessions(new[] { data[0], later }, out _);
            Assert.Equal(new[] { 1, 1 }, sessions.Select(x => x.HandDatas.Count));
        }

        // The winnings report's numbers: Hero won 0.15 with the raise hand and the small blind of the walk, 8 big blinds in
        // 2 hands, summed by position as the report's rows are (all in the big blind).
        [Fact]
        public void WinningsAreSummedInBigBlindsPerHundredHands()
        {
            var rows = new System.Collections.Generic.Dictionary<object, WinningsData>();
            foreach (var data in PlayerAReportData("Hero").CashDatas)
            {
                var group = new PositionsReportPolicy().GetGroup(data);
                // The first hand of a group makes its row, and later hands are added to it.
                if (rows.TryGetValue(group, out var row)) row.Add(data);
                else rows.Add(group, new WinningsData(data));
            }

            var bb = Assert.Single(rows);
            Assert.Equal(Positions.BB, bb.Key);
            Assert.Equal(2, bb.Value.HandsCount);
            // 0.15 and 0.01 make 0.16. This is 7.5 and 0.5 big blinds, so 8 big blinds in all.
            Assert.Equal(0.16, bb.Value.AmountWon, 6);
            // 8 big blinds over 2 hands is 4 per hand, which is 400 per hundred hands.
            Assert.Equal(400, bb.Value.WinRate, 6);
        }

        // A tournament's hands and its summary, kept apart in the players' stats and merged: the tournament starts with its
        // first hand and has one place.
        [Fact]
        public void MergedTournamentSummaryKeepsTheStartOfItsHandsAndOnePlace()
        {
            var start = new System.DateTime(2020, 5, 1, 18, 0, 0);
            var hands = new PlayerTournamentSummary { TournamentId = 77, HandsCount = 40, DateStart = start, DateEnd = start.AddHours(1), Place = 3 };

            // The summary has no start date and the same place. After the merge, the start is
            // still that of the hands, and the place is not counted twice.
            hands.Add(new PlayerTournamentSummary { TournamentId = 77, Place = 3, Prize = 50 });

            Assert.Equal(start, hands.DateStart);
            Assert.Equal(3, hands.Place);
        }

        // A tournament summary in euros counts in the main currency: its prize is converted as its buy-in is.
        [Fact]
        public void TournamentSummaryInAnotherCurrencyCountsItsPrizeAsItsBuyIn()
        {
            var winData = PlayerWinningsSummary.FromTournamentSummary(new ZenreVex.ParseAndProcess.Entities.PlayerTournamentSummaryParseData { Prize = 100 },
                new ZenreVex.ParseAndProcess.Entities.TournamentSummaryParseData { Currency = Currencies.Euro, BuyIn = 9, Rake = 1 }).TournamentsWinData;

            // The buy-in is 9 plus a rake of 1, so 10. A prize of 100 is 10 buy-ins, whatever the
            // euro's rate, because both are converted alike.
            Assert.Equal(10, winData.ReturnedBuyinsCount, 6);
        }

        // The tournament sessions of summaries whose tournaments are unknown (no TournamentInfo): none, as for no summaries.
        [Fact]
        public void TournamentSummariesWithoutTheirTournamentMakeNoSession()
        {
            var datas = new System.Collections.Generic.List<System.Tuple<PlayerTournamentSummary, TournamentInfo>>
                { System.Tuple.Create(new PlayerTournamentSummary(), (TournamentInfo)null) };
            Assert.Empty(SessionsHelper.GetTournamentSessions(datas, out var summary));
            // The summary is null, not an empty one.
            Assert.Null(summary);
        }

        // The tournaments graph's ROI averages the paid tournaments only: a freeroll, then a 10 buy-in that paid 20, is 100%.
        [Fact]
        public void TournamentGraphRoiLeavesOutTheFreerolls()
        {
            var summary = new TournamentWinGraphSummary();
            // The freeroll adds to the count but not to the ROI. The paid tournament made (20 -
            // 10) / 10, which is 100%.
            summary.IncrementWinnings(0, 0);
            summary.IncrementWinnings(20, 10);
            Assert.Equal(2, summary.TournamentsCount);
            Assert.Equal(100, summary.RoiInPercents, 6);
        }
    }
}
