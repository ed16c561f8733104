/*
 * Converts one hand action between the nickname-based ActionInHand form and a compact seat-indexed
 * form, and compares two such actions with a tolerance on the amount.
 */
using System;
using Common;
using ZenreVex.Live.Entities;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Live
{
    public class ActionDataLive
    {
        public int SeatNmb;
        public ActionTypes ActionType;
        public double Amount;
                
        /// <summary>
        /// The seat comes from the initial state's nickname lookup. The street is not kept, so
        /// ToActionInHand needs it from the caller.
        /// </summary>
        public static ActionDataLive FromActionInHand(ActionInHand action, InitialHandStateLive initialState) => 
            new ActionDataLive
            {
                SeatNmb = initialState.GetSeatNmb(action.Nickname),
                ActionType = action.Type,
                Amount = action.Amount
            };
                
        public ActionInHand ToActionInHand(string[] nicknames, Streets street) => 
            new ActionInHand
            {
                Type = ActionType,
                Amount = Amount,
                Nickname = nicknames[SeatNmb],
                Street = street
            };
        /// <summary>
        /// Amounts within 1e-06 of each other count as equal.
        /// </summary>
        public bool Equals(ActionDataLive other) => 
            SeatNmb == other.SeatNmb 
            && ActionType == other.ActionType 
            && Amount.IsAlmostEqual(other.Amount, 1e-06);                
    }
}
