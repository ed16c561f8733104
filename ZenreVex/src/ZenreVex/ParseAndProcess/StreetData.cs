using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// One street of a hand: its board cards and actions, and what Hand.Process computes for it
    /// </summary>
    public partial class StreetData
    {
        public Streets Street;
        /// <summary>
        /// Starts empty, so a street with no actions enumerates nothing rather than null.
        /// </summary>
        public List<ActionInHand> Actions = new List<ActionInHand>();

        /// <summary>
        /// Board cards as they stand on this street (null preflop)
        /// </summary>
        public List<Card> StreetBoardCards;

        /// <summary>
        /// The card dealt on this street (turn or river card), null on preflop and flop
        /// </summary>
        public Card BoardStreetCard;

        public double InitialPot;
        public double InitialPotInBB;
        /// <summary>
        /// Filled by Hand.Process, not by either constructor.
        /// </summary>
        public int ActivePlayersCount;
        public int PlayersInAllinCount;
        public ActionTypes LastActionType;
        public bool ContainsAllinAction;
        public bool ActionCapped;

        /// <summary>
        /// Nicknames of the players who act on this street
        /// </summary>
        public IEnumerable<string> GetPlayersOnStreet() => Actions.Select(x => x.Nickname).Distinct();
    }
}
