using System.Collections.Generic;
using Common;
using System.Linq;
using Xunit;
using ZenreVex;
using ZenreVex.DataModel;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess;

namespace CalsaLia.Tests.Stats
{
    [Collection("Settings")] // the players' stats are summed by the game types of the settings
    public class HandStatsTests
    {
        // PlayerA on the button raises, PlayerB in the small blind folds, Hero in the big blind calls; on the flop Hero
        // checks and calls PlayerA's bet.
        internal const string RaiseHand =
            "PokerStars Hand #230000000001:  Hold'em No Limit ($0.01/$0.02 USD) - 2021/11/20 16:15:30 CET [2021/11/20 10:15:30 ET]\n" +
            "Table 'Aalbert II' 6-max Seat #1 is the button\n" +
            "Seat 1: PlayerA ($2.00 in chips)\n" +
            "Seat 2: PlayerB ($2.10 in chips)\n" +
            "Seat 3: Hero ($1.95 in chips)\n" +
            "PlayerB: posts small blind $0.01\n" +
            "Hero: posts big blind $0.02\n" +
            "*** HOLE CARDS ***\n" +
            "Dealt to Hero [Ah Kd]\n" +
            "PlayerA: raises $0.04 to $0.06\n" +
            "PlayerB: folds\n" +
            "Hero: calls $0.04\n" +
            "*** FLOP *** [2c 7s 9h]\n" +
            "Hero: checks\n" +
            "PlayerA: bets $0.08\n" +
            "Hero: calls $0.08\n" +
            "*** TURN *** [2c 7s 9h] [Kc]\n" +
            "Hero: checks\n" +
            "PlayerA: checks\n" +
            "*** RIVER *** [2c 7s 9h Kc] [3d]\n" +
            "Hero: bets $0.20\n" +
            "PlayerA: folds\n" +
            "Uncalled bet ($0.20) returned to Hero\n" +
            "Hero collected $0.29 from pot\n" +
            "*** SUMMARY ***\n" +
            "Total pot $0.29 | Rake $0\n" +
            "Board [2c 7s 9h Kc 3d]\n" +
            "Seat 1: PlayerA (button) folded on the River\n" +
            "Seat 2: PlayerB (small blind) folded before Flop\n" +
            "Seat 3: Hero (big blind) collected ($0.29)\n";

        // Everybody folds to Hero in the big blind.
        internal const string WalkHand =
            "PokerStars Hand #230000000002:  Hold'em No Limit ($0.01/$0.02 USD) - 2021/11/20 16:16:30 CET [2021/11/20 10:16:30 ET]\n" +
            "Table 'Aalbert II' 6-max Seat #1 is the button\n" +
            "Seat 1: PlayerA ($2.00 in chips)\n" +
            "Seat 2: PlayerB ($2.10 in chips)\n" +
            "Seat 3: Hero ($2.24 in chips)\n" +
            "PlayerB: posts small blind $0.01\n" +
            "Hero: posts big blind $0.02\n" +
            "*** HOLE CARDS ***\n" +
            "Dealt to Hero [7c 2d]\n" +
            "PlayerA: folds\n" +
            "PlayerB: folds\n" +
            "Uncalled bet ($0.01) returned to Hero\n" +
            "Hero collected $0.02 from pot\n" +
            "*** SUMMARY ***\n" +
            "Total pot $0.02 | Rake $0\n" +
            "Seat 1: PlayerA (button) folded before Flop (didn't bet)\n" +
            "Seat 2: PlayerB (small blind) folded before Flop\n" +
            "Seat 3: Hero (big blind) collected ($0.02)\n";

        public HandStatsTests()
        {
            StatsTestData.Init();
        }

        /// <summary>
        /// The result maps each nickname to its case and opportunity. It is null when the filter
        /// does not match the hand, as in the walk below.
        /// </summary>
        private static Dictionary<string, HitCaseOpp> Check(Filter filter, Hand hand) =>
            new HandAnalyzer(hand).CheckFilter(StatsTestData.Proxy(filter));

