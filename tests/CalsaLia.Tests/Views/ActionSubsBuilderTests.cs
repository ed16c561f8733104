/*
 * Checks that ActionSubsBuilder.BuildSubs turns each street's actions into every ordered
 * subsequence, keyed by joining the actions' short abbreviations, with the sequences of that key
 * as the values.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests.Views
{
    /// <summary>The action sequences of a street that the filters' actions are matched against.</summary>
    public class ActionSubsBuilderTests
    {
        /// <summary>
        /// Builds a preflop action with just the fields the builder reads: its index on the street,
        /// its type and its abbreviation.
        /// </summary>
        private static ActionInHand Action(int index, ActionTypes type, string abbr)
        {
            return new ActionInHand { IndexOnStreet = index, Type = type, ShortAbbr = abbr, Street = Streets.Preflop };
        }

        [Fact]
        public void EachOrderedSequenceOfAStreetIsKeyedWithTheFoldsBetweenItsActions()
        {
            var street = new StreetData { Street = Streets.Preflop };
            street.Actions.Add(Action(0, ActionTypes.Raise, "R"));
            street.Actions.Add(Action(1, ActionTypes.Fold, "F"));
            street.Actions.Add(Action(2, ActionTypes.Call, "C"));

            var subs = ActionSubsBuilder.BuildSubs(new List<StreetData> { street })[Streets.Preflop];

            // R, F and C at indices 0, 1 and 2 give seven non-empty subsequences in order, hence
            // the keys C, F, FC, R, RC, RF and RFC.
            Assert.Equal(new[] { "C", "F", "FC", "R", "RC", "RF", "RFC" }, subs.Keys.OrderBy(x => x).ToArray());
            var raiseThenCall = Assert.Single(subs["RC"]);
            // RC skips the fold, so its one sequence holds the actions at indices 0 and 2.
            Assert.Equal(new[] { 0, 2 }, raiseThenCall.Select(x => x.IndexOnStreet).ToArray());
        }
    }
}
