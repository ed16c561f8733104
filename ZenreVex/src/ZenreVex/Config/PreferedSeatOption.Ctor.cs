namespace ZenreVex.Config
{
    public partial class PreferedSeatOption
    {
        /// <summary>
        /// Leaves TableSize and PreferedSeat at 0 until a caller or deserializer sets them.
        /// </summary>
        public PreferedSeatOption()
        {
        }

        /// <summary>The seat the hero is moved to at tables of the size (1 for the first seat).</summary>
        public PreferedSeatOption(int tableSize, int preferedSeat)
        {
            TableSize = tableSize;
            PreferedSeat = preferedSeat;
        }
    }
}
