/*
 * Converts one street's ordered actions between StreetData and the live form, resolving players
 * through the initial hand state on the way in and through nicknames on the way out.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Live.Entities;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Live
{
    public partial class StreetActionsLive
    {
        public Streets Street;

        public List<ActionDataLive> Actions;

        /// <summary>
        /// Null when there are no actions or when all of them are folds.
        /// </summary>
        public ActionTypes? LastNonFoldAction => Actions.LastOrDefault(x => x.ActionType != Poker.ActionTypes.Fold)?.ActionType;

        public static StreetActionsLive FromStreetData(StreetData streetData, InitialHandStateLive initialHandState)
        {
            return new StreetActionsLive(streetData.Street)
            {
                Actions = streetData.Actions.ToList(x => ActionDataLive.FromActionInHand(x, initialHandState))
            };
        }

        public StreetData ToStreetData(string[] nicknames, Board board)
        {
            // Preflop gets no board cards. Flop gets its street cards but no single last card.
            // Turn and river get both.
            return new StreetData
            {
                Street = Street,
                Actions = Actions.ToList(x => x.ToActionInHand(nicknames, this.Street)),
                StreetBoardCards = Street == Streets.Preflop ? null : board.GetStreetCards(Street),
                BoardStreetCard = Street <= Streets.Flop ? null : board.GetBoardLastCard(Street)
            };
        }
    }
}
