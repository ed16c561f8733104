/*
 * Keeps a live hand's state current as board cards, seat changes and shown cards arrive.
 * OnStreetChanged parses the board and requires it to be exactly one street ahead. It can also
 * check that no uncalled bet remains, then advances HandState and clears each seat's bet and last
 * action. HandleSeatStateChanged compares an incoming seat state with the stored one in
 * SeatsStates to derive an action, then overwrites the stored values so the next comparison starts
 * from them.
 */
using System;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Live.Entities;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

[assembly: InternalsVisibleTo("JalriVo")]
namespace ZenreVex.Live
{
    public partial class HandLiveBuilder
    {
        public HandStateLive HandState;

        public SeatStateLive[] SeatsStates;

        public void OnStreetChanged(string boardCards, bool verify = false)
        {
            if (boardCards == null) throw new ArgumentNullException(nameof(boardCards));

            var board = new Board(boardCards);

            var streetData = board.LastStreet;

            var expectedStreet = HandState.CurrentStreet.NextStreet();

            // A board that jumps more than one street, such as preflop straight to turn cards,
            // throws here.
            if (streetData != expectedStreet)
            {
                throw new InvalidOperationException($"At least one street has been skipped. CurrentStreet is {HandState.CurrentStreet} but board is {boardCards}");
            }

            if (verify)
            {
                var summaryData = HandState.CalculateSummaryData();

                if (summaryData.UncalledBet > 0)
                {
                    bool uncalledFound = false;
                    for (int i = 0; i < summaryData.Investments.Length; i++)
                    {
                        var seatState = HandState.InitialState.FindSeat(i);

                        if (seatState == null)
                            continue;

                        // An uncalled bet is allowed when some seat has invested at least its
                        // starting stack, i.e. went all-in; for example a stack of 50 with 50
                        // invested counts.
                        if (seatState.Stacksize <= summaryData.Investments[i])
                        {
                            uncalledFound = true;
                            break;
                        }
                    }

                    if (!uncalledFound)
                        throw new InvalidOperationException("Switching street when there is uncalled bet");
                }
            }

            HandState.AddNextStreet();

            HandState.Board.Board = board;

            // Bets are per street, so each seat starts the new street at zero with no last action.
            SeatsStates.NotNull().ForEach(x =>
            {
                x.BetAmount = 0;
                x.LastAction = null;
            });
        }

        public virtual void HandleSeatStateChanged(SeatStateLive seatState)
        {
            ActionDataLive action = null;

            // This must run before the stored seat state is overwritten below, because the action
            // is derived from the difference between the old and new values.
            action = ActionFromSeatStates(seatState, GetSeatState(seatState.SeatNmb));

            HandState.AddAction(action);

            var previousSeatState = GetSeatState(seatState.SeatNmb);

            previousSeatState.BetAmount = seatState.BetAmount;
            previousSeatState.LastAction = action;
        }

        protected SeatStateLive GetSeatState(int seatNmb)
        {
            // Seat numbers index the array directly, so a number outside its bounds throws.
            return SeatsStates[seatNmb];
        }

        public virtual void HandleShownCards(int seatNmb, PocketCards pocketCards)
        {
            HandState.AddShownCards(seatNmb, pocketCards);
        }
    }
}
