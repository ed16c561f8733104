using System.Linq;
using ZenreVex.Live.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Live
{
    public partial class HandLiveBuilder
    {
        /// <summary>A hand at the start of the preflop: each seat's bet is what it posted (blinds, straddle), as the seats' initial bets say.</summary>
        public HandLiveBuilder(InitialHandStateLive initialState)
        {
            // SeatsStates is indexed by SeatNmb and sized to the table. Empty seats stay null, and
            // ActionFromSeatStates skips them.
            HandState = new HandStateLive(initialState);
            SeatsStates = new SeatStateLive[initialState.TableSize];

            foreach (var seat in initialState.Seats)
            {
                SeatsStates[seat.SeatNmb] = new SeatStateLive
                {
                    SeatNmb = seat.SeatNmb,
                    BetAmount = seat.InitialBetAmount ?? (seat.PostedBigBlind ? initialState.BBAmount : seat.PostedSmallBlind ? initialState.SBAmount : 0)
                };
            }
        }

        /// <summary>The action that took the seat from its previous state to the new one on the current street:
        /// no more chips is a check, or a fold when the new state says so; chips put in are a bet when no one has bet,
        /// a call up to the largest bet, else a raise (its amount the whole bet on the street, as the summary reads raises; a bet's and call's the chips added).</summary>
        protected virtual ActionDataLive ActionFromSeatStates(SeatStateLive seatState, SeatStateLive previousSeatState)
        {
            var action = new ActionDataLive { SeatNmb = seatState.SeatNmb };
            double added = seatState.BetAmount - previousSeatState.BetAmount;

            // The 0.000001 margin treats floating-point noise as no chips added.
            if (added <= 0.000001)
            {
                action.ActionType = seatState.LastAction?.ActionType == ActionTypes.Fold ? ActionTypes.Fold : ActionTypes.Check;
                return action;
            }

            // The acting seat is left out of the maximum. DefaultIfEmpty(0) keeps Max from
            // throwing when no other seat has a state.
            double maxBet = SeatsStates.Where(x => x != null && x.SeatNmb != seatState.SeatNmb).Select(x => x.BetAmount).DefaultIfEmpty(0).Max();

            if (maxBet <= 0.000001)
            {
                action.ActionType = ActionTypes.Bet;
                action.Amount = added;
            }
            else if (seatState.BetAmount <= maxBet + 0.000001)
            {
                action.ActionType = ActionTypes.Call;
                action.Amount = added;
            }
            else
            {
                action.ActionType = ActionTypes.Raise;
                action.Amount = seatState.BetAmount;
            }
            return action;
        }
    }
}
