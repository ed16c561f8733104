/*
 * Checks that StreetHandPlotInfo.FromStreetData turns each run of folds into one
 * MultipleFoldsActionHandPlotInfo with its count, placed between SingleActionHandPlotInfo entries.
 * It also checks the player count it derives from the street's counters.
 */
using System.Linq;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests.Views
{
    /// <summary>A street of the hand details: the folds between the actions shown as one "N folds" entry.</summary>
    public class StreetHandPlotInfoTests
    {
        /// <summary>
        /// Builds a preflop action from a nickname, type and amount; the amount stays 0 for folds.
        /// </summary>
        private static ActionInHand Action(string nickname, ActionTypes type, double amount = 0)
        {
            return new ActionInHand { Nickname = nickname, Type = type, Amount = amount, Street = Streets.Preflop };
        }

        [Fact]
        public void FoldsInARowAreOneEntryBetweenTheActions()
        {
            // With two active players and one all-in, the expected PlayersCount is 3, as asserted
            // at the end.
            var street = new StreetData { Street = Streets.Preflop, ActivePlayersCount = 2, PlayersInAllinCount = 1 };
            street.Actions.Add(Action("a", ActionTypes.Fold));
            street.Actions.Add(Action("b", ActionTypes.Fold));
            street.Actions.Add(Action("c", ActionTypes.Raise, 3));
            street.Actions.Add(Action("d", ActionTypes.Fold));
            street.Actions.Add(Action("e", ActionTypes.Call, 3));
            street.Actions.Add(Action("f", ActionTypes.Fold));

            // The sequence F F R F C F becomes five entries: two folds, c's raise, one fold, e's
            // call, one fold.
            var info = StreetHandPlotInfo.FromStreetData(street);

            Assert.Equal(5, info.Actions.Count);
            Assert.Equal(2, Assert.IsType<MultipleFoldsActionHandPlotInfo>(info.Actions[0]).FoldsCount);
            Assert.Equal("c", Assert.IsType<SingleActionHandPlotInfo>(info.Actions[1]).Nickname);
            // A lone fold still becomes a fold-count entry of 1, not a single action.
            Assert.Equal(1, Assert.IsType<MultipleFoldsActionHandPlotInfo>(info.Actions[2]).FoldsCount);
            Assert.Equal(ActionTypes.Call, Assert.IsType<SingleActionHandPlotInfo>(info.Actions[3]).Type);
            Assert.Equal(1, Assert.IsType<MultipleFoldsActionHandPlotInfo>(info.Actions.Last()).FoldsCount);
            Assert.Equal(3, info.PlayersCount);
        }
    }
}
