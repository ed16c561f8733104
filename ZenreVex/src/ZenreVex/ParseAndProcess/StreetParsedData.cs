/*
 * Holds one street of a parsed hand: the street, the board as text, and the actions taken. The
 * board text is turned into Card objects on first use of BoardCards, and AddAction stamps each
 * added action with this street.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class StreetParsedData
    {
        private Streets street;
        private string board;
        private List<Card> boardCards;

        public List<ActionParsedData> Actions;

        public Streets Street
        {
            get { return street; }
            set { street = value; }
        }

        public string Board
        {
            get { return board; }
            set { board = value; }
        }

        public List<Card> BoardCards
        {
            get
            {
                if (Board == null)
                    return null;

                // The parsed list is cached on first read and is not rebuilt if Board is assigned
                // again later.
                return boardCards ?? (boardCards = Board.ReadCards());
            }
        }

        public Card BoardStreetCard
        {
            get
            {
                // Relies on the Streets order: preflop and flop have no single new card, while on
                // later streets the last board card is the turn or river. Board must be set here,
                // because BoardCards returns null without it.
                if (Street <= Streets.Flop)
                    return null;
                return BoardCards.Last();
            }
        }

        public StreetParsedData(Streets street = default(Streets), string board = null, List<ActionParsedData> actions = null)
        {
            this.Actions = new List<ActionParsedData>();

            Street = street;
            Board = board;

            // A supplied list is used as given, and its actions do not get their Street set the
            // way AddAction sets it.
            if (actions != null)
                Actions = actions;
        }

        public void AddAction(ActionParsedData action)
        {
            action.Street = Street;
            Actions.Add(action);
        }
    }
}
