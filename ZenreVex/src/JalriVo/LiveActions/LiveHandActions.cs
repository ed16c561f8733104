using System;
using System.Collections.Generic;
using System.Linq;

namespace JalriVo.LiveActions
{
    /// <summary>
    /// A live hand: its start and its events in order
    /// </summary>
    public class LiveHandActions
    {
        public StartHandLive StartHandLive;
        public List<ILiveAction> Actions = new List<ILiveAction>();

        /// <summary>
        /// Checks that the hand can be converted: it has a start, every event names a seated player,
        /// the board is dealt street after street
        /// </summary>
        /// <exception cref="InvalidOperationException">The hand is not consistent</exception>
        public void Verify()
        {
            if (StartHandLive == null)
                throw new InvalidOperationException("Live hand has no start");
            // A hand needs at least two seated players.
            if (StartHandLive.Seats.Count < 2)
                throw new InvalidOperationException($"Live hand #{StartHandLive.GameNumber} has {StartHandLive.Seats.Count} players");

            // Actions, shown cards and summary entries must all name seats that are taken at the
            // start.
            var seats = Actions.OfType<ActionLive>().Select(x => x.SeatNmb)
                .Concat(Actions.OfType<ShowedCardsLive>().Select(x => x.SeatNmb))
                .Concat(Actions.OfType<SummaryLive>().SelectMany(x => x.SummaryPlayerInfos).Select(x => x.SeatNmb));
            foreach (var seatNmb in seats)
            {
                if (StartHandLive.FindSeat(seatNmb) == null)
                    throw new InvalidOperationException($"Live hand #{StartHandLive.GameNumber}: no player on seat #{seatNmb}");
            }

            // Deals must come as Flop, Turn, River with none skipped or repeated; e.g. Flop then
            // River throws, while a hand with no deals passes.
            var street = Street.Preflop;
            foreach (var deal in Actions.OfType<DealLive>())
            {
                // Relies on Street's order, each street being the one before it plus one.
                if (deal.Street != street + 1)
                    throw new InvalidOperationException($"Live hand #{StartHandLive.GameNumber}: {deal.Street} dealt after {street}");
                street = deal.Street;
            }
        }
    }
}
