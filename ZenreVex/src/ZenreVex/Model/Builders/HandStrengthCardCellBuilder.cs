/*
 * Fluent builder for one HandStrengthCardCell that fills per-street hand-value masks and board
 * masks on the held _cell, with each setter returning the same builder for chaining.
 */
namespace ZenreVex.Model.Builders
{
    public partial class HandStrengthCardCellBuilder
    {
        public HandStrengthCardCell _cell = null;

        public HandStrengthCardCellBuilder FlopHand(HandValues value)
        {
            return SetHandValue(value, Poker.Streets.Flop);
        }
        public HandStrengthCardCellBuilder TurnHand(HandValues value)
        {
            return SetHandValue(value, Poker.Streets.Turn);
        }
        public HandStrengthCardCellBuilder RiverHand(HandValues value)
        {
            return SetHandValue(value, Poker.Streets.River);
        }

        /// <summary>
        /// Picks the mask field by street: Flop, Turn or River, and any other street leaves the
        /// cell unchanged. A second call for the same street overwrites rather than combines, e.g.
        /// FlopHand(a) then FlopHand(b) keeps b.
        /// </summary>
        public HandStrengthCardCellBuilder SetHandValue(HandValues handValue, Poker.Streets street)
        {            
            if (street == Poker.Streets.Flop)
            {
                _cell.FlopHandValueMask = handValue;
            }
            else if (street == Poker.Streets.Turn)
            {
                _cell.TurnHandValueMask = handValue;
            }
            else if(street == Poker.Streets.River)
            {
                _cell.RiverHandValueMask = handValue;
            }

            return this;
        }

        /// <summary>
        /// Board masks are set separately from hand-value masks, so a cell can constrain both on
        /// the same street.
        /// </summary>
        public HandStrengthCardCellBuilder Flop(FlopBoard board)
        {
            _cell.FlopBoardMask = board;
            return this;
        }
        public HandStrengthCardCellBuilder Turn(TurnBoard board)
        {
            _cell.TurnBoardMask = board;
            return this;
        }
        public HandStrengthCardCellBuilder River(RiverBoard board)
        {
            _cell.RiverBoardMask = board;
            return this;
        }
        public HandStrengthCardCell Build()
        {
            return _cell;
        }
    }
}