        // The statistics of the players at the table (TablePsdCacheData, the HUD's table stats) after the hands, each
        // hand checked by the filters as the stats are built (BuildStatsDataHelper over the filters' graph).
        private static TablePsdCacheData TableStats(IEnumerable<Filter> filters, out int gameTypeId, params string[] hhs)
        {
            // Each filter is a root of the graph, with no parent.
            var graph = new FiltersGraph { RootNodes = filters.Select(f => new FiltersGraphNode(f, null, StatsTestData.Proxy(f))).ToList() };
            var table = new TablePsdCacheData(new TablePsdCacheId());
            gameTypeId = 0;
            foreach (var hh in hhs)
            {
                var hand = StatsTestData.Parse(hh);
                // The hands here share one game type, so the last hand's id reads them all.
                gameTypeId = hand.GameTypeOption.Id;
                foreach (var playerData in new BuildStatsDataHelper().GetBuildStatsHandData(hand, null, graph).PlayerDatas)
                    table.UpdateData(playerData.Player.Nickname, playerData, hand);
            }
            return table;
        }

        /// <summary>
        /// The ids are fixed because stats and expressions find a filter by its id: 1001 is PFR,
        /// 1002 is VPIP.
        /// </summary>
        private static Filter Pfr() => Filter.Create("PFR").PlayerRaises.Compile().Do(x => x.Id = 1001);
        private static Filter Vpip() => Filter.Create("VPIP").PlayerCalls.Or.PlayerRaises.Compile().Do(x => x.Id = 1002);

        // The HUD's numbers: a stat (a filter built by StatBuilder) counted over the hands and read back by the hands'
        // game type as the HUD's cells read it.
        [Fact]
        public void PfrIsCountedOverHandsIntoEachPlayersStatistics()
        {
            var table = TableStats(new[] { Pfr() }, out var gameTypeId, RaiseHand, WalkHand);

            StatData Stat(string nickname) => table.FindData(nickname).GetStatDataFull(1001, gameTypeId);
            // PlayerA raised in the raise hand and folded in the walk: 1 case of 2 gives "50".
            Assert.Equal((1, 2), (Stat("PlayerA").Cases, Stat("PlayerA").Opportunities));
            Assert.Equal("50", Stat("PlayerA").StatValue.ValueString);
            // PlayerB folded in the small blind in both hands: 0 of 2.
            Assert.Equal((0, 2), (Stat("PlayerB").Cases, Stat("PlayerB").Opportunities));
            Assert.Equal((0, 1), (Stat("Hero").Cases, Stat("Hero").Opportunities)); // a walk gives the big blind no chance to raise
            // The walk still counts as a hand for Hero, though it gives no PFR opportunity.
            Assert.Equal(2, table.FindData("Hero").TotalHandsCount);
        }

        // The bet sizing of a stat (the settings' options for its last action): PlayerA's flop bet of 0.08 into 0.13 is
        // counted in the option of 0.6-0.8 pot, the others are not hit.
        [Fact]
        public void BetIsCountedInItsSizingOption()
        {
            var flopBet = Filter.Create("Flop bet").Flop.PlayerBets.Compile().Do(x => x.Id = 1003);
            var graph = new FiltersGraph { RootNodes = new List<FiltersGraphNode> { new FiltersGraphNode(flopBet, null, StatsTestData.Proxy(flopBet)) } };
            var hand = StatsTestData.Parse(RaiseHand);

            var playerA = new BuildStatsDataHelper().GetBuildStatsHandData(hand, null, graph).PlayerDatas.Single(x => x.Player.Nickname == "PlayerA");
            var sizings = playerA.FilterDatas[flopBet.Id].BetSizingData;

            // The pot at the flop is 0.06 + 0.01 + 0.06 = 0.13, and 0.08 / 0.13 ≈ 0.62 falls in
            // 0.6-0.8.
            Assert.Equal(new[] { "0.6-0.8 pot" }, sizings.Where(x => x.Case).Select(x => x.BetSizingOption.Description));
        }

        // An expression stat (NCalc over the filters' stats) as the HUD's expression cell evaluates it on the player's
        // game type data: the gap between VPIP and PFR.
        [Fact]
        public void ExpressionStatIsEvaluatedOverThePlayersStats()
        {
            var table = TableStats(new[] { Pfr(), Vpip() }, out var gameTypeId, RaiseHand, WalkHand);
            // The ids after the text are the filters the expression reads.
            var gap = new StatisticalExpression("value(1002) - value(1001)", 1002, 1001);

            // Hero: VPIP 100 from the call, PFR 0, gap 100. PlayerA: VPIP 50 and PFR 50, since the
            // only voluntary play was the raise, gap 0.
            Assert.Equal(100.0, ExpressionHelper.TryEvaluate(gap, table.FindData("Hero").GetGameTypeDataFull(gameTypeId)));
            Assert.Equal(0.0, ExpressionHelper.TryEvaluate(gap, table.FindData("PlayerA").GetGameTypeDataFull(gameTypeId)));
            // An expression that can't be parsed evaluates to null rather than throwing.
            Assert.Null(ExpressionHelper.TryEvaluate(new StatisticalExpression("value(1002) -"), table.FindData("Hero").GetGameTypeDataFull(gameTypeId)));
        }

