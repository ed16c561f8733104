/*
 * Pairs a preflop range cell with its weight, a fraction where 1 means full weight.
 */
using ZenreVex.Poker.Entities;

namespace ZenreVex.DataView.Services
{
    public class WeightedPreflopCell
    {
        public PreflopRangeCellHoldem Cell;
        public double                 Weight;
    }
}
