using ZenreVex.Poker;

namespace ZenreVex.Database.Interfaces
{
    /// <summary>Gives the text of a tournament's summary as imported; null when there is none.</summary>
    public interface ITournamentSummaryTextProvider
    {
        /// <summary>
        /// A tournament is found by its id within the room.
        /// </summary>
        string FindSummaryText(long tournamentId, Rooms room);
    }
}