        // A game type's stats hold those of its subtypes (GameTypeStatDataCache), and a sum already read follows the hands
        // counted later (UpdateCachedFilterStatData): the HUD of the "NL Cash 3-10 max" tables shows a 3 players table's stats.
        [Fact]
        public void GameTypeStatsSumTheirSubtypesAndFollowNewHands()
        {
            // The range 3 to 3 matches the three seated players of both test hands.
            var threePlayers = new GameTypeOption(90, "NL Cash 3 players", new GameType { PlayersInHandRange = new ZenreVex.Common.Range(3, 3) }, "default", "default");
            // ConfigGameTypes.I is shared, so the option is put in front here and removed in
            // finally. The Assert in Play checks that the hands get it.
            ConfigGameTypes.I.GameTypes.Insert(0, threePlayers);
            try
            {
                var pfr = Pfr();
                var graph = new FiltersGraph { RootNodes = new List<FiltersGraphNode> { new FiltersGraphNode(pfr, null, StatsTestData.Proxy(pfr)) } };
                var table = new TablePsdCacheData(new TablePsdCacheId());
                void Play(string hh)
                {
                    var hand = StatsTestData.Parse(hh);
                    Assert.Equal(90, hand.GameTypeOption.Id);
                    foreach (var playerData in new BuildStatsDataHelper().GetBuildStatsHandData(hand, null, graph).PlayerDatas)
                        table.UpdateData(playerData.Player.Nickname, playerData, hand);
                }
                (int, int) PlayerA(int gameTypeId) =>
                    table.FindData("PlayerA").GetStatDataFull(pfr.Id, gameTypeId) is StatData s ? (s.Cases, s.Opportunities) : (-1, -1);

                Play(RaiseHand);
                // The parent type's sum is read here, after the first hand, and then read again
                // below.
                Assert.Equal((1, 1), PlayerA(1));
                Play(WalkHand);
                // The sum already read follows the walk: 1 case of 2.
                Assert.Equal((1, 2), PlayerA(1));
                Assert.Equal((1, 2), PlayerA(90));
                Assert.Equal((-1, -1), PlayerA(2)); // tournaments
            }
            finally
            {
                ConfigGameTypes.I.GameTypes.Remove(threePlayers);
            }
        }

        // Stats with opportunities and no cases merge (StatData.AddData, as the game types' sums do) without a NaN average
        // of the action's profit, which would stay in every later sum.
        [Fact]
        public void StatsWithoutCasesMergeWithoutLosingTheProfitAverage()
        {
            // The opportunities are 1 + 2 + 1 = 4 with 1 case. The average must come from the one
            // stat with a case, not from a 0 / 0 of the first two.
            var merged = new StatData { Opportunities = 1 }.AddData(new StatData { Opportunities = 2 })
                .AddData(new StatData { Cases = 1, Opportunities = 1, ActionProfitAverage = 2 });
            Assert.Equal((1, 4), (merged.Cases, merged.Opportunities));
            Assert.Equal(2f, merged.ActionProfitAverage);
        }

        // The periodical stats are dated by a day's hash (year and day of the year): it reads back as that day, and a
        // period's end, some days later, as the day so many days later.
        [Fact]
        public void DateHashReadsBackAsItsDay()
        {
            // The time of day is dropped by the hash.
            var hash = ZenreVex.Common.DateExtensions.ToDateHash(new System.DateTime(2021, 11, 20, 16, 15, 30));
            Assert.Equal(new System.DateTime(2021, 11, 20), ZenreVex.Common.DateExtensions.ToDateTime(hash));
            // 20 November plus 5 days is 25 November.
            Assert.Equal(new System.DateTime(2021, 11, 25), ZenreVex.Common.DateExtensions.ToDateTime(ZenreVex.Common.DateExtensions.IncrementDays(hash, 5)));
        }

