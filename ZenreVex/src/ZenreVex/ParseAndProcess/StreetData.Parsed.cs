using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public partial class StreetData
    {
        /// <summary>
        /// Leaves Actions empty and the board fields null.
        /// </summary>
        public StreetData()
        {
        }

        /// <summary>
        /// The street as parsed: the cards dealt on it (the flop's three, the turn's or the river's one) and its actions.
        /// </summary>
        public StreetData(StreetParsedData parsedData)
        {
            Street = parsedData.Street;
            BoardStreetCard = parsedData.BoardStreetCard;
            // Preflop leaves StreetBoardCards null. Turn and river hold only the card dealt on
            // that street, not the whole board.
            if (Street == Streets.Flop)
                StreetBoardCards = parsedData.BoardCards;
            else if (Street > Streets.Flop)
                StreetBoardCards = new List<Card> { BoardStreetCard };
            Actions = parsedData.Actions.Select(x => new ActionInHand(x)).ToList();
        }
    }
}
