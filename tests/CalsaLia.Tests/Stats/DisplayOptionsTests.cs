using System.Collections.Generic;
using System.Linq;
using Common;
using Xunit;
using ZenreVex;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Stats
{
    [Collection("Settings")]
    public class DisplayOptionsTests
    {
        public DisplayOptionsTests()
        {
            // xUnit makes a new instance per test, so the shared stats data is initialized before
            // each test.
            StatsTestData.Init();
        }

        // A HUD cell's display options: by the hand's initial options the stat is shown by default and only for the positions chosen;
        // during the hand a cell asking for a filter is shown to the players who hit it, as HudDataHelper collects the
        // display filters' hits (HandAnalyzer.CheckCases) into each player's dynamic data.
        [Fact]
        public void StatIsShownByDefaultAndOnlyWhereItsOptionsAsk()
        {
            var hand = StatsTestData.Parse(HandStatsTests.RaiseHand);
            var playerA = hand.FindPlayer("PlayerA");
            var hero = hand.FindPlayer("Hero");
            bool AtStart(DisplayOptions options, PlayerInHand player) =>
                DisplayOptionsHelper.HitsInitialOptions(hand, player, hero, options, 100, false, null, 0) && options.CanHitOnHandStart();

            Assert.True(new DisplayOptions().IsDefault());
            Assert.True(AtStart(new DisplayOptions(), playerA));
            Assert.True(AtStart(new DisplayOptions(), hero));
            var onButton = new DisplayOptions { Position = Positions.BTN };
            Assert.True(AtStart(onButton, playerA));
            // PlayerA sits in seat 1, the button. Hero is in the big blind, so the button option
            // leaves Hero out.
            Assert.False(AtStart(onButton, hero));

            var pfr = Filter.Create("PFR").PlayerRaises.Compile();
            // The id is set before the hits are collected, because the hits and FiltersToHit both
            // refer to the filter by it.
            pfr.Id = 1001;
            var hits = new Dictionary<string, List<int>>();
            // CheckCases may return null when no player hits. The dictionary then stays empty and
            // maps no nickname to a filter id.
            new HandAnalyzer(hand, new ActionHitsRanges()).CheckCases(StatsTestData.Proxy(pfr))?.ForEach(x => hits.AddOrAddToList(x, pfr.Id));
            var whenRaised = new DisplayOptions { FiltersToHit = new List<int> { pfr.Id } };
            bool During(PlayerInHand player) =>
                DisplayOptionsHelper.HitsDynamicOptions(whenRaised, PlayerDynamicDisplayDataHelper.GetData(hand, player, hits.GetValue(player.Nickname)));

            Assert.False(AtStart(whenRaised, playerA)); // a filter to hit is known during the hand only
            Assert.True(During(playerA));
            // Hero called and did not raise, so Hero has no hit of the PFR filter.
            Assert.False(During(hero));
        }

        // The description of a cell's display options names the filters it asks for, each on a line indented as the
        // filters' descriptions are (ConfigFilterDescription, nothing of it saved).
        [Fact]
        public void DescriptionNamesTheFiltersToHitIndented()
        {
            var repository = new ZenreVex.Common.Repository<Filter>();
            // The description finds the filter's name by its id in this registered repository.
            Workflow.RegisterInstance(repository);
            var pfr = Filter.Create("PFR").PlayerRaises.Compile();
            pfr.Id = 1001;
            repository.AddObject(pfr);

            var options = new DisplayOptions { FiltersToHit = new List<int> { pfr.Id } };

            // The name follows a line break and a four space indent.
            Assert.EndsWith("\n    PFR", options.FiltersToHitDescription);
        }

        // The editor's mass replace of display options (StatPageViewModel.MassReplaceDisplayOptionsExecute): a cell shown
        // when the hand has no straddle, replaced by options asking for a straddle, asks for the straddle only; the
        // options given are left as they were.
        [Fact]
        public void ReplacedStraddleOptionClearsItsOppositeOnTheCell()
        {
            var cell = new DisplayOptions { HandHasNotStraddle = true };
            var replacement = new DisplayOptions { HandHasStraddle = true };

            cell.ReplaceOptions(replacement);

            Assert.True(cell.HandHasStraddle);
            Assert.False(cell.HandHasNotStraddle);
            // ReplaceOptions changes only the cell; the replacement keeps its own values.
            Assert.True(replacement.HandHasStraddle);
        }
    }
}