        // A villain's action may ask for the villain's stats in a range (the HUD checks it through ActionHitsRanges on
        // the players' statistics): Hero's call of PlayerA's raise counts when PlayerA's PFR is in the range only.
        [Fact]
        public void StatRangeOfAVillainsActionIsCheckedOnTheVillainsStats()
        {
            var table = TableStats(new[] { Pfr() }, out _, RaiseHand, WalkHand);
            var playerA = ZenreVex.Poker.NicknameRoomExtensions.ToNicknameRoom("PlayerA", ZenreVex.Poker.Rooms.PokerStars);
            // The cache is where ActionHitsRanges looks up the villain's stats during the check.
            Workflow.Get<ZenreVex.Database.PsdCache>().AddToCache(playerA, table.FindData("PlayerA")); // PFR 50 after 2 hands
            var hand = StatsTestData.Parse(RaiseHand);

            bool HeroCallsRaiserWithPfr(double left, double right)
            {
                var filter = Filter.Create("Call vs raiser").VillainRaises.PlayerCalls.Compile();
                // PlayerA has exactly 2 opportunities, which meets this minimum.
                filter.FirstAction.StatRanges.Add(new FilterStatRange { FilterId = 1001, Range = new ZenreVex.Common.Range(left, right), MinOpportuniesCount = 2 });
                var hits = new HandAnalyzer(hand, new ActionHitsRanges()).CheckFilter(StatsTestData.Proxy(filter));
                // The result is null when the filter does not match, and Hero may be missing from
                // it.
                return hits != null && hits.TryGetValue("Hero", out var hero) && hero.Case;
            }

            // PlayerA's 50 is inside 40-100 and outside 0-30.
            Assert.True(HeroCallsRaiserWithPfr(40, 100));
            Assert.False(HeroCallsRaiserWithPfr(0, 30));
        }

        // A filter's preflop range (HandStrengthFilter): the call counts for a player whose cards are in the range; a
        // player whose cards are known and out of it had the chance only; players whose cards are unknown are left out.
        [Fact]
        public void PreflopRangeCountsKnownHandsInItOnly()
        {
            var hand = StatsTestData.Parse(RaiseHand);
            var heroCell = hand.FindPlayer("Hero").PreflopCardsNmb; // AKo

            Dictionary<string, HitCaseOpp> CallsWith(int cell)
            {
                var filter = Filter.Create("Calls with").PlayerCalls.Compile();
                // Only the cell set below is true; every other cell is out of range.
                filter.HandStregth.PreflopRange = new bool[HandStrengthFilter.PreflopCellsCount];
                filter.HandStregth.PreflopRange[cell] = true;
                // This is cleared so the filter checks the cells set above instead of the full
                // range.
                filter.HandStregth.IsFullPreflopRange = false;
                return Check(filter, hand);
            }

            var inRange = CallsWith(heroCell);
            // Hero is the only key: PlayerB folded, and no other player's cards are known.
            Assert.Equal(new[] { "Hero" }, inRange.Keys);
            Assert.True(inRange["Hero"].Case);

            // Any cell other than Hero's gives a range without Hero's hand.
            var outOfRange = CallsWith(heroCell == 0 ? 1 : 0);
            Assert.Equal(new[] { "Hero" }, outOfRange.Keys);
            Assert.False(outOfRange["Hero"].Case);
            Assert.True(outOfRange["Hero"].Opp);
        }

        // The blinds' answers to a steal from the button, as RequiredStatsBuilder defines them (the HUD's blinds vs steal
        // cell reads them): on the button's raise the small blind folded and the big blind called.
        [Fact]
        public void BlindsVsStealStatsFindTheBlindsAnswerToTheButtonsRaise()
        {
            var hand = StatsTestData.Parse(RaiseHand);
            Dictionary<string, HitCaseOpp> Hits(RequiredStats stat) => Check(RequiredStatsBuilder.Build(stat).Compile(), hand);

            Assert.True(Hits(RequiredStats.FoldToStealSBvsBTN)["PlayerB"].Case);
            Assert.True(Hits(RequiredStats.CallToStealBBvsBTN)["Hero"].Case);
            var bbRaises = Hits(RequiredStats.RaiseToStealBBvsBTN);
            // Only the big blind is asked about. Hero called, so there is an opportunity and no
            // case.
            Assert.Equal(new[] { "Hero" }, bbRaises.Keys);
            Assert.False(bbRaises["Hero"].Case);
            Assert.True(bbRaises["Hero"].Opp);
        }

