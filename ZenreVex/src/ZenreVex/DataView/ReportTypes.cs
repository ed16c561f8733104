namespace ZenreVex.DataView
{
    /// <summary>The reports of the data view, cash and tournaments.</summary>
    public enum ReportTypes
    {
        /// <summary>
        /// The config keys ranges and filters by type plus tourney flag, so Rooms and StackSizes
        /// serve both kinds.
        /// </summary>
        Positions,
        PositionsFullRing,
        MultiTable,
        Rooms,
        Results,
        TournamentsResults,
        FishCount,
        StackSizes,
        Graphs,
        BbAmount,
        BuyIns,
        LastTournaments
    }
}
