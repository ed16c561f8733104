using JalriVo.LiveActions;

namespace JalriVo
{
    /// <summary>
    /// Board cards dealt on a street
    /// </summary>
    public class DealLive : ILiveAction
    {
        /// <summary>
        /// Verify accepts deals only as Flop, Turn, River, each at most once.
        /// </summary>
        public Street Street;

        /// <summary>
        /// Board cards as they stand on the street, e.g. "Ah7c2d" on the flop
        /// </summary>
        public string StreetCards;
    }
}
