using ZenreVex.Poker;

namespace ZenreVex.Model
{
    public partial class StatBuilder
    {
        /// <summary>
        /// Builds a new filter, its actions starting on preflop.
        /// </summary>
        public StatBuilder()
        {
            // No action exists yet, so From, Id and With throw until one is added.
            _filter = new Filter();
            _street = Streets.Preflop;
        }
    }
}
