using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>How a tournament report puts a tournament into a row: the row's key for it.</summary>
    public interface ITournamentSummaryGroupPolicy
    {
        /// <summary>
        /// BuyInGroupPolicy keys a tournament by buy-in less rake, rake and currency.
        /// </summary>
        object GetGroup(PlayerTournamentSummary summary, TournamentInfo tournamentInfo);
    }
}
