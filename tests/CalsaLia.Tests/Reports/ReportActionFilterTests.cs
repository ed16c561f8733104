using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Reports
{
    public class ReportActionFilterTests
    {
        // A hand of the player's report data with the player's preflop actions (a 2 cent big blind, 100 of them deep).
        private static ReportHandData Hand(PreflopActionRows preflop) =>
            new ReportHandData { BBAmount = 2, InitialStackSize = 200, InitialPlayersCount = 6, TableSize = 6, PreflopActionRow = preflop };

        // The report filter's actions (its Actions tab, shown as the cell "Preflop: R" or "Preflop: R+"): the hands kept
        // are those where the player raised first (and did nothing else, or anything after, with "+"). The filter kept
        // every other hand instead, and "+" matched the rows that the chosen one starts with.
        [Fact]
        public void PreflopActionRowsKeepTheHandsWhereThePlayerDidThem()
        {
            // Four hands: raised only, raised then called, folded, and called then raised. The
            // last holds a raise that is not the first action.
            var hands = new[] { Hand(PreflopActionRows.R), Hand(PreflopActionRows.RC), Hand(PreflopActionRows.F), Hand(PreflopActionRows.CR) };

            var raised = new ReportFilter();
            raised.ReportHandDataFilter.ActionFilter.PreflopActionRows = new List<PreflopActionRows> { PreflopActionRows.R };
            // When set, the raise must be the player's last preflop action, so only the plain R
            // row is kept.
            raised.ReportHandDataFilter.ActionFilter.IsLastPlayersActionOnStreetPreflop = true;
            Assert.Equal(new[] { PreflopActionRows.R },
                hands.Where(new ReportFilterHelper(raised, false, null).ProcessReportHandData).Select(x => x.PreflopActionRow).ToArray());

            // When cleared ("+"), the rows starting with R are kept in their order. CR does not
            // start with R and is dropped.
            raised.ReportHandDataFilter.ActionFilter.IsLastPlayersActionOnStreetPreflop = false;
            Assert.Equal(new[] { PreflopActionRows.R, PreflopActionRows.RC },
                hands.Where(new ReportFilterHelper(raised, false, null).ProcessReportHandData).Select(x => x.PreflopActionRow).ToArray());
        }
    }
}
