namespace ZenreVex.Database
{
    public partial class HashNumbers
    {
        /// <summary>
        /// The game numbers known of a room, none yet: every number is below MinValue until the first is added.
        /// </summary>
        public HashNumbers()
        {
            // Max below min makes Contains false without searching the set.
            MinValue = long.MaxValue;
            MaxValue = long.MinValue;
            Values = new HashSetBlock<long>();
        }
    }
}