        // A popup's content that asks for the blinds vs steal stats of a fold, as BlindsVsStealCellContent does (its base,
        // StatCellContent, holds a WPF alignment, which Mono cannot load).
        private class FoldToStealContent : ZenreVex.Common.ProtoObject, ZenreVex.Model.Interfaces.IHasRequiredStatsToImport
        {
            public IEnumerable<RequiredStats> GetRequiredStatsToImport() => RequiredStatsHelper.GetBlindsVsStealStats(ActionTypes.Fold);
        }

        // A blinds vs steal cell in a profile's popup asks for its stats (RequiredStats): the import builds their filters
        // with the profile's (PreparedFiltersRepository's graph; its check proxies are made here as StatsTestData does), and
        // the players' stats give them back by the stat.
        [Fact]
        public void BlindsVsStealStatsOfAProfilesCellAreBuiltByTheImport()
        {
            var popup = new Popup(new[] { new StatPage { StatPageItems = { new StatPageItem(new FoldToStealContent()) } } });
            // The method is private static and reached by reflection. A rename breaks this test at
            // run time, not at compile time.
            var requiredStatsFilters = (IEnumerable<Filter>)typeof(PreparedFiltersRepository)
                .GetMethod("GetRequiredStatsFilters", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .Invoke(null, new object[] { new[] { popup, new Popup() } });
            var table = TableStats(requiredStatsFilters, out var gameTypeId, RaiseHand);

            (int, int) Stat(string nickname, RequiredStats stat) =>
                table.FindData(nickname).GetGameTypeDataFull(gameTypeId).GetRequiredStatData(stat) is StatData s ? (s.Cases, s.Opportunities) : (-1, -1);
            Assert.Equal((1, 1), Stat("PlayerB", RequiredStats.FoldToStealSBvsBTN));
            // Hero called the steal, so folding scores 0 of 1.
            Assert.Equal((0, 1), Stat("Hero", RequiredStats.FoldToStealBBvsBTN));
            Assert.Equal((-1, -1), Stat("Hero", RequiredStats.CallToStealBBvsBTN)); // not asked for
        }

        // A flop filter finds the player who did its actions, gives the chance to those who could have, and does not
        // match a hand that ended before the flop.
        [Fact]
        public void FlopCheckCallMatchesTheHandItDescribesAndNotAHandWithoutFlop()
        {
            var checkCall = Filter.Create("Flop check call").Flop.PlayerChecks.VillainBets.PlayerCalls.Compile();

            var hits = Check(checkCall, StatsTestData.Parse(RaiseHand));
            Assert.Equal(new[] { "Hero" }, hits.Keys);
            Assert.True(hits["Hero"].Case);

            // The walk has no flop, so the filter does not match at all.
            Assert.Null(Check(checkCall, StatsTestData.Parse(WalkHand)));
        }

        // A street's details (the pot at its start, in big blinds): the flop of the raise hand starts with 6.5 big blinds.
        [Fact]
        public void StreetDetailsAskForThePotAtTheStreetsStart()
        {
            var hand = StatsTestData.Parse(RaiseHand);
            StatBuilder FlopCheckCall() => Filter.Create("Flop check call").Flop.PlayerChecks.VillainBets.PlayerCalls;

            // A new filter's flop details ask for no pot.
            Assert.True(FlopCheckCall().Compile().GetStreetOptions(Streets.Flop).GetOrCreateStreetDetails().IsDefault());
            // The flop pot is 0.13 / 0.02 = 6.5 big blinds, inside 5-10 and outside 10-20.
            Assert.True(Check(FlopCheckCall().Pot(5, 10).Compile(), hand)["Hero"].Case);
            Assert.Null(Check(FlopCheckCall().Pot(10, 20).Compile(), hand));
        }

        // A player's effective stack when he folds is against the largest of the others' stacks: PlayerB folds his 105 big
        // blinds against PlayerA's 100.
        [Fact]
        public void AFoldersEffectiveStackIsAgainstTheLargestOfTheOthers()
        {
            // PlayerB has 2.10 / 0.02 = 105 BB. The largest other stack is PlayerA's 2.00 = 100 BB
            // (Hero has 97.5), and min(105, 100) = 100.
            Assert.Equal(100, StatsTestData.Parse(RaiseHand).FindPlayer("PlayerB").EffStacksizeInBBDynamic, 6);
        }

        // A hand strength card (the filter editor's hand strength tab): Hero's flop check call counts when Hero made top
        // pair on the turn (Ah Kd on 2c 7s 9h Kc), not when it asks for a flush.
        [Fact]
        public void HandStrengthCardIsCheckedOnThePlayersMadeHand()
        {
            var hand = StatsTestData.Parse(RaiseHand);
            Dictionary<string, HitCaseOpp> CheckCallWith(HandValues turnHand) =>
                Check(Filter.Create("Flop check call").Flop.PlayerChecks.VillainBets.PlayerCalls.TurnHand(turnHand).Compile(), hand);

            Assert.True(CheckCallWith(HandValues.TopPair)["Hero"].Case);
            // The ?. and ?? cover a null result when the filter matches nobody.
            Assert.False(CheckCallWith(HandValues.Flush)?["Hero"].Case ?? false);
        }

        // A group of the hand strength card left empty in the editor asks nothing: the card checks as its other condition.
        [Fact]
        public void AnEmptyGroupOfTheHandStrengthCardAsksNothing()
        {
            var hand = StatsTestData.Parse(RaiseHand);
            var filter = Filter.Create("Flop check call").Flop.PlayerChecks.VillainBets.PlayerCalls
                .HandStrength(hs => hs.TurnHand(HandValues.TopPair).And.Card(c => c)).Compile();

            Assert.True(Check(filter, hand)["Hero"].Case);
        }

        // The filters' graph (SubfiltersCache): a flop bet after a 3-bet lies under the flop bet after a raise only
        // for the latter's case (its preflop asks less), though their flops are alike.
        [Fact]
        public void ASubfilterNeedsTheCaseWhenAnEarlierStreetAsksMore()
        {
            // Both filters are prepared before IsSubfilter compares them.
            var threeBetFlopBet = Filter.Create("3bet flop bet").PlayerRaises.VillainRaises.Flop.PlayerBets.Compile().PrepareToSubfilterChecking();
            var flopBet = Filter.Create("Flop bet").PlayerRaises.Flop.PlayerBets.Compile().PrepareToSubfilterChecking();

            Assert.True(threeBetFlopBet.IsSubfilter(flopBet, out var requiresHitCase));
            // The 3-bet filter lies under the other only for its case, since its preflop asks
            // more.
            Assert.True(requiresHitCase);
        }

        private class FoundHands : IFilterCheckObserver
        {
            /// <summary>
            /// A ConcurrentBag keeps no order, so Found is sorted before it is compared.
            /// </summary>
            public readonly System.Collections.Concurrent.ConcurrentBag<string> Found = new System.Collections.Concurrent.ConcurrentBag<string>();
            public void OnHandProcessed(Hand hand) => Found.Add($"{hand.GameNumber}");
            public void OnCaseFound(Hand hand, string hitedPlayer) => Found.Add($"{hand.GameNumber} case {hitedPlayer}");
            public void OnOpportunitiyFound(Hand hand, string hitedPlayer) => Found.Add($"{hand.GameNumber} opp {hitedPlayer}");
        }

        // The filter editor's test of a filter over hands (FilterCheckHelper.CheckHands): each hand is told, then the
        // players the filter hits and those who had the chance.
        [Fact]
        public void FilterTestOverHandsTellsTheHandsAndPlayersFound()
        {
            var hands = new[] { RaiseHand, WalkHand }.Select(StatsTestData.Parse).ToList();
            var observer = new FoundHands();

            FilterCheckHelper.CheckHands(StatsTestData.Proxy(Pfr()), hands, observer, System.Threading.CancellationToken.None, null, null);

            // The ordinal sort puts a hand number alone before its " case" and " opp" lines, and
            // "case" before "opp".
            Assert.Equal(new[]
            {
                "230000000001", "230000000001 case PlayerA", "230000000001 opp Hero", "230000000001 opp PlayerA", "230000000001 opp PlayerB",
                "230000000002", "230000000002 opp PlayerA", "230000000002 opp PlayerB",
            }, observer.Found.OrderBy(x => x, System.StringComparer.Ordinal));
        }

        // Rows joined by Or: a hand hits the filter when any row is played.
        [Fact]
        public void VpipRowsJoinedByOrHitTheCallerAndTheRaiser()
        {
            var vpip = Vpip();

            var hits = Check(vpip, StatsTestData.Parse(RaiseHand));
            Assert.Equal(new[] { "PlayerA", "Hero" }, hits.Where(x => x.Value.Case).Select(x => x.Key));
            Assert.False(hits["PlayerB"].Case);
            // PlayerB folded, so PlayerB had the chance without a case.
            Assert.True(hits["PlayerB"].Opp);
        }
    }
}
