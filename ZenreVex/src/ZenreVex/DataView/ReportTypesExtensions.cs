/*
 * Maps each ReportTypes value to display strings read from the Poker properties class: GetName
 * gives the report's title and GetFirstColumnHeader gives the caption of its table's first column.
 * The two switches are independent, so a new report type needs a case in each. Any value without a
 * case throws NotImplementedException.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
    using Poker = ZenreVex.Properties.Poker;

    public static class ReportTypesExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetName(this ReportTypes reportType)
        {
            switch (reportType)
            {
                case ReportTypes.Positions:
                    return Poker.Positions;
                case ReportTypes.PositionsFullRing:
                    return Poker.PositionsFullRing;
                case ReportTypes.MultiTable:
                    return Poker.NumberOfTables;
                case ReportTypes.Rooms:
                    return Poker.Rooms;
                case ReportTypes.Results:
                // Cash results and tournament results share one title, but their first column
                // headers differ: game type versus tournament type.
                case ReportTypes.TournamentsResults:
                    return Poker.Results;
                case ReportTypes.FishCount:
                    return Poker.NumberOfFishes;
                case ReportTypes.StackSizes:
                    return Poker.Stacksizes;
                case ReportTypes.Graphs:
                    return Poker.Graphs;
                case ReportTypes.BbAmount:
                    return Poker.BigBlindSize;
                case ReportTypes.BuyIns:
                    return Poker.BuyIns;
                case ReportTypes.LastTournaments:
                    return Poker.LastTournaments;
            }

            // Reached for any value that has no case above.
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFirstColumnHeader(this ReportTypes reportType)
        {
            switch (reportType)
            {
                case ReportTypes.Positions:
                case ReportTypes.PositionsFullRing:
                    return Poker.Position;
                case ReportTypes.Rooms:
                    return Poker.Room;
                // For MultiTable, FishCount and BbAmount the header is the same string as the
                // title.
                case ReportTypes.MultiTable:
                    return Poker.NumberOfTables;
                case ReportTypes.Results:
                    return Poker.GameType;
                case ReportTypes.FishCount:
                    return Poker.NumberOfFishes;
                case ReportTypes.StackSizes:
                    return Poker.Stacksize;
                case ReportTypes.BbAmount:
                    return Poker.BigBlindSize;
                case ReportTypes.BuyIns:
                    return Poker.BuyIn;
                case ReportTypes.TournamentsResults:
                    return Poker.TournamentType;
                // Graphs has a title but no first column header, so asking for its header throws,
                // just as an unknown value does.
                case ReportTypes.Graphs:
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
